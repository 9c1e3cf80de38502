using UnityEngine;

/// <summary>
/// 演出シーンのモデル設定(体格ごとのシーンデータ)
/// </summary>
public class cSceneDataSetting : ScriptableObject
{
	/// <summary>
	/// 体格ひとつ分のシーンデータ
	/// </summary>
	[System.Serializable]
	public class cScnenData
	{
		public GameObject[]	SceneData;			// 右打ち・右投げ用
		public GameObject[]	SceneDataL;			// 左用(無ければ SceneData を使う)
	}

	// 体格番号で引く
	public cScnenData[]	SceneData;
}
