using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モーション一覧.
/// </summary>
public class cExcelData_MotionList : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int	id;		// ID
		public string	motionname;		// 表示名
		public string	step1;		// 段階1
		public string	step2;		// 段階2
		public string	step3;		// 段階3
		public string	step4;		// 段階4
	}
}
