using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打球の種類表. 方向ごとのゴロ/ライナー/フライの割合(合計DENOMINATOR).
/// </summary>
public class cExcelData_BattedKindTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	ball;		// 方向(cGameLotData.eBATTEDBALL)
		public int	grounder;		// ゴロ
		public int	linera;		// ライナー
		public int	fly;		// フライ
	}
}
