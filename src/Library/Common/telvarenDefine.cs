/*
 * Gathers the game's shared constants and enums together with three small helper types.
 * cAssetBundleInfo is a read-only bundle and asset pair, and cSubAssetBundleInfo adds a sub-asset
 * name to it. cFileSizeInfo_Float picks the largest binary unit that keeps a byte count at one or
 * more, then prints the value with the label attached to eSizeUnitType through
 * LabeledEnumAttribute.
 */
using System;
using UnityEngine;

namespace Library.Common
{
	/// <summary>
	/// 共通定義
	/// </summary>
	public static class telvarenDefine
	{
		/// <summary>
		/// 標準FPS
		/// </summary>
		public const int DEFAULT_FPS		= 30;
		/// <summary>
		/// 高速FPS
		/// </summary>
		public const int HI_SPEED_FPS		= 60;
		/// <summary>
		/// ローカルファイルのスキーム
		/// </summary>
		public const string SCHEME_FILE		= "file://";
		/// <summary>
		/// バイナリファイルの拡張子
		/// </summary>
		public const string BIN_EXTENSION	= ".bin";
		/// <summary>
		/// 学校ランクの最大数
		/// </summary>
		public const int SCHOOL_RANK_MAX	= 5;
		/// <summary>
		/// ポップアップ本文の影
		/// </summary>
		public static readonly Vector2 DEFAULT_POPUP_BODY_SHADOW_DISTANCE	= new Vector2( 2f, -2f );
		public static readonly Color DEFAULT_POPUP_BODY_SHADOW_COLOR		= new Color( 0f, 0f, 0f, 0.5f );

		/// <summary>
		/// 通知の種類
		/// </summary>
		public enum eSendType
		{
			/// <summary>
			/// Commands stored in cSubjectData entries; the connection checks in telvarenUtility
			/// react only to ConnectError, ConnectTimeOut, ServerError, AppUpdate and MasterUpdate
			/// and ignore the rest.
			/// </summary>
			Success,
			Failed,
			OnDestroy,
			// 通信
			ConnectValidate,
			ConnectBegin,
			ConnectFinished,
			ConnectError,
			ConnectTimeOut,
			ServerError,
			CacheClear,
			MasterUpdate,
			AppUpdate,
			GetAssetBundle,
			// 課金
			BillingSupported,
			BillingNotSupported,
			ProductListReceived,
			ProductListRequestFailed,
			ProductPurchaseAwaitingConfirmation,
			PurchaseSucceeded,
			PurchaseFailed,
			PurchaseCancelled,
			ReceiptSucceeded,
			ReceiptFailed,
			RestoreFinished,
			RestoreFailed,
			ConsumePurchaseSucceeded,
			ConsumePurchaseFailed,
			TransactionUpdated,
			PaymentQueueUpdatedDownloads,
		}

		/// <summary>
		/// アセットバンドル内のアセット
		/// </summary>
		public class cAssetBundleInfo
		{
			/// <summary>
			/// Both values are set once in the constructor and are read-only afterwards.
			/// </summary>
			public string AssetBundle { get; private set; }
			public string Asset { get; private set; }

			public cAssetBundleInfo( string asset_bundle, string asset )
			{
				AssetBundle	= asset_bundle;
				Asset		= asset;
			}
		}

		/// <summary>
		/// アセットバンドル内のアセットのサブアセット(アトラス内のスプライト等)
		/// </summary>
		public class cSubAssetBundleInfo : cAssetBundleInfo
		{
			public string SubAsset { get; private set; }

			public cSubAssetBundleInfo( string asset_bundle, string asset, string sub_asset ) : base( asset_bundle, asset )
			{
				SubAsset	= sub_asset;
			}
		}

		/// <summary>
		/// サイズの単位
		/// </summary>
		public enum eSizeUnitType
		{
			/// <summary>
			/// These labels are what cFileSizeInfo_Float.ToString appends after the number.
			/// </summary>
			[LabeledEnum( "Byte" )]	Byte,
			[LabeledEnum( "KB" )]	KB,
			[LabeledEnum( "MB" )]	MB,
			[LabeledEnum( "GB" )]	GB,
		}

		/// <summary>
		/// ファイルサイズ(最も近い単位で表す)
		/// </summary>
		public class cFileSizeInfo_Float
		{
			/// <summary>
			/// Each unit step is a factor of 1024, so KB, MB and GB are binary multiples.
			/// </summary>
			const float UNIT = 1024f;

			/// <summary>
			/// バイト数
			/// </summary>
			public ulong Size { get; private set; }
			/// <summary>
			/// 1未満にならない最大の単位
			/// </summary>
			public eSizeUnitType NearUnit { get; private set; }
			/// <summary>
			/// NearUnitでの値
			/// </summary>
			public float Near { get; private set; }

			public cFileSizeInfo_Float( ulong size )
			{
				Size		= size;
				NearUnit	= eSizeUnitType.Byte;
				// Converting the ulong to float keeps about seven significant digits, so Near is
				// approximate for large sizes while Size stays exact.
				Near		= size;
				// Example: 1,536,000 bytes divides to 1500 KB, then to 1.4648 MB, which is below
				// 1024, so NearUnit ends at MB; because GB is the cap, 2 TB reports 2048 GB.
				while( Near >= UNIT && NearUnit < eSizeUnitType.GB )
				{
					Near /= UNIT;
					NearUnit++;
				}
			}

			/// <summary>
			/// 指定単位での値
			/// </summary>
			public float GetValue( eSizeUnitType type )
			{
				// Computed in double from the exact byte count, independent of NearUnit: 1,536,000
				// bytes at KB is divided by 1024^1 to give 1500, and at Byte the count is returned
				// unchanged.
				return (float)( Size / Math.Pow( UNIT, (int)type ) );
			}

