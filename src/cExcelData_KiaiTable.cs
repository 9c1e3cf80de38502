/*
 * Serializable asset holding a list of rows, each giving four gauge amounts: attack and defence,
 * in fast-forward and normal play.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 気合ゲージの増減表.
/// </summary>
public class cExcelData_KiaiTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	autoatack;		// 早送り時の攻撃
		public int	upatack;		// 通常時の攻撃
		public int	autodefence;		// 早送り時の守備
		public int	updefence;		// 通常時の守備
	}
}
