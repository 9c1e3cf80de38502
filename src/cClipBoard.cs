using UnityEngine;

/// <summary>
/// クリップボード
/// </summary>
public static class cClipBoard
{
	/// <summary>
	/// 文字列をクリップボードへコピー
	/// </summary>
	public static void OnCopyClipBoard( string text )
	{
		GUIUtility.systemCopyBuffer = text;
	}
}
