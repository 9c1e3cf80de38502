/*
 * Gacha effect table; each row holds one integer weight per effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ演出の割合(最高レア度の番号ごと).
/// </summary>
public class cExcelData_GachaEffectPercentage : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int[]	percentage;		// 演出ごとの重み
	}
}
