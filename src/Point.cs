/// <summary>
/// 整数の２次元座標
/// </summary>
[System.Serializable]
public struct Point
{
	public int x;
	public int y;

	/// <summary>
	/// With the operator below it gives square points, e.g. One * 3 is (3, 3).
	/// </summary>
	public static readonly Point One = new Point( 1, 1 );

	public Point( int x, int y )
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Scales both coordinates; int products wrap on overflow unless compiled as checked.
	/// </summary>
	public static Point operator *( Point p, int value )
	{
		return new Point( p.x * value, p.y * value );
	}
}

/// <summary>
/// 実数の２次元座標
/// </summary>
[System.Serializable]
public struct PointF
{
	public float x;
	public float y;

	public PointF( float x, float y )
	{
		this.x = x;
		this.y = y;
	}
}
