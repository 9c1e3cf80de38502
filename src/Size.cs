/// <summary>
/// 整数の幅と高さ
/// </summary>
[System.Serializable]
public struct Size
{
	public int w;
	public int h;

	public Size( int w, int h )
	{
		this.w = w;
		this.h = h;
	}
}

/// <summary>
/// 実数の幅と高さ
/// </summary>
[System.Serializable]
public struct SizeF
{
	public float w;
	public float h;

	/// <summary>
	/// Width and Height are property aliases for w and h, so both namings read and write the same
	/// fields.
	/// </summary>
	public float Width { get { return w; } set { w = value; } }
	public float Height { get { return h; } set { h = value; } }

	public SizeF( float w, float h )
	{
		this.w = w;
		this.h = h;
	}
}
