/*
 * Serializable asset listing rows that pair a lookup key with its Japanese and English text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ローカライズ文字列表.
/// </summary>
public class cExcelData_Localize : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	key;		// キー
		public string	jp;		// 日本語
		public string	en;		// 英語
	}
}
