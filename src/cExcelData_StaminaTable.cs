/*
 * Stamina cost table, where each row gives the cost per pitch and the cost when hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スタミナ消費表.
/// </summary>
public class cExcelData_StaminaTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	throwball;		// 投球ごとの消費
		public int	hit;		// 打たれた時の消費
	}
}