			/// <summary>
			/// 指定単位の値との比較(このサイズの方が小さければ負)
			/// </summary>
			public int CompareTo( eSizeUnitType type, float value )
			{
				// Example: 1,536,000 bytes compared with (MB, 2f) compares 1.4648 with 2 and
				// returns a negative number.
				return GetValue( type ).CompareTo( value );
			}

			public string ToString( string format, bool is_unit )
			{
				// Joins number and label with no space, so format "0.0" gives "1.5MB" for 1.4648
				// MB.
				return Near.ToString( format ) + ( is_unit ? LabeledEnumAttribute.GetLabel( NearUnit ) : string.Empty );
			}

			public string ToString( int digits, bool is_unit )
			{
				// Uses fixed-point with the given digits and puts a space before the label, so 2
				// digits gives "1.46 MB"; both overloads use the current culture's decimal
				// separator.
				return Near.ToString( "F" + digits ) + ( is_unit ? " " + LabeledEnumAttribute.GetLabel( NearUnit ) : string.Empty );
			}
		}

		/// <summary>
		/// マネージャーの表情
		/// </summary>
		public enum eManagerFaceType
		{
			Normal,
			Joy,
			Angry,
			Trouble,
			Surprise,
			Blush,
			Smug,
			Comfort,
		}

		/// <summary>
		/// 練習機材の効果
		/// </summary>
		public enum eTrainingEffectType
		{
		}

		/// <summary>
		/// 再生方向
		/// </summary>
		public enum eDirection
		{
			Reverse = -1,
			Toggle = 0,
			Forward = 1,
		}

		/// <summary>
		/// 再生時に無効だった場合
		/// </summary>
		public enum eEnableCondition
		{
			DoNothing,
			EnableThenPlay,
		}

		/// <summary>
		/// 再生終了時に無効にするか
		/// </summary>
		public enum eDisableCondition
		{
			DoNotDisable,
		}

		/// <summary>
		/// 起動条件
		/// </summary>
		public enum eTrigger
		{
			Click,
			HoverEnter,
			HoverLeave,
			PressDown,
			PressUp,
			DragEnter,
			DragLeave,
			DragOver,
			DragDrop,
			Scroll,
			Move,
			Select,
			SelectEnter,
			SelectLeave,
			Submit,
			Cancel,
		}

		/// <summary>
		/// 表示順
		/// </summary>
		public enum eSiblingType
		{
			First,
		}

		/// <summary>
		/// 勝敗
		/// </summary>
		public enum eWingFlag
		{
			Error,
			Win,
			Lose,
			Draw,
			TimeUp,
		}

		/// <summary>
		/// プレイ中のゲーム(サーバー値は+1)
		/// </summary>
		public enum eGamePlayType
		{
			NONE = -1,
			KOUSHIEN = 0,
			BIG_LEAGUE = 1,
			/// <summary>
			/// These aliases share the numbers of KOUSHIEN and BIG_LEAGUE, so parsing either name
			/// gives the same value and ToString may print either spelling.
			/// </summary>
			Koshien = KOUSHIEN,
			BigLeague = BIG_LEAGUE,
		}

		/// <summary>
		/// セーブ状態
		/// </summary>
		public enum eSaveStatus
		{
			NONE,
		}

		/// <summary>
		/// 年齢区分
		/// </summary>
		public enum eAgeType
		{
			None,
			Kids,
			Minor,
			Adult,
		}

		/// <summary>
		/// 行動コード
		/// </summary>
		public enum eActionCodeType
		{
			NONE,
			Match,
		}

		/// <summary>
		/// フレンド申請状態
		/// </summary>
		public enum eFriendApplyType
		{
			/// <summary>
			/// Both equals Follow | Follower numerically (1 | 2 = 3).
			/// </summary>
			Follow = 1,
			Follower = 2,
			Both = 3,
		}

		/// <summary>
		/// 守備位置
		/// </summary>
		public enum eDefenceType
		{
			Pitcher = 1,
		}

		/// <summary>
		/// 出来事の種類
		/// </summary>
		public enum eOccurenceType
		{
			Kosyu,
			NatuKousien,
			AkiKen,
			AkiTiku,
			HaruKousien,
			Nyubu,
			Draft,
			TrainingStart,
			TrainingEnd,
		}

		/// <summary>
		/// Lobi録画のカテゴリ
		/// </summary>
		public enum eLobiRecCategory
		{
			/// <summary>
			/// GetLabel returns the lower-case label rather than the member name.
			/// </summary>
			[LabeledEnum( "matching" )]	Matching,
		}

		/// <summary>
		/// サーバーのエラーコード
		/// </summary>
		public enum eErrorCode
		{
			BigLeager_ChallengePeriodEnd = 1601,
		}

		/// <summary>
		/// ドメイン付文字列(値が配列の位置)
		/// </summary>
		public enum eDomainText
		{
			OfficialURL,
			StoreURL,
			DMM_StoreURL,
		}

		/// <summary>
		/// 体型
		/// </summary>
		public enum eCharacterBody
		{
			Normal,
			Tall,
		}

		/// <summary>
		/// 透明度を除く色成分
		/// </summary>
		public enum eColorWithoutAlphaType
		{
			R,
			G,
			B,
		}

		// サーバーから数値で届く区分
		public enum eAreaType {}
		public enum eBattingType {}
		public enum ePitchingType {}
		public enum eEventType {}
		public enum eTutorialType {}
	}
}
