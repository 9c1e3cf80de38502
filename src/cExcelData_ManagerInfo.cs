/*
 * Manager display data, where each row names the surname, the SD animation asset and its bundle,
 * and the standing picture.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マネージャーの表示用データ.
/// </summary>
public class cExcelData_ManagerInfo : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	name_jp;		// 姓
		public string	name_sd_a;		// SDアニメのアセット名
		public string	name_sd_ab;		// SDアニメのアセットバンドル名
		public string	name_stand;		// 立ち絵の名前
	}
}
