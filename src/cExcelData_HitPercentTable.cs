using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 当たりの表. 打者と投手の能力差が border 以下の行を使う(昇順). 前に飛ぶ割合を percent(%) 倍にし、増減はストライクで埋める.
/// </summary>
public class cExcelData_HitPercentTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	border;		// 能力差の上限
		public int	percent;		// 前に飛ぶ割合の倍率(%)
	}
}
