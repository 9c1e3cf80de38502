/*
 * Declares the reply shapes for many server calls as nested classes of the cServerConnectManager
 * singleton, each exposing one results object whose properties mirror the fields of that reply.
 * Most setters are private, so callers only read the data. A few computed properties turn raw
 * strings and integer flags into DateTime and bool values. Date strings are parsed by
 * cUnixTimeUtility.ConvertToDateTime. When a date is null, empty or the all-zero string, the
 * fallback is a fixed date, DateTime.UtcNow or cSystem.GetServerDate, depending on the property.
 */
using System;
using UnityEngine;
using Library.Common;

/// <summary>
/// サーバー通信のマネージャー.
/// </summary>
public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager> {
	public sealed partial class cReceiveLotList : cServerConnectManager.cReceiveItem {
		public sealed partial class cResultInfo {
			public sealed partial class cGachasInfo {
				/// <summary>
				/// The three cResourceInfo properties hold separate resources for the plate and the
				/// two draw buttons, so each can be swapped on its own.
				/// </summary>
				public cResourceInfo plate_resource{ get; private set; }
				public cResourceInfo oncebutton_resource{ get; private set; }
				public cResourceInfo multibutton_resource{ get; private set; }
				public cShousaiInfo shousaijouhou { get; private set; }
				public cTeikyouInfo teikyou { get; private set; }
				/// <summary>
				/// StartAt maps both a null kikan_start and the all-zero date string to one fixed
				/// fallback date. A gacha with no start therefore reads as having begun long before
				/// any real date, while any other string is parsed.
				/// </summary>
				public DateTime StartAt{ 
					get{
						// The null test must come before Equals, because calling Equals on a null
						// kikan_start would throw a NullReferenceException.
						if( kikan_start == null ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else if( kikan_start.Equals( "0000-00-00 00:00:00" ) == true ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else{
							// Any other string, including an empty one, reaches ConvertToDateTime
							// unchanged, since only null and the exact all-zero string are caught
							// above.
							return cUnixTimeUtility.ConvertToDateTime( kikan_start );
						}
					}
				}
				/// <summary>
				/// EndAt follows StartAt's steps but falls back to a much later fixed date, so a
				/// missing or all-zero kikan_end leaves the period open at its far end.
				/// </summary>
				public DateTime EndAt{
					get{
						if( kikan_end == null ){
							return cUnixTimeUtility.ConvertToDateTime( "2200/1/1 00:00:00" );
						}else if( kikan_end.Equals( "0000-00-00 00:00:00" ) == true ){
							return cUnixTimeUtility.ConvertToDateTime( "2200/1/1 00:00:00" );
						}else{
							return cUnixTimeUtility.ConvertToDateTime( kikan_end );
						}
					}
				}
				//------------------------------------------------------------------------------------
				public sealed class cUseInfo{
					public int gacha_menu_id { get; private set; }
					public int count { get; private set; }
				}
				//------------------------------------------------------------------------------------
				public class cUseItemInfo {
					/// <summary>
					/// The one and ten entries each carry their own gacha_menu_id and count, so the
					/// two draw options can point at different menus and use different amounts.
					/// </summary>
					public cUseInfo one{ get; private set; }
					public cUseInfo ten{ get; private set; }
				}
				//------------------------------------------------------------------------------------
				public sealed class cShousaiContentsInfo{
					public string rare { get; private set; }
					public string name { get; private set; }
					public int mainposition { get; private set; }
					public int pitch_type { get; private set; }
				}
				//------------------------------------------------------------------------------------
				public sealed class cTeikyouContentsInfo{
					public string rare { get; private set; }
					public float name { get; private set; }
				}
				//------------------------------------------------------------------------------------
				public class cShousaiInfo {
					/// <summary>
					/// cShousaiInfo and cTeikyouInfo share one shape, a title resource plus an
					/// array of content rows, but their row types differ and cannot be mixed.
					/// </summary>
					public cResourceInfo title_resource{ get; private set; }
					public cShousaiContentsInfo[] contents{ get; private set; }
				}
				//------------------------------------------------------------------------------------
				public class cTeikyouInfo {
					public cResourceInfo title_resource{ get; private set; }
					public cTeikyouContentsInfo[] contents{ get; private set; }
				}
			}
		}
	}
	
	
	//!< ガチャ結果取得
	public sealed class cReceiveLotExec : cReceiveItem{
		/// <summary>
		/// This constructor only chains to the cReceiveItem base, and results stays null until it
		/// is assigned.
		/// </summary>
		public cReceiveLotExec() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// cItemInfo derives from cIdName, so each drawn item gets its id and name from that
			/// base next to its description, effect and icon.
			/// </summary>
			public sealed class cItemInfo : cIdName{
				public string description { get; private set; }
				public int effect { get; private set; }
				public cResourceInfo icon_resource { get; private set; }
			}
			public cJidouPlayerInfo[] gacha_ballplayers { get; private set; }
			public cJidouManagerInfo[] gacha_managers { get; private set; }
			/// <summary>
			/// gacha_items and gacha_moneys are public fields rather than private-set properties,
			/// so any holder of the result can replace these two arrays.
			/// </summary>
			public cItemInfo[] gacha_items;
			public cMoneyInfo[] gacha_moneys;
			public cJidouPlayerInfo[] jidou_ballplayers { get; private set; }
			public cJidouManagerInfo[] jidou_managers { get; private set; }
			/// <summary>
			/// Both over flags stay raw ints; nothing here turns them into bools, so callers must
			/// compare the values themselves.
			/// </summary>
			public int ballplayer_over_flag { get; private set; }
			public int manager_over_flag { get; private set; }
			public int[] new_flags { get; private set; }
		}
	}
	
	
	
	
	
	
	#region ショップ関連の処理
	//-------------------------------------------------------------------------------
	//	ショップ関連の処理
	//-------------------------------------------------------------------------------
	//!< ショップラインナップ選出データのリスト受信データ
	public sealed class cReceiveShopInfo : cReceiveItem{
		public cReceiveShopInfo() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// This explicit empty constructor does nothing beyond the implicit one.
			/// </summary>
			public cResultInfo() : base(){
			}
			/// <summary>
			/// Each shop row keeps shohin_id and id as separate ints, and the code here does not
			/// relate them to each other.
			/// </summary>
			public class cItemInfo{
				public int shohin_id { get; private set; }
				public string shohin_name { get; private set; }
				public int id { get; private set; }
				public string description { get; private set; }
				public int effect { get; private set; }
				public cResourceInfo icon_resource { get; private set; }
				public int count { get; private set; }
				public int sale { get; private set; }
				public int limit { get; private set; }
				public int price { get; private set; }
				public int type { get; private set; }
			}
			/// <summary>
			/// One cItemShopInfo shape serves both item_shopdata and event_shopdata, so each of
			/// them has its own itemsale value, date and item list.
			/// </summary>
			public sealed class cItemShopInfo{
				public int itemsale { get; private set; }
				public string date { get; private set; }
				/// <summary>
				/// DateData converts date the way the gacha StartAt does: null and the all-zero
				/// string both give the fixed early fallback. An empty string is not caught and
				/// goes to ConvertToDateTime as it is.
				/// </summary>
				public DateTime DateData{
					get{
						// The null check comes first so that the Equals call below never runs on a
						// null date.
						if( date == null ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else if( date.Equals( "0000-00-00 00:00:00" ) == true ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else{
							return cUnixTimeUtility.ConvertToDateTime( date );
						}
					}
				}
				public cItemInfo[] itemlist { get; private set; }
			}
			public cItemShopInfo item_shopdata { get; private set; }
			public cItemShopInfo event_shopdata { get; private set; }
		}
	}
	
	
	//!< ダイヤ商品の一覧取得
	public sealed class cReceiveShopDiamondList : cReceiveItem{
		public cReceiveShopDiamondList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// Each diamond product keeps its cash and free amounts apart, and the reply also holds
			/// the user's own cash and free totals, so the two kinds are never summed here.
			/// </summary>
			public sealed class cDiamondsInfo{
				public string product_id { get; private set; }
				public string title { get; private set; }
				public int cash_daiya { get; private set; }
				public int free_daiya { get; private set; }
				public int price { get; private set; }
				/// <summary>
				/// sort is only carried here; the diamonds array is kept in the order it was
				/// received.
				/// </summary>
				public int sort { get; private set; }
				public string description { get; private set; }
				public string image_url { get; private set; }
			}
			public cDiamondsInfo[] diamonds { get; private set; }
			public int user_cash_daiya { get; private set; }
			public int user_free_daiya { get; private set; }
			public string callback_url { get; private set; }
			public string finish_page_url { get; private set; }
			public string message { get; private set; }
		}
	}
	
	
	//!< ダイヤ商品の年齢確認情報取得
	public sealed class cReceiveShopAgeVerify : cReceiveItem{
		public cReceiveShopAgeVerify() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public telvarenDefine.eAgeType age_type { get; private set; }
		}
	}
	
	
	//!< ダイヤショップ購入予約
	public sealed class cReceiveShopDiamondReserve : cReceiveItem{
		public cReceiveShopDiamondReserve() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// order_id is the only field of the reserve reply. The purchase reply that follows
			/// carries only cash_daiya and free_daiya.
			/// </summary>
			public string order_id { get; private set; }
		}
	}
	
	
	//!< ダイヤショップ購入
	public sealed class cReceiveShopDiamondPurchase : cReceiveItem{
		public cReceiveShopDiamondPurchase() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public int cash_daiya { get; private set; }
			public int free_daiya { get; private set; }
		}
	}
	
	
	//!< 引継ぎコード発行
	public sealed class cReceiveUserMoveIssue : cReceiveItem{
		public cReceiveUserMoveIssue() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// The issued code is kept as a plain string, with no parsing or checks here.
			/// </summary>
			public string inherit_code { get; private set; }
		}
	}
	#endregion
	
	
	#region 各マスターデータ系
	//-------------------------------------------------------------------------------
	//	各マスターデータ系
	//-------------------------------------------------------------------------------
	//!< マスター機種リスト
	public sealed class cReceiveMasterMachineList {
		/// <summary>
		/// The master list classes in this region do not derive from cReceiveItem, unlike the reply
		/// classes around them; each only exposes a results property.
		/// </summary>
		public cReceiveMasterMachineList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cResultInfo() : base(){
			}
			public cMasterMachineInfo[] machines { get; private set; }
		}
	}
	
	
	//!< マスターアイテムリスト
	public sealed class cReceiveMasterItemList {
		public cReceiveMasterItemList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cResultInfo() : base(){
			}
			public cMasterItemInfo[] items { get; private set; }
		}
	}
	
	
	//!< マスタースキルリスト
	public sealed class cReceiveMasterSkillList {
		public cReceiveMasterSkillList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cResultInfo() : base(){
			}
			public cMasterSkillInfo[] skills { get; private set; }
		}
	}
	
	
	//!< マスターフィニッシュアーツリスト
	public sealed class cReceiveMasterFinisherList {
		public cReceiveMasterFinisherList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cResultInfo() : base(){
			}
			public cMasterFinisherInfo[] finishers { get; private set; }
		}
	}
	
	
	//!< マスター定数リスト
	public sealed class cReceiveMasterConstList {
		public cReceiveMasterConstList() : base(){
		}
		/// <summary>
		/// Here results is the master const info type itself, not a nested cResultInfo wrapper, so
		/// the const values sit directly under results.
		/// </summary>
		public cMasterConstInfo results { get; private set; }
	}
	#endregion
	
	
	#region 各情報レスポンス系
	//-------------------------------------------------------------------------------
	//	各情報レスポンス系
	//-------------------------------------------------------------------------------
	//!< NG用語チェック
	public sealed class cReceiveNgWord : cReceiveItem{
		public cReceiveNgWord() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cResultInfo() : base(){
			}
			/// <summary>
			/// check_result has a public setter, unlike the other fields, so callers can overwrite
			/// it and IsResult changes with it.
			/// </summary>
			public int check_result { get; set; }		//!< 0:OK 1:NG
			public string error_type { get; private set; }
			public string error_message { get; private set; }
			/// <summary>
			/// IsResult is true only when check_result is exactly 1, which the field's note marks
			/// as NG. So for example 1 gives true and the word is rejected, while 0 or any other
			/// value gives false.
			/// </summary>
			public bool IsResult{ get{ return this.check_result == 1; } }
		}
	}
	#endregion
	
	
	#region 寮設定
	//-------------------------------------------------------------------------------
	//	寮設定関連のレスポンス
	//-------------------------------------------------------------------------------
	//!< 退寮
	public sealed class cReceiveDormitoryRetire : cReceiveItem{
		public cReceiveDormitoryRetire() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// The retire reply carries only this one money amount.
			/// </summary>
			public int money {get; private set; }
		}
	}
	#endregion
	
	
	#region プレイヤー編集系
	//-------------------------------------------------------------------------------
	//	プレイヤー編集系
	//-------------------------------------------------------------------------------
	//!< プレイヤー編集情報取得系レスポンス
	public sealed class cReceiveDormitryBallPlayerEdit : cReceiveItem{
		public cReceiveDormitryBallPlayerEdit() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cKyoukaResultInfo{
				public int id {get; private set;}					//! カテゴリID
				public int success_type {get; private set;}		//! 強化練習の成功、失敗タイプ（ 0:成功時 1:失敗時 ）
				public int get_exp {get; private set;}			//! 取得経験値
			}
			/// <summary>
			/// kyouka_result is a single object next to change_mode, not an array, so one reply
			/// describes at most one training result.
			/// </summary>
			public int change_mode {get; private set;}	//!< 変更モードタイプ 0:中間 1:完了
			public cKyoukaResultInfo kyouka_result { get ; private set ; }
		}
	}
	#endregion
	
	
	#region 相互環境通知用
	//-------------------------------------------------------------------------------
	//	相互環境通知用
	//-------------------------------------------------------------------------------
	//!< 相互環境通知
	public sealed class cReceiveSogo : cReceiveItem{
		public cReceiveSogo() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cBannerDataInfo{
				public string urltext { get; private set; }
				public cResourceInfo resource { get; private set; }
			}
			public sealed class cEventDataInfo{
				public int id { get; private set; }
				public int type { get; private set; }
				public string data { get; private set; }
				public cResourceInfo resource { get; private set; }
			}
			/// <summary>
			/// banner_data is an array but event_data is a single object, so each reply describes
			/// many banners and at most one event.
			/// </summary>
			public cBannerDataInfo[] banner_data { get; private set; }	//!< バナーデータ
			/// <summary>
			/// The *_checks values are counts, while info_newflg is a 1-or-0 flag; none of them is
			/// turned into a bool here.
			/// </summary>
			public int mission_checks { get; private set; }	//!< ミッション未読データ数
			public int info_checks { get; private set; }	//!< 公式情報は確認用データ数
			public int present_checks { get; private set; }	//!< 受け取り可能なプレゼントの数
			public int friend_checks { get; private set; }	//!< 新しい招待
			public int info_newflg { get; private set; }	//!< サーバーから配信されるnewsに新着ニュースがあれば１
			public cEventDataInfo event_data { get; private set; }	//!< イベント期間中データ
        }
	}
	#endregion
	
	
	#region ミッション系
	//-------------------------------------------------------------------------------
	//	ミッション系
	//-------------------------------------------------------------------------------
	//!< ミッションマスタの一覧取得
	public sealed class cReceiveMissionList : cReceiveItem{
		public cReceiveMissionList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public cMasterMissionsInfo[] missions { get; private set; }		//!< ミッション
		}
	}
	
	
	//!< ユーザーのミッション進捗情報
	public sealed class cReceiveMissionInfo : cReceiveItem{
		public cReceiveMissionInfo() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cMissionInfo{
				public int id { get; private set; }		//!< マスターデータのミッションID
				public int num { get; private set; }	//!< 進捗数
				/// <summary>
				/// received_flag stays an int, and nothing here maps it to a bool.
				/// </summary>
				public int received_flag { get; private set; }	//!< ミッション報酬を受け取ったか
			}
			public cMissionInfo[] missions { get; private set; }		//!< ミッション進捗情報
		}
	}
	#endregion
	
	
	#region お知らせ系
	//-------------------------------------------------------------------------------
	//	お知らせ系
	//-------------------------------------------------------------------------------
	//!< お知らせデータのリスト受信データ
	public sealed class cReceiveNewsList : cReceiveItem{
		public cReceiveNewsList() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cNewsInfo{
				public int id { get; private set; }
				public int type { get; private set; }		//!< お知らせ種別
				public string title { get; private set; }
				public string detail { get; private set; }
				public string url { get; private set; }
				public int opened_flag { get; private set; }		//!< 開封しているかどうか
				/// <summary>
				/// start_at and end_at have public setters, and StartAt and EndAt parse the current
				/// string on every read, so a rewritten value takes effect at once.
				/// </summary>
				public string start_at { get; set; }	//!< おしらせ期間(開始)
				public string end_at { get; set; }	//!< おしらせ期間(終了)
				public int new_flag { get; private set; }		//!< 新規追加フラグ
				//! 利用時間
				public DateTime StartAt{
					get{
						// This uses the same null-first order and the same early fallback as the
						// gacha StartAt, so a news item with no start is always treated as already
						// begun.
						if( this.start_at == null ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else if( this.start_at.Equals( "0000-00-00 00:00:00" ) == true ){
							return cUnixTimeUtility.ConvertToDateTime( "1992/2/16 00:00:00" );
						}else{
							return cUnixTimeUtility.ConvertToDateTime( this.start_at );
						}
					}
				}
				public DateTime EndAt{
					get{
						// A null or all-zero end_at gives the far later fallback date, so such
						// news never reaches its end.
						if( this.end_at == null ){
							return cUnixTimeUtility.ConvertToDateTime( "2200/1/1 00:00:00" );
						}else if( this.end_at.Equals( "0000-00-00 00:00:00" ) == true ){
							return cUnixTimeUtility.ConvertToDateTime( "2200/1/1 00:00:00" );
						}else{
							return cUnixTimeUtility.ConvertToDateTime( this.end_at );
						}
					}
				}
			}
			/// <summary>
			/// The banner's sort value is only carried; news and bannar_data keep the order they
			/// had in the reply.
			/// </summary>
			public sealed class cBannarInfo {
				public cResourceInfo resource { get; private set; }
				public string url { get; private set; }
				public int sort { get; private set; }
			}
			public cNewsInfo[] news { get; private set; }
			public cBannarInfo[] bannar_data { get; private set; }
		}
	}
	#endregion
	
	
	#region オレンジボール部系
	//-------------------------------------------------------------------------------
	//	オレンジボール部系
	//-------------------------------------------------------------------------------
	//!< 部活データロード
	public sealed class cReceiveClubDataLoad : cReceiveItem{
		public cReceiveClubDataLoad() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// data is kept as one joined string; splitting it into parts is left to the caller.
			/// </summary>
			public string data { get; private set; }	//!< 連結文字列で返ってくる
		}
	}
	
	
	//!< 部活選抜メンバー
	public sealed class cReceiveClubSenbatu : cReceiveItem{
		public cReceiveClubSenbatu() : base(){
		}
		public cResultInfo results { get; private set; }
#region レスポンス
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// senbatu_flag has a public setter, so callers may change it after the reply arrives.
			/// </summary>
			public int senbatu_flag { get; set; }	//! 1:部員登録完了
		}
