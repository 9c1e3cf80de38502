using UnityEngine;

/// <summary>
/// ビッグリーグ結果(昇格戦・降格・時間切れ). 表示はFSMが ResultMode で切り替える.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Result")]
public sealed class cBigLeagueResult : cActor
{
	/// <summary>
	/// 結果の種類. 値はFSMの ResultMode にそのまま入る.
	/// </summary>
	public enum eResultMode
	{
		Success,	// 昇格
		Down,		// 降格
		Draw,		// 引き分け(昇格戦の残り時間あり)
		Lose,		// 敗北(昇格戦の残り時間なし)
		TimeUp,		// 昇格戦の時間切れ
	}

	/// <summary>マネージャクロスID</summary>
	public int ManagerClothID
	{
		private get;
		set;
	}

	/// <summary>マネージャ情報</summary>
	public cExcelData_ManagerInfo.Param ManagerInfo
	{
		private get;
		set;
	}

	/// <summary>昇格戦の残り時間</summary>
	public System.TimeSpan RemainTime
	{
		private get;
		set;
	}

	/// <summary>昇格報酬(昇格時のみ)</summary>
	public cServerConnectManager.cBigLeagueRewardInfo[] Reward
	{
		private get;
		set;
	}

	/// <summary>
	/// 結果の種類を設定
	/// </summary>
	public void SetResultMode(eResultMode mode)
	{
		SetValueFSM("ResultMode", (int)mode);
	}
}
