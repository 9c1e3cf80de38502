using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バント表. 打者の巧打が border 以下の行を使う(昇順). 成功率(DENOMINATOR分率)と転がる方向の割合(合計DENOMINATOR).
/// </summary>
public class cExcelData_BuntTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	border;		// 巧打の上限
		public int	success;		// 成功率
		public int	pitcher;		// 投手前
		public int	first;		// 一塁側
		public int	third;		// 三塁側
	}
}