#endregion
	}
	#endregion
	
	
	#region ユニフォーム編集系
	//-------------------------------------------------------------------------------
	//	ユニフォーム編集系
	//-------------------------------------------------------------------------------
	//!< ユニフォーム編集要求
	public sealed class cReceiveUniformEdit : cReceiveItem{
		public cReceiveUniformEdit() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// Every uniform field has a public setter, so this result object can be edited in
			/// place after it is received.
			/// </summary>
			public string[] colordata { get; set; }
			public string headlogo { get; set; }
			public string chestlogo { get; set; }
			public int uniformlinetype { get; set; }
			public int pantslinetype { get; set; }
			public int head_font { get; set; }
			public int uniform_font { get; set; }
			public int uniform_direction { get; set; }
		}
	}
	#endregion
	
	
	#region 各マスターデータ系
	//-------------------------------------------------------------------------------
	//	各マスターデータ系
	//-------------------------------------------------------------------------------
	//!< マスターマップリスト
	public sealed class cReceiveMasterLevelMapList {
		public cReceiveMasterLevelMapList() : base(){
		}
		/// <summary>
		/// As with the const list, results is the level map info type itself rather than a wrapper.
		/// </summary>
		public cMasterLevelMapInfo results { get; private set; }
	}
	
	
	//!< マスター項目リスト
	public sealed class cReceiveMasterRarityList {
		public cReceiveMasterRarityList() : base(){
		}
		/// <summary>
		/// results is the rarity info type directly, with no nested cResultInfo.
		/// </summary>
		public cMasterRarityInfo results { get; private set; }
	}
	#endregion
	
	
	#region モーション系
	//-------------------------------------------------------------------------------
	//	モーション系
	//-------------------------------------------------------------------------------
	//!< モーションリスト
	public sealed class cReceiveMotionList : cReceiveItem{
		public cReceiveMotionList() : base(){
		}
		public cResultInfo results { get; private set; }
#region レスポンス
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cMotionInfo{
				public int[] pitching_motion { get; set; }	//!< [ピッチャー用投球モーションリスト(投球順)]
				public int[] batting_motion { get; set; }	//!< [バッター用打撃モーションリスト(構え順)]
			}
			/// <summary>
			/// motions has a public setter, and so do both of its arrays, so the lists can be
			/// replaced after they are received.
			/// </summary>
			public cMotionInfo motions { get; set; }
		}
