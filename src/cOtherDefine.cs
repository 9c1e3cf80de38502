/// <summary>
/// その他の定義.
/// </summary>
public static class cOtherDefine
{
	/// <summary>
	/// 守備位置(mainposition の値).
	/// </summary>
	public enum nxPosition
	{
		cfPitcher = 1,
		cfCatcher,
		cfFirst,
		cfSecond,
		cfThird,
		cfShortStop,
		cfLeft,
		cfCenter,
	}
}
