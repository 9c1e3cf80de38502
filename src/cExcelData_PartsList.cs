/*
 * Face parts table whose rows hold only a display name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顔パーツ一覧.
/// </summary>
public class cExcelData_PartsList : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	detail;		// 表示名
	}
}