#endregion
	}
	#endregion
	
	
	#region ブルペン係り編集系
	//-------------------------------------------------------------------------------
	//	ブルペン係り編集系
	//-------------------------------------------------------------------------------
	//!< ブルペン係り編集情報取得系レスポンス
	public sealed class cReceiveDormitryManagerEdit : cReceiveItem{
		public cReceiveDormitryManagerEdit() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			/// <summary>
			/// change_mode uses the same 0 and 1 values as the player edit reply's change_mode.
			/// </summary>
			public int change_mode {get; private set;}	//!< 変更モードタイプ 0:中間 1:完了
		}
	}
	#endregion
	
	
	#region 保留中の処理
	//!< 練習試合のマッチング
	public sealed class cReceiveClubPracticegameElect : cReceiveItem{
		public cReceiveClubPracticegameElect() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		public sealed class cResultInfo{
			public sealed class cOpponentInfo{
				/// <summary>
				/// The opponent fields have public setters, while the opponentdatas array itself is
				/// private-set.
				/// </summary>
				public int school_id { get; set; }		//!< 男子校のID
				public string name { get; set; }		//!< 名前
				public int rank { get; set; }			//!< ランク（0 オレンジー ～ 10 憎き敵）
			}
			public cOpponentInfo[] opponentdatas { get; private set; }
		}
	}
	#endregion
	
	
