/*
 * Builds request URLs for each web API type, starts requests once the server domain is ready, and
 * turns response bodies into typed result objects. Each public Connect_ method picks an
 * eConnectType and runs Action_WaitDomainSetting as a coroutine. When the wait ends, its callback
 * serializes a send class with LitJson and passes it, with the URL from GetConnectURL, to
 * RequestConnectJson. ConvertByJson parses response text into a class chosen by connect type. For
 * login-type and club-data-load responses it also writes into the preference and global data
 * stores. GetConnectURL reads m_Setting and m_DomainURL, so the values they hold when a request is
 * built decide where it goes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

// JSON関連
using LitJson;

// MsgPack関連
using MsgPack;

// 暗号化関連
using System.Security.Cryptography;
using System.IO.Compression;

// デバッグ用
using UI = UnityEngine.UI;
using AL = Test.cAssert.cLibrary;

[AddComponentMenu("Scripts/Manager/ServerConnectManager")]
public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    //=========================================================================
	// 定数
	//=========================================================================
	private const float MULTI_ACCESS_TIMER_NONE	= -1.0f;	// マルチアクセスタイマー無効
	
	//=========================================================================
	// 定数(AES256用)
	//=========================================================================
	private static readonly int AES_BIT      = 256;
	private static readonly string AES_KEY   = "<AES_KEY>";

	/* ドメイン */
	private string[] m_DomainURL = new string[]
	{
		string.Empty,
		string.Empty,
	};
	
	//=========================================================================
	// 非公開変数
	//=========================================================================
	/* 通信系 */
	private cServerConnectSetting						m_Setting;			// サーバー通信設定アセット
	private List<cServerConnectManager.cSendInfo>		m_SendItem		= new List<cServerConnectManager.cSendInfo>();		// 送信情報アイテムリスト
	private List<cServerConnectManager.cNotifyInfo>		m_NotifyItem	= new List<cServerConnectManager.cNotifyInfo>();	// 通知アイテムリスト
	private cServerConnectManager.cServerConnectItem	m_LastConnectItem;											// 最新通信情報
	private uint										m_MultiAccessErrorCode	= 0;	// マルチアクセス通知エラーコード
	/// <summary>
	/// Starts at MULTI_ACCESS_TIMER_NONE (-1.0f), the value that marks the timer as off;
	/// m_TimeoutTime starts from the same value.
	/// </summary>
	private float										m_CurMultiAccessTimer	= MULTI_ACCESS_TIMER_NONE;	// 現在マルチアクセスタイマー
	private float										m_TimeoutTime			= MULTI_ACCESS_TIMER_NONE;	// タイムアウト時間
	private float										m_MultiAccessTimer;	// マルチアクセスタイマー
	private bool										m_IsDestroyedIn			= false;	// 開発中破壊終了フラグ

	/// <summary>
	/// Convert functions.
	/// </summary>
	private object ConvertByJson( eConnectType type, params object[] basic )
	{
		// Stays null unless a case below assigns it; every caught exception also ends in a null
		// result.
		object ret = null;

		try
		{
			int aType = (int)type;

			cGlobalData.AddDebugStr( "ConvertByJson 0000 eType:" + aType );

			// A null argument array returns null before any parsing, after the entry debug line
			// has already been written.
			if ( basic == null )
				return null;
			
			// The arguments are positional: slot 0 is the response text, slot 1 the raw bytes,
			// slot 2 an asset bundle. A missing slot or a value of the wrong type leaves the local
			// null, because "as" yields null instead of throwing. For example, basic = {
			// jsonString } sets text and leaves data and bundle null.
			string text = ( basic.Length > 0 && basic[ 0 ] != null ) ? basic[ 0 ] as string : null;
			byte[] data = ( basic.Length > 1 && basic[ 1 ] != null ) ? basic[ 1 ] as byte[] : null;
			AssetBundle bundle = ( basic.Length > 2 && basic[ 2 ] != null ) ? basic[ 2 ] as AssetBundle : null;

			Debug.Log( "ConvertByJson ( type=" + type.ToString() + " json=" + text + " )" );

			if(text == null)
			{
				cGlobalData.AddDebugStr("ConvertByJson 4444 text == null");
			}
			else
			{
				cGlobalData.AddDebugStr("ConvertByJson 4444 text:" + text );
			}
			
			// Each case maps a connect type to the class LitJson fills. Several types share a
			// class: MachineList and MachineBuy both give cReceiveMachineList, and CapacityExtend,
			// OrderEntry, MissionReceive, InformationOpen, UniformEdit, DormitoryAppearanceEdit
			// and the default all give cReceiveItem.
			switch ( type )
			{
				// グローバルドメイン
				case eConnectType.GlobalDomain:
					// The domain response is a JSON array, so it is read as an array of
					// cReceiveGlobalDomain rather than a single object.
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveGlobalDomain[]>( text );
					break;
				
				// グローバルアプリVersion
				case eConnectType.GlobalAppVersion:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveApplicationVersion>( text );
					break;

				// グローバルマスターVersion
				case eConnectType.GlobalMasterVersion:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterVersion>( text );
					break;

				// グローバルリソースリスト
				case eConnectType.GlobalResourcesList:
					// This is the one case that ignores the text slot. It runs the byte slot
					// through cSystem.IOMgr.AnalyzeBytes with both flags true, then unpacks the
					// result with MsgPack into the asset bundle manifest info.
					ObjectPacker pac = new ObjectPacker();
					ret = pac.Unpack<cDatabaseManager.cAssetBundleManifestInfo>( cSystem.IOMgr.AnalyzeBytes( data, true, true ) );
					break;

				// ログイン
				case eConnectType.Login:
				// Login and UserMove share one parse and the same side effect of storing the
				// session in the preference data.
				case eConnectType.UserMove:
				{
					cReceiveLogin result = LitJson.JsonMapper.ToObject<cReceiveLogin>( text );
					
					// The session is stored only when the response has a results object; otherwise
					// the parsed object is returned untouched.
					if(result.results != null)
					{
						cGlobalData.AddDebugStr("ConvertByJson 1111");
						if(cSystem.PrefMgr != null)
						{
							cGlobalData.AddDebugStr("ConvertByJson 2222");
							
							if(cSystem.PrefMgr.UserData != null)
							{
								cGlobalData.AddDebugStr("ConvertByJson 3333");
								
								cSystem.PrefMgr.UserData.IsLogined = true;
								cSystem.PrefMgr.UserData.SessionID = result.results.session_id;
								
								if(cSystem.PrefMgr.SaveData != null)
								{
									cSystem.PrefMgr.SaveData.UserID   = result.results.user_id;
								}
							}
							else
							{
								// When UserData is missing, Save(null) runs first and UserData is
								// checked a second time. If it is still null, only a debug line is
								// written and the session id and user id are not stored.
								cGlobalData.AddDebugStr("ConvertByJson 3333 ng");
								cSystem.PrefMgr.Save(null);
								if(cSystem.PrefMgr.UserData != null)
								{
									cSystem.PrefMgr.UserData.IsLogined = true;
									cSystem.PrefMgr.UserData.SessionID = result.results.session_id;
									
									if(cSystem.PrefMgr.SaveData != null)
									{
										cSystem.PrefMgr.SaveData.UserID   = result.results.user_id;
									}
								}
								else
								{
									cGlobalData.AddDebugStr("ConvertByJson 3333 ngngngng");
								}
							}
							
							cGlobalData.AddDebugStr("ConvertByJson 5555");
							// Save runs whenever PrefMgr exists and results is present, even if
							// UserData stayed null, so any values set above are persisted here.
							cSystem.PrefMgr.Save(null);
							cGlobalData.AddDebugStr("ConvertByJson 6666");

						}
						
						
						cGlobalData.AddDebugStr("ConvertByJson 7777");
						
					}
					
					// The parsed object is returned whether or not results was present, leaving
					// the caller to inspect it.
					ret = result;

					break;
				}
				// チュートリアル情報更新
				case eConnectType.TutorialUpdate:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveTutorialUpdate>( text );
					break;

				// ボールキャパ拡張
				case eConnectType.CapacityExtend:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;

				// 高校地域リスト
				case eConnectType.AreaList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveSchoolAreaList>( text );
					break;

				// 高校リスト
				case eConnectType.SchoolList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveSchoolList>( text );
					break;
				
				// ヘルプリスト
				case eConnectType.HelpList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveHelpList>( text );
					break;

				// 自動販売機リスト
				case eConnectType.MachineList:
				case eConnectType.MachineBuy:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMachineList>( text );
					break;
					
				// 注文リスト
				case eConnectType.OrderList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveOrderList>( text );
					break;

				// 注文完了
				case eConnectType.OrderEntry:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;

				// アイテムリスト
				case eConnectType.ItemList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItemList>( text );
					break;

				// トロフィーリスト
				case eConnectType.TrophyList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveTrophyList>( text );
					break;

				// ユニットリスト
				case eConnectType.UnitList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveUnitList>( text );
					break;

				// ゲームロード
				case eConnectType.GameLoad:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveGameLoad>( text );
					break;

				// クラブ情報取得
				case eConnectType.ClubMainGet:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubMainGet>( text );
					break;

				// クラブ練習開始
				case eConnectType.ClubTrainingStart:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubTrainingStart>( text );
					break;

				// クラブ練習終了
				case eConnectType.ClubTrainingEnd:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubTrainingEnd>( text );
					break;

				// イベント練習ステータスアップデート
				case eConnectType.EventPlayerStatusUpdate:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveEventPlayerStatusUpdate>( text );
					break;

				// イベント道具GET
				case eConnectType.EventItemGet:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveEventItemGet>( text );
					break;

				// イベント必殺技GET
				case eConnectType.EventHissatsuGet:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveEventHissatsuGet>( text );
					break;
						
				// クラブゲーム開始
				case eConnectType.ClubGameStart:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubGameStart>( text );
					break;

				// クラブゲーム終了
				case eConnectType.ClubGameEnd:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubGameEnd>( text );
					break;

				// ともだちリスト
				case eConnectType.FriendList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendList>( text );
					break;

				// ともだち削除
				case eConnectType.FriendRemove:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendRemove>( text );
					break;

				// ともだち検索
				case eConnectType.FriendSearch:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendSearch>( text );
					break;

				// ともだちランダム検索
				case eConnectType.FriendRandomSearch:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendRandomSearch>( text );
					break;

				// ともだちリクエスト
				case eConnectType.FriendRequest:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendRequest>( text );
					break;

				// プレゼントBOXリスト
				case eConnectType.PresentList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceivePresentList>( text );
					break;

				// プレゼントBOX受取
				case eConnectType.PresentReceive:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceivePresentReceive>( text );
					break;

				// プレゼントBOX受取履歴
				case eConnectType.PresentHistory:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceivePresentHistory>( text );
					break;

				// ガチャ情報
				case eConnectType.GachaInfo:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveLotList>( text );
					break;

				// ガチャ実行
				case eConnectType.GachaExec:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveLotExec>( text );
					break;
				
				// ショップ情報
				case eConnectType.ShopInfo:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveShopInfo>( text );
					break;

				// ショップ購入可能ダイヤリスト
				case eConnectType.ShopDiamondList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveShopDiamondList>( text );
					break;

				// ショップ年齢認証
				case eConnectType.ShopAgeVerify:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveShopAgeVerify>( text );
					break;

				// ショップダイヤ仮予約
				case eConnectType.ShopDiamondReserve:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveShopDiamondReserve>( text );
					break;

				// ショップダイヤ安全決済
				case eConnectType.ShopDiamondPurchase:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveShopDiamondPurchase>( text );
					break;

				// ユーザー移行発行
				case eConnectType.UserMoveIssue:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveUserMoveIssue>( text );
					break;

				// マスターデータ ボールマシーンリスト
				case eConnectType.MasterMachineList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterMachineList>( text );
					break;
				// マスターデータ アイテムリスト
				case eConnectType.MasterItemList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterItemList>( text );
					break;
				// マスターデータ スキルリスト
				case eConnectType.MasterSkillList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterSkillList>( text );
					break;
				// マスターデータ 必殺技リスト
				case eConnectType.MasterHissatsuList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterFinisherList>( text );
					break;
				// マスターデータ 定数リスト
				case eConnectType.MasterConstList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterConstList>( text );
					break;
				// マスターデータ レベルマップ
				case eConnectType.MasterLevelmap:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterLevelMapList>( text );
					break;
				// マスターデータ レアリティ
				case eConnectType.MasterRarity:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterRarityList>( text );
					break;

				// NGワード
				case eConnectType.NgWord:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveNgWord>( text );
					break;

				// 寮専用
				case eConnectType.DormitoryRetire:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveDormitoryRetire>( text );
					break;
				case eConnectType.DormitoryBallPlayerEdit:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveDormitryBallPlayerEdit>( text );
					break;

				//交友：
				case eConnectType.Sogo:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveSogo>( text );
					break;

				// ミッションリスト
				case eConnectType.MissionList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMissionList>( text );
					break;

				// ミッション情報
				case eConnectType.MissionInfo:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMissionInfo>( text );
					break;

				// ミッションクリア報酬
				case eConnectType.MissionReceive:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;

				// 運営通信（お知らせ）リスト
				case eConnectType.InformationList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveNewsList>( text );
					break;

				// 運営通信（お知らせ）
				case eConnectType.InformationOpen:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;
				
				// Club data is nested: results.data is itself a JSON string. It is parsed a second
				// time into cSendClubDataJson and handed to cGlobalData.SetClubData. If that inner
				// parse throws, the catch below makes the whole call return null and SetClubData
				// is not called.
				case eConnectType.ClubDataLoad:
				{
					var loadResult = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubDataLoad>( text );
					if(loadResult != null && loadResult.results != null)
					{
						var loadDataStr = loadResult.results.data;
						cGlobalData.AddDebugStr("loadDataStr:" + loadDataStr);
						var loadData = LitJson.JsonMapper.ToObject<cServerConnectManager.cSendClubDataJson>(loadDataStr);

						if(loadData != null)
						{
							cGlobalData.SetClubData(loadData);
						}
					}
					// The outer response is returned even when results or the inner data is null
					// and nothing was stored.
					ret = loadResult;
				}	// eConnectType.ClubDataLoad
				break;

				case eConnectType.ClubSenbatuGet:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubSenbatu>( text );
					break;

				case eConnectType.UniformEdit:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;

				case eConnectType.DormitoryAppearanceEdit:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
					break;

				case eConnectType.UniformGet:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveUniformEdit>( text );
					break;

				case eConnectType.MotionList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMotionList>( text );
					break;

				case eConnectType.ClubPracticegameElect:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveClubPracticegameElect>( text );
					break;

				// サーバーメンテ
				case eConnectType.MaintenanceInfo:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMaintenanceInfo>( text );
					break;

				// 大人リスト
				case eConnectType.CoachList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveCoachList>( text );
					break;

				// 大会メイン
				case eConnectType.BigLeagueMain:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueMain>( text );
					break;

				// 大会成績
				case eConnectType.BigLeagueRecord:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueRecord>( text );
					break;

				// 大会対戦相手リスト
				case eConnectType.BigLeagueOpponentList:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueOpponentsList>( text );
					break;

				// 大会ゲーム開始
				case eConnectType.BigLeagueGameStart:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueGameStart>( text );
					break;

				// 大会ゲーム終了
				case eConnectType.BigLeagueGameEnd:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueGameEnd>( text );
					break;

				// 大会ランキング
				case eConnectType.BigLeagueRanking:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveBigLeagueRanking>( text );
					break;

				// Any connect type without its own case falls back to the generic cReceiveItem
				// shape.
				default:
					ret = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveItem>( text );
			        break;
			}

			return ret;
		}
		catch ( JsonException e )
		{
			// Malformed JSON is logged to the Unity console as a warning together with the connect
			// type. The two catches below write only to the debug string, not to the console.
			Debug.LogWarning( "[WARNING] " + e.Message + "(" + type + ")" );
			cGlobalData.AddDebugStr("[WARNING] " + e.Message + "(" + type + ")");
		}
		catch ( UnityException ue )
		{
			cGlobalData.AddDebugStr("UnityException:" + ue.Message + "(" + type + ")");
		}
		catch ( System.Exception e )
		{
			cGlobalData.AddDebugStr("Exception:" + e.Message + "(" + type + ")");
		}
		// Every caught failure reaches this line, so callers see the same null result they get for
		// a null argument array.
		cGlobalData.AddDebugStr("ConvertByJson 5555 resutn null");
		return null;
	}

	/// <summary>
	/// Reads the same positional argument slots as ConvertByJson but needs the byte slot: a null
	/// array or a missing byte buffer returns null. The first four bytes of the buffer are skipped
	/// and only the rest is treated as the data section.
	/// </summary>
	private object ConvertByMsgPack( eConnectType type, params object[] basic )
	{
		if ( basic == null )
			return null;
		
		string text = ( basic.Length > 0 && basic[ 0 ] != null ) ? basic[ 0 ] as string : null;
		byte[] buf  = ( basic.Length > 1 && basic[ 1 ] != null ) ? basic[ 1 ] as byte[] : null;
		if ( buf == null )
			return null;
		AssetBundle bundle = ( basic.Length > 2 && basic[ 2 ] != null ) ? basic[ 2 ] as AssetBundle : null;

		// データ部
		byte[] data = new byte[ buf.Length - 4 ];
		// Copies everything after the four-byte header. For example, a 10-byte buffer gives a
		// 6-byte data array starting at buffer index 4.
		System.Buffer.BlockCopy( buf, 4, data, 0, buf.Length - 4 );

		object[] ret = null;
		
		try
		{
			ObjectPacker pac = new ObjectPacker();

			switch ( type )
			{
				default:
					ret = new object[ 2 ];
					break;
			}
		}
		catch ( System.FormatException fe )
		{
			// A format error dumps the data bytes in hex, each followed by a space and with no
			// zero padding, plus the byte count. For example, bytes 0x0A and 0xFF print as "A FF "
			// and "(2 byte)".
			StringBuilder stb = new StringBuilder();

			for(int i = 0; i < data.Length; i++)
			{
				stb.Append( data[ i ].ToString( "X" ) ).Append( " " );
			}

			Debug.LogError( "[ERROR] " + fe.Message + "(" + type + ")\n" + stb.ToString() + "(" + data.Length + " byte)" );
			cGlobalData.AddDebugStr("FormatException fe.Message:" + fe.Message);
		}
		catch ( System.Exception e )
		{
			// Any other error logs the response text instead of the bytes.
			Debug.LogError( "[ERROR] " + e.Message + " (" + type + ")\n" + text );
			cGlobalData.AddDebugStr("Exception e.Message:" + e.Message);
		}
		
		return ret;
	}

    /// <summary>
    /// ドメイン設定完了待ち
    /// </summary>
    private IEnumerator Action_WaitDomainSetting( eConnectType type, UnityEngine.Events.UnityAction call )
    {
        // Polls once per frame. A GlobalDomain request never waits; every other type waits until
        // cSystem.ServerMgr.IsInitDomain becomes true. There is no timeout, so if the flag never
        // turns true the callback never runs.
        while ( type != eConnectType.GlobalDomain && !cSystem.ServerMgr.IsInitDomain )
            yield return null;
        
        // A null callback is allowed; the coroutine simply ends after the wait.
        if ( call != null )
        {
            call();
        }
    }

    /// <summary>
    /// 指定のタイプのURLを取得
    /// </summary>
    /// <returns>取得したURL</returns>
    /// <param name="type">WebAPIのタイプ</param>
    public string GetConnectURL( eConnectType type )
	{
		StringBuilder msg = new StringBuilder();
		
		switch ( type )
		{
			case eConnectType.GlobalDomain:
				msg.Append( m_Setting.GetAPI( type ) ).Append( cSystem.GetPlatformName() ).Append( ".json" ).Append( "?t=" + DateTime.Now.ToString("yyyyMMddHHmmss") );
				break;
			case eConnectType.GlobalResourcesList:
				msg.Append( m_DomainURL[ 1 ] ).Append( cSystem.AssetBundleMgr.ResourceVersion ).Append( "/" ).Append( cSystem.GetPlatformName() ).Append( "/" ).Append( m_Setting.GetAPI( type ) );
				break;
			case eConnectType.WebView:
				// Replace runs on the whole built string, so every "/v1" is removed, including one
				// inside the domain part. For example, "base/v1/page" becomes "base/page".
				msg.Append( m_DomainURL[ 0 ] ).Append( m_Setting.GetAPI( type ) ).Replace("/v1", string.Empty);
				break;
			default:
				msg.Append( m_DomainURL[ 0 ] ).Append( m_Setting.GetAPI( type ) );
				break;
		}

		return msg.ToString();
	}

	/// <summary>
	/// ドメイン取得
	/// </summary>
	public void Connect_GlobalDomain( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.GlobalDomain;
        // Sends at once with no wait and no body. It passes the same false and -1.0f as every
        // other Connect_ method in this file.
        RequestConnectJson( obj, eType, GetConnectURL( eType ), null, false, -1.0f );
	}

	//=========================================================================
	// マスターデータ関係
	//=========================================================================
	/// <summary>
	/// マスター一覧
	/// </summary>
	public void Connect_GlobalMasterList( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.GlobalMasterVersion;

        // The body and URL are built inside the callback after the wait ends. GetConnectURL
        // therefore reads m_DomainURL at send time, not at call time. The lambda keeps obj and
        // eType until then.
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            var sendData = new cSendTemplate();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// リソース一覧
	/// </summary>
	public void Connect_GlobalResourcesList( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.GlobalResourcesList;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // Waits for the domain like the other types but sends no body, the same as the domain
            // request.
            RequestConnectJson( obj, eType, GetConnectURL( eType ), null, false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// 新規ログイン
	/// </summary>
	public void Connect_NewLogin( cMonoBehaviourEx obj )
	{
		// Uses the same Login type as Connect_Login and differs only in the send class. Both
		// responses go through the Login case of ConvertByJson, which stores the session id and
		// user id.
		eConnectType eType = cServerConnectManager.eConnectType.Login;

        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            var sendData = new cSendNewLogin();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// ログイン
	/// </summary>
	public void Connect_Login( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.Login;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            var sendData = new cSendLogin();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}

	/// <summary>
	/// 引継
	/// </summary>
	public void Connect_UserMove( cMonoBehaviourEx obj, string inherit_code, string inherit_password)
	{
		eConnectType eType = cServerConnectManager.eConnectType.UserMove;

        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The transfer code and password are sent as given. The reply is parsed like a login
            // and stores the returned session id and user id in the same way.
            var sendData = new cSendUserMove(){ inherit_code = inherit_code, inherit_password = inherit_password };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// ユーザ情報編集
	/// </summary>
	public void Connect_UserEdit( cMonoBehaviourEx obj, string name, int school_id,string school_name, string comment, int manager_id, int prefecture_id,
		int schoolname_reverse,
		int kouka_id)
	{
		eConnectType eType = cServerConnectManager.eConnectType.UserEdit;
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // Parameter and field names differ in two places: prefecture_id goes to prefectures_id
            // and kouka_id goes to kouka. Keep this mapping when renaming either side.
            var sendData = new cSendUserEdit(){ name = name,
                school_id = school_id,
                school_name = school_name,
                comment = comment,
                manager_id = manager_id,
                prefectures_id = prefecture_id,
                schoolname_reverse = schoolname_reverse,
                kouka = kouka_id,
            };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// チュートリアル情報更新
	/// </summary>
	public void Connect_TutorialStep( cMonoBehaviourEx obj, int tutorial_step )
	{
		eConnectType eType = cServerConnectManager.eConnectType.TutorialUpdate;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The response to this request is parsed into cReceiveTutorialUpdate.
            var sendData = new cSendTutorialStep(){ tutorial_step = tutorial_step };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// 高校地域リスト
	/// </summary>
	public void Connect_SchoolAreaList( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.AreaList;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // No parameters are sent beyond those in the plain template; the reply is parsed into
            // cReceiveSchoolAreaList.
            var sendData = new cSendTemplate();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// 高校リスト
	/// </summary>
	public void Connect_SchoolList( cMonoBehaviourEx obj, int prefecture_id )
	{
		eConnectType eType = cServerConnectManager.eConnectType.SchoolList;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The prefecture id is the only extra field, and it selects which schools the reply
            // lists.
            var sendData = new cSendSchoolList(){ prefecture_id = prefecture_id };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// ヘルプリスト
	/// </summary>
	public void Connect_HelpList( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.HelpList;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            var sendData = new cSendTemplate();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// ボールキャパ拡張
	/// </summary>
	public void Connect_CapacityExtend( cMonoBehaviourEx obj, cServerConnectManager.eCapacityExtendCode target_code )
	{
		eConnectType eType = cServerConnectManager.eConnectType.CapacityExtend;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The enum value is sent as its underlying int in target_code, and the reply is parsed
            // as the generic cReceiveItem.
            var sendData = new cSendTemplateWithTargetCode(){ target_code = (int)target_code };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}

	/// <summary>
	/// ボールマシーンリスト
	/// </summary>
	public void Connect_MachineList( cMonoBehaviourEx obj )
	{
		eConnectType eType = cServerConnectManager.eConnectType.MachineList;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The reply to this template-only request is parsed into cReceiveMachineList.
            var sendData = new cSendTemplate();
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
	
	/// <summary>
	/// ボールマシーン購入
	/// </summary>
	public void Connect_MachineBuy( cMonoBehaviourEx obj, int machine_id )
	{
		eConnectType eType = cServerConnectManager.eConnectType.MachineBuy;
        
        base.StartCoroutine( Action_WaitDomainSetting( eType, () =>
        {
            // The buy reply is parsed into the same cReceiveMachineList class as the list request,
            // so it is read in list shape.
            var sendData = new cSendMachineBuy(){ machine_id = machine_id };
            RequestConnectJson( obj, eType, GetConnectURL( eType ), LitJson.JsonMapper.ToJson( sendData ), false, -1.0f );
        } ) );
	}
}
