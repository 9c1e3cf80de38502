/// <summary>
/// テキスト表示の終わり方.
/// </summary>
public enum eTextEnd
{
	None,
}
