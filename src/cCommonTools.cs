using UnityEngine;

/// <summary>
/// 共通ツール
/// </summary>
public static class cCommonTools
{
	/// <summary>
	/// 子孫も含めてレイヤーを設定
	/// </summary>
	public static void SetLayerRecursively( GameObject obj, int layer )
	{
		obj.SetLayerRecursively( layer );
	}
}
