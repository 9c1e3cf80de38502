/*
 * Maps each kind of master data, by its eMasterList label, to the file name to load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータのファイル名表.
/// </summary>
public class cExcelData_MasterFileName : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	property;		// マスターの種類(cDatabaseManager.eMasterList のラベル)
		public string	file_name;		// ファイル名
	}
}
