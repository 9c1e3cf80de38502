namespace Library.Common
{
	/// <summary>
	/// 並び順
	/// </summary>
	public enum eOrderType
	{
		Ascending,
		Descending,
	}
}