#region ログインデータ
	//!< ログインデータ
	public sealed class cReceiveMaintenanceInfo {
		public cReceiveMaintenanceInfo() : base(){
		}
		public cResultInfo results { get; private set; }
		//------------------------------------------------------------------------------------
		//!< 結果受け取り
		public sealed class cResultInfo{
			/// <summary>
			/// IsMaintenance is true only when maintenance_flag is exactly 1; a 2 would read as not
			/// in maintenance.
			/// </summary>
			public int maintenance_flag { get; set; }	//!< メンテナンス中フラグ(1:メンテ中)
			public string title { get; private set; }	//!< タイトル
			public string detail { get; private set; }	//!< 本文
			public string start_at { get; set; }		//!< メンテナンス開始日時
			public string end_at { get; set; }			//!< メンテナンス終了日時
			public bool IsMaintenance{ get { return this.maintenance_flag == 1; } }
			/// <summary>
			/// Unlike most date properties in this code, StartAt and EndAt pass start_at and end_at
			/// straight to ConvertToDateTime with no null or all-zero check, so those inputs get
			/// whatever that method returns.
			/// </summary>
			public DateTime StartAt{ get{ return cUnixTimeUtility.ConvertToDateTime( this.start_at ); } }
			public DateTime EndAt{ get{ return cUnixTimeUtility.ConvertToDateTime( this.end_at ); } }
		}
	}
