using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コマンド表. 投手と打者のコマンドの組ごとの1球の結果の割合(合計DENOMINATOR).
/// </summary>
public class cExcelData_CommandTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	pitcher;		// 投手コマンド(cGameLotData.ePITCHERCOMMAND)
		public int	batter;		// 打者コマンド(cGameLotData.eBATTINGCOMMAND)
		public int	strike;		// ストライク(空振り・見逃し)
		public int	ball;		// ボール
		public int	foul;		// ファウル
		public int	hit;		// 前に飛ぶ
	}
}
