/// <summary>
/// 試合全体の定義
/// </summary>
public static class cGame
{
	/// <summary>
	/// 試合モード (cGlobalData.nowplayGameType に入る値)
	/// </summary>
	public enum ePLAY_MODE
	{
		KOSHIEN,		// 甲子園モード(部活)
		BIG_REAG,		// ビッグリーグ
	}
}
