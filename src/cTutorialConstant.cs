/// <summary>
/// チュートリアルの定義.
/// </summary>
public static class cTutorialConstant
{
	/// <summary>
	/// チュートリアルの種類.
	/// </summary>
	public enum eTutoarialType
	{
		MissionMenuExpl,	// ミッション画面の説明
	}
}