#endregion
	
	
	#region 監督
	//-------------------------------------------------------------------------------
	//	監督
	//-------------------------------------------------------------------------------
	//!< 監督リスト
	public sealed class cReceiveCoachList : cReceiveItem {
		public sealed class cResultInfo {
			/// <summary>
			/// cCoachInfo derives from cIdName, so the id and name come from that base. resource
			/// and char_id have public setters and can be changed after the reply arrives.
			/// </summary>
			public sealed class cCoachInfo : cIdName {
				public string description { get; private set; }
				public string rare { get; private set; }
				public int exp { get; private set; }
				public cResourceInfo resource { get; set; }
				public int char_id { get; set; }
			}
			public cCoachInfo[] coaches { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	#endregion
	
	
	#region ビックリーグ
	//-------------------------------------------------------------------------------
	//	ビッグリーグ
	//-------------------------------------------------------------------------------
	//! ビッグリーグメインデータ取得
	public sealed class cReceiveBigLeagueMain : cReceiveItem {
		public sealed class cResultInfo {
			/// <summary>
			/// Down, Stay and Start stand for -1, 0 and 1. An identically named enum is declared
			/// again inside cReceiveBigLeagueGameEnd's result, and the two are separate types.
			/// </summary>
			public enum eResultType{
				Down = -1,
				Stay = 0,
				Start = 1,
			}
			//!< BP情報
			public sealed class cBpInfo {
				public int last_bp { get; private set; }				//!< 獲得BP
				public string last_update_at { get; private set; }	//!< 更新日時
				/// <summary>
				/// A null or empty last_update_at reads as DateTime.UtcNow, so a missing update
				/// time always looks current. Any other string is parsed, and that includes the
				/// all-zero string.
				/// </summary>
				public DateTime LastUpdate{ get { return string.IsNullOrEmpty( this.last_update_at ) ? DateTime.UtcNow : cUnixTimeUtility.ConvertToDateTime( this.last_update_at ); } }
			}
			public cBpInfo bp { get; private set; }						//!< BP情報
			public int today_win_num { get; private set; }
			public int today_lose_num { get; private set; }
			public int next_challenge { get; private set; }				//!< 次の挑戦が可能になる秒数．実サーバー時刻で0:00:00になったらリセット
			public string challenge_limit_date { get; private set; }	//!< 00:00をクリックしてからの挑戦制限時刻
			/// <summary>
			/// Outside challenge mode the limit is the current server date, so the limit is never
			/// taken from an empty or all-zero challenge_limit_date.
			/// </summary>
			public DateTime ChallengeLimitDate{
				get{
					if( this.IsChallengeMode == false ){ return cSystem.GetServerDate(); }
					return cUnixTimeUtility.ConvertToDateTime( this.challenge_limit_date );
				}
			}
			public bool IsChallengeMode{
				// This is false for null, for an empty string and for the exact all-zero string.
				// Any other value, for example a real timestamp, turns challenge mode on.
				get{ return string.IsNullOrEmpty( this.challenge_limit_date ) == false && this.challenge_limit_date.Equals( "0000-00-00 00:00:00" ) == false; }
			}
			public TimeSpan ChallengeRemainDate{
				// The remaining time is the limit minus the server date. For example, a limit ten
				// minutes past the server date gives ten minutes, and once the limit has passed
				// the result is negative. Outside challenge mode both sides come from two separate
				// GetServerDate calls.
				get{ return this.ChallengeLimitDate - cSystem.GetServerDate(); }
			}
			public cBigLeagueOpponentInfo[] opponents { get; private set; }				//!< 次のランク戦対戦相手
			public int rankdown_loses_remain { get; private set; }						//!< 連敗での降格までの残り回数．中期更新で敗北していればカウントが加算されている
			public int rankdown_flag { get; private set; }								//!< 中期更新で降格していたらtrue．初期化は中期更新で行う
			/// <summary>
			/// Any nonzero rankdown_flag counts as a rank down, so 1 and -1 both give true and only
			/// 0 gives false.
			/// </summary>
			public bool IsRankDown{ get{ return this.rankdown_flag == 0 ? false : true; } }
			public string rank { get; private set; }									//!< 自分のランク
			public cBigLeagueRewardInfo[] rankup_bonuses { get; private set; }			//!< ボール部強化リストの順位報酬の情報が入る
			public cBigLeagueRewardInfo[] weekly_bonuses { get; private set; }			//!< 週間報酬の情報が入る
			public cBigLeagueRewardInfo[] mission_bonuses {get; private set; }			//!< 週間ランクアップミッション報酬の情報が入る
			public int reward_remain { get; private set; }								//!< 本日ビッグリーグを遊んでいれば何人目かが入る 0:遊んでいないケース
			/// <summary>
			/// next_season_start_at stays a string with no DateTime helper. The same field appears
			/// in the opponents, game start and game end replies.
			/// </summary>
			public string next_season_start_at {get; private set;}						//!< 次のシーズン開始日を返す
			public cResourceInfo reward_banner { get; private set; }					//!< 本日のSPリーグ報酬バナー情報 本日SPリーグで遊んでいない場合は何も入らない
			public string reward_banner_link_url { get; private set; }					//!< 本日のSPリーグ報酬遷移先URL 本日SPリーグで遊んでいない場合は何も入らない
		}
		public cResultInfo results { get; private set; }
	}
	
	
	
	//!< ビックリーグ戦績
	public sealed class cReceiveBigLeagueRecord : cReceiveItem {
		public sealed class cResultInfo {
			//! 自分，相手の情報を返す
			public sealed class cUserInfo {
				public int user_id { get; private set; }					//!< ユーザーID
				public string name { get; private set; }					//!< ユーザー名
				public string battle_date { get; private set; }				//!< 対戦日時
				public DateTime BattleDate{
					// A null or empty battle_date reads as DateTime.UtcNow, not as a server date,
					// so a missing date shows as the current moment.
					get{ return string.IsNullOrEmpty( this.battle_date ) ? DateTime.UtcNow : cUnixTimeUtility.ConvertToDateTime( this.battle_date ); }
				}
				public int[] result { get; private set; }					//!< 勝敗情報
				/// <summary>
				/// ResultOwn is result[0], or 0 when result is null or empty. For example, {3,1}
				/// gives 3 and {} gives 0.
				/// </summary>
				public int ResultOwn{ get{ return ( this.result == null || 0 >= this.result.Length ) ? 0 : this.result[0]; } }
				/// <summary>
				/// ResultEnemy needs at least two entries: {3,1} gives 1, but {3} gives 0 because
				/// the length check fails.
				/// </summary>
				public int ResultEnemy{ get{ return ( this.result == null || 1 >= this.result.Length ) ? 0 : this.result[1]; } }
				public string rank { get; private set; }					//!< プレイヤーのランク名
				public int is_friend { get; set; }							//!< フレンド状態
				/// <summary>
				/// The getter treats only 1 as a friend, so a stored 2 reads false. The setter
				/// writes only 1 or 0, so a set followed by a get always returns the same value.
				/// </summary>
				public bool IsFriend{
					get{ return ( this.is_friend == 1 ) ? true : false ; }
					set{ this.is_friend = ( false == value ) ? 0 : 1 ; }
				}
				public string friend_code { get; private set; }                           //!< 友達ＩＤ
				public string school_name { get; private set; }                           //!< 学校名
				public int school_level { get; private set; }
				public string user_comment { get; private set; }                          //!< ユーザーコメント．あいさつ
				public string login_date { get; private set; }                            //!< 最終ログイン日時
				public DateTime LoginDate{
					// As with BattleDate, a null or empty login_date falls back to
					// DateTime.UtcNow.
					get{ return string.IsNullOrEmpty( this.login_date ) ? DateTime.UtcNow : cUnixTimeUtility.ConvertToDateTime( this.login_date ); }
				}
                /// <summary>
                /// The face part values are raw ints, with no range checks here.
                /// </summary>
                public int face_body { get; private set; }						//!< 顔の形
                public int face_eye { get; private set; }						//!< 顔の目
                public int face_eyebro { get; private set; }						//!< 顔の眉
                public int face_nose { get; private set; }						//!< 顔の鼻
                public int face_mouth { get; private set; }						//!< 顔の口
                public int face_ear { get; private set; }						//!< 顔の耳
                public int face_hair { get; private set; }						//!< 顔の髪
                public int face_skin { get; private set; }						//!< 顔の肌
				public string rarity { get; private set; }					//!< 顔アイコンのレア度
			}
			/// <summary>
			/// The total is received as its own field; it is not computed here from the win, lose
			/// and draw counts, so the four numbers are not checked against one another.
			/// </summary>
			public int total_battle_num { get; private set; }		//!< 総合計対戦数
			public int total_win_battle_num { get; private set; }	//!< 総勝数
			public int total_lose_battle_num { get; private set; }	//!< 総敗数
			public int total_draw_battle_num { get; private set; }	//!< 総引分数
			/// <summary>
			/// The attack and defence lists share cUserInfo, so each entry in both has the same
			/// result and friend helpers.
			/// </summary>
			public cUserInfo[] attack_list { get; private set; }	//!< 自分攻めマッチメイキングデータリスト
			public cUserInfo[] defence_list { get; private set; }	//!< 自分受けマッチメイキングデータリスト
		}
		public cResultInfo results { get; private set; }
	}
	
	
	//! ビックリーグ対戦相手取得
	public sealed class cReceiveBigLeagueOpponentsList : cReceiveItem {
		public sealed class cResultInfo {
			public cBigLeagueOpponentInfo[] opponents { get; private set; }	//!< 自分のランクの対戦相手情報
			public string next_season_start_at {get; private set;}
		}
		public cResultInfo results { get; private set; }
	}
	
	
	//! ビックリーグ開始
	public sealed class cReceiveBigLeagueGameStart : cReceiveItem {
		public sealed class cResultInfo {
			public int bigleague_game_id { get; private set; }				//!< ユーザーのビックリーグゲームID（試合履歴に関わるので設けられた数値．本来はいらない）
			public int opponent_bigleague_game_id {get; private set; }		//!< 対戦相手のbigleague_game_id
			/// <summary>
			/// timeup_flag stays an int, and nothing here converts it.
			/// </summary>
			public int timeup_flag { get; private set; }					//!< ビックリーグ開催期間が終了しているか
			public string next_season_start_at {get; private set;}			//!< 次のシーズン開始日を返す
		}
		public cResultInfo results { get; private set; }
	}
	
	
	//! ビックリーグ終了
	public sealed class cReceiveBigLeagueGameEnd : cReceiveItem {
		public sealed class cResultInfo {
			public enum eResultType{
				Down = -1,
				Stay = 0,
				Start = 1,
			}
			// クライアントで昇格前の判定を行う変更のため、サーバーから昇格リミット時刻を受け取る
			public string rankup_limit{ get; private set; }
			public DateTime RankUpLimit{
				get{
					// A null or empty rankup_limit falls back to the server date rather than to
					// UtcNow, so the limit reads as now on the server's clock.
					return string.IsNullOrEmpty( this.rankup_limit ) ? cSystem.GetServerDate() : cUnixTimeUtility.ConvertToDateTime( this.rankup_limit );
				}
			}
			public int timeup_flag {get; private set;}						//!< 開催期間延長になったか
			/// <summary>
			/// rank_updown_status is a raw int and is not cast to eResultType here.
			/// </summary>
			public int rank_updown_status {get; private set ;}				//!< ランク変動状態の種類
			public string next_season_start_at {get; private set;}
		}
		public cResultInfo results { get; private set; }
	}
	
	
	//! ビックリーグランキング取得
	public sealed partial class cReceiveBigLeagueRanking : cReceiveItem {
		public sealed partial class cResultInfo {
			public int ranking_num { get; private set; }	//!< 戦っているユーザー全体の中での順位
			/// <summary>
			/// The summary and reset dates stay strings, with no DateTime helpers in this part of
			/// the class.
			/// </summary>
			public string summary_date { get; private set; }
			public string next_summary_date { get; private set; }
			public string reset_date { get; private set; }
		}
		/// <summary>
		/// results is null until it is assigned, and nothing here creates it.
		/// </summary>
		public cResultInfo results { get; private set; }
	}
	#endregion
}
