/*
 * Asset list as a ScriptableObject, where each row pairs an asset bundle name with an asset path
 * and a numeric type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム中に読み込むアセットの一覧.
/// </summary>
public class cExcelData_AssetList : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	AssetName;		// アセットバンドル名
		public string	Path;		// アセットのパス
		public int	Type;		// 種類
	}
}
