using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 長打の表. 外野への安打で、長打と球威の差が border 以下の行を使う(昇順). 二塁打/三塁打/本塁打の確率(DENOMINATOR分率、残りは単打).
/// </summary>
public class cExcelData_HitUpTable : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	border;		// 能力差の上限
		public int	hit2;		// 二塁打
		public int	hit3;		// 三塁打
		public int	homerun;		// 本塁打
	}
}
