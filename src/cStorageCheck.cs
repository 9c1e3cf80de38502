/*
 * Reads the free space of the volume that holds the app's temporary cache through Android's StatFs
 * and wraps the byte count in cFileSizeInfo_Float. IsOverflowSpace fetches that value and compares
 * a requested size in a chosen unit against it.
 */
using UnityEngine;

using static Library.Common.telvarenDefine;

/// <summary>
/// ストレージ容量チェック
/// </summary>
public sealed class cStorageCheck
{
		#region Method

	/// <summary>
	/// ストレージ空き容量を取得する
	/// </summary>
	/// <returns>空き容量</returns>
	public static cFileSizeInfo_Float GetFreeSpace( eSizeUnitType type )
	{
		// 空き容量取得
		ulong available = GetFreeSpace();
		// An unsigned count can only fail this test at zero, which yields the default value.
		if( available <= 0 ) return default( cFileSizeInfo_Float );

		cFileSizeInfo_Float freeSpace = new cFileSizeInfo_Float( available );
		Debug.Log( "[INFO] ストレージ空き容量 : " + freeSpace.ToString( 2, true ) );

		return freeSpace;
	}

	/// <summary>
	/// 超過してるかチェック
	/// </summary>
	public static bool IsOverflowSpace( eSizeUnitType type, float value )
	{
		// 空き容量取得
		cFileSizeInfo_Float freeSpace = GetFreeSpace( type );
		Debug.Log( "[INFO] 超過チェック : " + value.ToString( "0.00 " ) + Library.Common.LabeledEnumAttribute.GetLabel( type ) );

		// Overflow is reported when no size info exists or when CompareTo returns a negative
		// result for the given unit and value.
		return freeSpace == null || freeSpace.CompareTo( type, value ) < 0;
	}

	/// <summary>
	/// Memory空き容量を取得
	/// </summary>
	static ulong GetFreeSpace()
	{
		int availableBlocks = 0;
		int blockSize = 0;
		ulong freeSpace = 0;

		// 外部ストレージの情報を取得
		using( AndroidJavaObject objStat = new AndroidJavaObject( "android.os.StatFs", Application.temporaryCachePath ) )
		{
			// 利用可能なブロック
			availableBlocks = objStat.Call<int>( "getAvailableBlocks" );
			// ブロックサイズを取得
			blockSize = objStat.Call<int>( "getBlockSize" );

			// 空き容量 ( x Byte )
			freeSpace = (ulong)availableBlocks * (ulong)blockSize;
		}

		return freeSpace;
	}

#endregion
}
