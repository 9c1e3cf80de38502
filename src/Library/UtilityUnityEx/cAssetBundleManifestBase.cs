/*
 * Stores four read-only values for one asset bundle. The database-record and copy constructors
 * both chain to the four-argument constructor, so every instance is filled the same way.
 */
using UnityEngine;

namespace Library.UtilityUnityEx
{
	/// <summary>
	/// アセットバンドルの照合情報(ハッシュ/CRC/チェックサム)
	/// </summary>
	public class cAssetBundleManifestBase
	{
		public Hash128 Hash { get; private set; }
		public uint CRC { get; private set; }
		public string CheckSumValue { get; private set; }
		public bool IsCleanCache { get; private set; }

		public cAssetBundleManifestBase( Hash128 hash, uint crc, string check_sum_value, bool is_clean_cache )
		{
			Hash			= hash;
			CRC				= crc;
			CheckSumValue	= check_sum_value;
			IsCleanCache	= is_clean_cache;
		}

		public cAssetBundleManifestBase( cDatabaseManager.cAssetBundleDataInfo info )
			: this( info.Hash, info.CRC, info.CheckSumValue, info.IsCleanCache )
		{
		}

		/// <summary>
		/// Hash128 is a struct and the string is immutable, so the copy shares no mutable state
		/// with other.
		/// </summary>
		public cAssetBundleManifestBase( cAssetBundleManifestBase other )
			: this( other.Hash, other.CRC, other.CheckSumValue, other.IsCleanCache )
		{
		}
	}
}
