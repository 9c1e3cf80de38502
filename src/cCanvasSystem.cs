/*
 * Returns the screen-to-reference-size ratio on the tighter axis, so the layout fits; a
 * non-positive reference size yields 1.
 */
using UnityEngine;

/// <summary>
/// キャンバスの情報
/// </summary>
public static class cCanvasSystem
{
	/// <summary>
	/// 基準解像度に対する画面の倍率(画面に収まる方)
	/// </summary>
	public static float GetCanvasScale()
	{
		Size reference = cSystem.GetScreenSize();
		if( reference.w <= 0 || reference.h <= 0 ) { return 1f; }
		return Mathf.Min( (float)Screen.width / reference.w, (float)Screen.height / reference.h );
	}
}
