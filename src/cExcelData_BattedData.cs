using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打球の方向表(強振/ミート × 打者と投手の力の比 0.8以下/1.2以下/1.2超). 方向ごとの割合(合計DENOMINATOR)と安打になる確率(DENOMINATOR分率).
/// </summary>
public class cExcelData_BattedData : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	ball;		// 方向(cGameLotData.eBATTEDBALL)
		public int	percent;		// その方向に飛ぶ割合
		public int	hit;		// 安打になる確率
	}
}
