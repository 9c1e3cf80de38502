/*
 * Event-system raycaster that reports its own GameObject as hit at distance 0 for every pointer
 * query, with no camera, whatever the pointer position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// BaseRaycastを強制的にヒットさせる
/// </summary>
[AddComponentMenu("Unsettings/cForceRaycaster")]
public class cForceRaycaster : BaseRaycaster
{
	public override Camera eventCamera
	{
		get
		{
			return null;
		}
	}
	
	public override void Raycast( PointerEventData eventData, List<RaycastResult> resultAppendList )
	{
		RaycastResult result = new RaycastResult();
		result.distance = 0.0f;
		result.gameObject = this.gameObject;
		result.index = 0.0f;
		result.module = this;
		resultAppendList.Add( result );
	}
}
