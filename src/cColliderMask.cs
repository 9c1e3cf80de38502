/*
 * Limits UI raycast hits on the Image to the shape of a 2D collider on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(Collider2D))]
[AddComponentMenu("Scripts/Behaviour/Common/cColliderMask")]
public class cColliderMask : MonoBehaviour, ICanvasRaycastFilter
{
	private UnityEngine.UI.Image m_Image = null;
	private Collider2D m_Collider = null;

	private void Awake()
	{
		this.m_Image = this.GetComponent<Image>();
		this.m_Collider = this.GetComponent<Collider2D>();
	}

	public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera )
	{
		Vector3 wp = Vector3.zero;

		// Projects the screen point onto the image's plane. A failed projection rejects the hit;
		// otherwise only x and y go to the 2D overlap test.
		if( RectTransformUtility.ScreenPointToWorldPointInRectangle( this.m_Image.rectTransform, sp, eventCamera, out wp ) ){
			return this.m_Collider.OverlapPoint( new Vector2( wp.x, wp.y ) );
		}

		return false;
	}
}
