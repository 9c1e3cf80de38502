/// <summary>
/// 言語に合わせて表示を変えられるもの
/// </summary>
public interface ILocazable
{
	void Localize();
}
