/*
 * Builds one JSON request per server operation (orders, items, club training and games, events,
 * friends, presents, gacha, shop, account transfer, master data) and passes it to the connection
 * layer. Every public method follows one path: pick an eConnectType, start
 * Action_WaitDomainSetting with that type and a callback, and inside the callback fill a payload
 * object, serialize it with LitJson's JsonMapper.ToJson, and call RequestConnectJson with the
 * caller's object and the URL from GetConnectURL for that same type. Only the two club game
 * methods also write a battle result to saved preferences, shared state that ties a game's start
 * to its end.
 */
using UnityEngine;
using Library.Common;
using LitJson;	// JSON用

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager> {
	/////////////////////////////////////
	// ストーリー
	/////////////////////////////////////

	//////////////////
	// オーダ一覧取得
	//////////////////
	public void Connect_OrderList(cMonoBehaviourEx obj, int target_code){
		// The one type value selects the coroutine, the URL from GetConnectURL and the request
		// kind in RequestConnectJson, so the three always agree; the other methods use the same
		// pattern.
		eConnectType type = eConnectType.OrderList;
		// The payload is built and sent only inside the callback handed to
		// Action_WaitDomainSetting, so nothing is serialized unless that coroutine invokes it, and
		// the captured parameters are read at that moment.
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplateWithTargetCode template = new cSendTemplateWithTargetCode();
			template.target_code = target_code;
			// JsonMapper.ToJson writes the template's public members, here just target_code, into
			// the request body.
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// オーダエントリー
	//////////////////
	public void Connect_OrderEntry(cMonoBehaviourEx obj, int target_code, cSendOrderEntry.cOrderInfo[] order){
		// The order array is captured by reference, so its contents are serialized whenever the
		// callback runs, not copied when this method is called.
		eConnectType type = eConnectType.OrderEntry;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendOrderEntry template = new cSendOrderEntry();
			template.target_code = target_code;
			// Assigns the caller's array itself, so any change the caller makes before
			// serialization ends up in the request.
			template.order = order;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// 入団エントリー
	//////////////////
	public void Connect_JoiningEntry(cMonoBehaviourEx obj, int[] ballplayers, int manager_id, int spring_flag){
		// Sends the chosen ballplayer ids with the manager id and spring_flag as plain integers,
		// with no checks on them here.
		eConnectType type = eConnectType.JoiningEntry;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendJoiningEntry template = new cSendJoiningEntry();
			template.ballplayers = ballplayers;
			template.manager_id = manager_id;
			template.spring_flag = spring_flag;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// アイテム一覧取得
	//////////////////
	public void Connect_ItemList(cMonoBehaviourEx obj){
		eConnectType type = eConnectType.ItemList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// The base template adds no fields of its own, so the body holds only what
			// cSendTemplate defines.
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// アイテム使用
	//////////////////
	public void Connect_ItemUse(cMonoBehaviourEx obj, int item_id, int num, int club_ballplayer_id)
	{
		eConnectType type = eConnectType.ItemUse;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// A negative club_ballplayer_id picks the payload without a player field: -1 sends
			// cSendItemUseNoplayer with item_id and num, while 0 or above sends cSendItemUse with
			// the id included.
			if ( club_ballplayer_id >= 0 ) {	// 選手選択あり
				cSendItemUse template = new cSendItemUse();
				template.item_id = item_id;
				template.num = num;
				template.club_ballplayer_id = club_ballplayer_id;
				RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
			}else{								// 選手選択なし
				// This payload type has no club_ballplayer_id member, so that key is absent from
				// the JSON instead of being sent as a negative value.
				cSendItemUseNoplayer template = new cSendItemUseNoplayer();
				template.item_id = item_id;
				template.num = num;
				RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
			}
		}));
	}

	//////////////////
	// 疲労回復
	//////////////////
	public void Connect_ParamRecovery(cMonoBehaviourEx obj, eCureTargetCode target_code)
	{
		eConnectType type = eConnectType.ParamRecovery;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplateWithTargetCode template = new cSendTemplateWithTargetCode();
			// Reuses the same target-code template as the order list; the enum's integer value
			// goes into target_code.
			template.target_code = (int)target_code;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// トロフィー一覧取得
	//////////////////
	public void Connect_TrophyList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.TrophyList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// ユニット一覧取得
	//////////////////
	public void Connect_UnitList(	cMonoBehaviourEx obj
								,	eGetPlayerManager get_base_ballplayers			//	基本選手
								,	eGetPlayerManagerGrade get_club_ballplayers		//	クラブリミテッド選手
								,	bool get_pro_ballplayers						//	プロ選手
								,	bool get_base_managers							//	基本監督
								,	eGetPlayerManagerGrade get_club_managers	)	//	クラブリミテッド監督
	{
		eConnectType type = eConnectType.UnitList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendUnitList template = new cSendUnitList();
			// Both enum flags go out as their integer values.
			template.get_base_ballplayers	= (int)get_base_ballplayers;
			template.get_club_ballplayers	= (int)get_club_ballplayers;
			// The two bool flags become 1 for true and 0 for false, because the payload fields are
			// integers.
			template.get_pro_ballplayers	= get_pro_ballplayers == true ? 1 : 0;
			template.get_base_managers		= get_base_managers == true ? 1 : 0;
			// Like the base ballplayer flag, the grade enum for club managers is sent as its
			// numeric value.
			template.get_club_managers		= (int)get_club_managers;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// ゲームセーブ
	//////////////////
	public void Connect_GameSave(cMonoBehaviourEx obj, telvarenDefine.eGamePlayType type, string data)
	{
		eConnectType eCType = eConnectType.GameSave;
		StartCoroutine(Action_WaitDomainSetting(eCType, () => {
			cSendGameSave template = new cSendGameSave();
			// The play-type enum is shifted by one before sending, so an enum value of 0 goes out
			// as 1 and 2 goes out as 3.
			template.type = (int)type + 1;
			// The save data string is sent as given.
			template.data = data;
			RequestConnectJson(obj, eCType, GetConnectURL(eCType), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// ゲームロード
	//////////////////
	public void Connect_GameLoad(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.GameLoad;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// The empty template is enough here; the request type alone picks the load endpoint.
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// プロ選手入団
	//////////////////
	public void Connect_ProBallPlayerEntry(cMonoBehaviourEx obj, int[] id)
	{
		eConnectType type = eConnectType.ProBallPlayerEntry;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendProBallPlayerEntry template = new cSendProBallPlayerEntry();
			// The id array fills the club_ballplayers field of the payload.
			template.club_ballplayers = id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// 主将エントリー
	//////////////////
	public void Connect_CaptainEntry(cMonoBehaviourEx obj, int club_ballplayer_id)
	{
		eConnectType type = eConnectType.CaptainEntry;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendCaptainEntry template = new cSendCaptainEntry();
			// One club_ballplayer_id is sent per request.
			template.club_ballplayer_id = club_ballplayer_id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// クラブメイン取得
	//////////////////
	public void Connect_ClubMainGet(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.ClubMainGet;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// クラブトレーニング開始
	//////////////////
	public void Connect_ClubTrainingStart(cMonoBehaviourEx obj, int renshu_flag)
	{
		eConnectType type = eConnectType.ClubTrainingStart;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendClubTrainingStart template = new cSendClubTrainingStart();
			// renshu_flag goes out unchanged as an integer.
			template.renshu_flag = renshu_flag;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// クラブトレーニング終了
	//////////////////
	public void Connect_ClubTrainingEnd(cMonoBehaviourEx obj, cSendClubTrainingEnd.cClubTrainingEndInfo[] trainings)
	{
		eConnectType type = eConnectType.ClubTrainingEnd;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendClubTrainingEnd template = new cSendClubTrainingEnd();
			// The trainings array is captured by reference and serialized when the callback runs.
			template.trainings = trainings;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// クラブゲーム開始
	//////////////////
	public void Connect_ClubGameStart(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.ClubGameStart;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
		// 引き分け水増し対策
		cSystem.PrefMgr.SaveData.BattleResult = telvarenDefine.eWingFlag.Error;
		// Saving at once puts the Error marker on disk before the game is played, whatever becomes
		// of the start request.
		cSystem.PrefMgr.Save();
	}

	//////////////////
	// クラブゲーム終了
	//////////////////
	public void Connect_ClubGameEnd(cMonoBehaviourEx obj, telvarenDefine.eWingFlag wing_flag, cSendClubGameEnd.cClubBallPlayersInfo[] club_ballplayers, int kiai, int hissatsu_use )
	{
		eConnectType type = eConnectType.ClubGameEnd;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendClubGameEnd template = new cSendClubGameEnd();
			// The enum parameter wing_flag is sent as its integer value under the key win_flag.
			template.win_flag			= (int)wing_flag;
			template.club_ballplayers	= club_ballplayers;
			template.kiai				= kiai;
			// The parameter hissatsu_use maps to the payload field hissatsu_used.
			template.hissatsu_used		= hissatsu_use;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
		// 引き分け水増し対策
		cSystem.PrefMgr.SaveData.BattleResult = wing_flag;
		cSystem.PrefMgr.Save();
	}

	//////////////////
	// イベントユーザーステータス変更
	//////////////////
	public void Connect_EventUserStatusUpdate(cMonoBehaviourEx obj, int event_id, eUserStatusType type, int value)
	{
		eConnectType eCType = eConnectType.EventUserStatusUpdate;
		StartCoroutine(Action_WaitDomainSetting(eCType, () => {
			cSendEventUserStatusUpdate template = new cSendEventUserStatusUpdate();
			template.event_id = event_id;
			// The status-type enum is sent as an integer next to the event id and the new value.
			template.type = (int)type;
			template.value = value;
			RequestConnectJson(obj, eCType, GetConnectURL(eCType), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// イベント選手ステータス変更
	//////////////////
	public void Connect_EventPlayerStatusUpdate(cMonoBehaviourEx obj, int event_id, cSendEventPlayerStatusUpdate.cClubBallPlayersInfo[] club_ballplayers)
	{
		eConnectType type = eConnectType.EventPlayerStatusUpdate;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendEventPlayerStatusUpdate template = new cSendEventPlayerStatusUpdate();
			template.event_id = event_id;			
			// The players array is sent as given, captured by reference like the other array
			// payloads.
			template.club_ballplayers = club_ballplayers;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// イベントアイテム入手
	//////////////////
	public void Connect_EventItemGet(cMonoBehaviourEx obj, int event_id, int type)
	{
		eConnectType eCType = eConnectType.EventItemGet;
		StartCoroutine(Action_WaitDomainSetting(eCType, () => {
			// Item get and flag hoist share this payload type with event_id and type, so the two
			// requests differ only by connect type and URL.
			cSendTemplateWitchEventIdAndType template = new cSendTemplateWitchEventIdAndType();
			template.event_id = event_id;
			template.type = type;
			RequestConnectJson(obj, eCType, GetConnectURL(eCType), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// イベント旗上げ
	//////////////////
	public void Connect_EventFlagHoist(cMonoBehaviourEx obj, int event_id, int type)
	{
		eConnectType eCType = eConnectType.EventFlagHoist;
		StartCoroutine(Action_WaitDomainSetting(eCType, () => {
			// Same payload as the event item request; only the eConnectType differs.
			cSendTemplateWitchEventIdAndType template = new cSendTemplateWitchEventIdAndType();
			template.event_id = event_id;
			template.type = type;
			RequestConnectJson(obj, eCType, GetConnectURL(eCType), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// 監督イベント旗上げ
	//////////////////
	public void Connect_EventManagerFlagHoist(cMonoBehaviourEx obj, int event_id, int ev_flag)
	{
		eConnectType type = eConnectType.EventManagerFlagHoist;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendEventManagerFlagHoist template = new cSendEventManagerFlagHoist();
			template.event_id = event_id;
			// Sends ev_flag as given with the event id.
			template.ev_flag = ev_flag;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// イベント必殺技入手
	//////////////////
	public void Connect_EventHissatsuGet(cMonoBehaviourEx obj, int event_id, int club_ballplayer_id, int keisan_result, int random_max)
	{
		eConnectType type = eConnectType.EventHissatsuGet;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendEventHissatsuGet template = new cSendEventHissatsuGet();
			template.event_id = event_id;
			template.club_ballplayer_id = club_ballplayer_id;
			// keisan_result and random_max are passed through unchanged; nothing here computes or
			// checks them.
			template.keisan_result = keisan_result;
			template.random_max = random_max;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));	
	}	

	/////////////////////////////////////
	// フレンド
	/////////////////////////////////////

	//////////////////
	// フレンド一覧
	//////////////////
	public void Connect_FriendList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.FriendList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// The friend list needs no parameters beyond the base template.
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// フレンド解除
	//////////////////
	public void Connect_FriendRemove(cMonoBehaviourEx obj, int user_id)
	{
		eConnectType type = eConnectType.FriendRemove;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendFriendRemove template = new cSendFriendRemove();
			// The target friend is identified only by user_id.
			template.user_id = user_id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// フレンドコード検索
	//////////////////
	public void Connect_FriendSearch(cMonoBehaviourEx obj, string friend_code)
	{
		eConnectType type = eConnectType.FriendSearch;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendFriendSearch template = new cSendFriendSearch();
			// The friend code string is sent as given, with no trimming or validation.
			template.friend_code = friend_code;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ランダムフレンド推薦
	//////////////////
	public void Connect_FriendRandomSearch(cMonoBehaviourEx obj, string friend_code)
	{
		eConnectType type = eConnectType.FriendRandomSearch;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendFriendRandomSearch template = new cSendFriendRandomSearch();
			// Random search also takes a friend_code and uses its own payload type with that same
			// field.
			template.friend_code = friend_code;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// フレンド申請
	//////////////////
	public void Connect_FriendRequest(cMonoBehaviourEx obj, int user_id)
	{
		eConnectType type = eConnectType.FriendRequest;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendFriendRequest template = new cSendFriendRequest();
			template.user_id = user_id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	/////////////////////////////////////
	// プレゼント
	/////////////////////////////////////

	//////////////////
	// プレゼント一覧
	//////////////////
	public void Connect_PresentList(cMonoBehaviourEx obj, int page)
	{
		eConnectType type = eConnectType.PresentList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendPresentList template = new cSendPresentList();
			// The requested page number is sent unchanged.
			template.page = page;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	//////////////////
	// プレゼント受取
	//////////////////
	public void Connect_PresentReceive( cMonoBehaviourEx obj , int[] present_ids )
	{
		eConnectType type = eConnectType.PresentReceive;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendPresentReceive template = new cSendPresentReceive();
			// All selected present ids go in one request as an array.
			template.present_ids = present_ids;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));	
	}
	
	//////////////////
	// プレゼント受取一覧
	//////////////////
	public void Connect_PresentHistory(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.PresentHistory;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	/////////////////////////////////////
	// ガチャ
	/////////////////////////////////////

	//////////////////
	// ガチャ情報
	//////////////////
	public void Connect_GachaInfo(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.GachaInfo;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// Gacha info needs only the base template.
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ガチャ実行
	//////////////////
	public void Connect_GachaExec(cMonoBehaviourEx obj, int gacha_menu_id)
	{
		eConnectType type = eConnectType.GachaExec;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendGachaExec template = new cSendGachaExec();
			// The chosen gacha menu id is the only field sent.
			template.gacha_menu_id = gacha_menu_id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	/////////////////////////////////////
	// ショップ
	/////////////////////////////////////

	//////////////////
	// ショップ情報
	//////////////////
	public void Connect_ShopInfo(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.ShopInfo;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ショップ購入
	//////////////////
	public void Connect_ShopPurchase(cMonoBehaviourEx obj, int _shohin_id, int _num)
	{
		eConnectType type = eConnectType.ShopPurchase;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// The shop purchase payload is cSendGachaPurchase, filled with shohin_id and num.
			cSendGachaPurchase template = new cSendGachaPurchase();
			template.shohin_id = _shohin_id;
			template.num = _num;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ダイヤ購入可能商品情報
	//////////////////
	public void Connect_ShopDiamondList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.ShopDiamondList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ダイヤ購入年齢確認
	//////////////////
	public void Connect_ShopAgeVerify(cMonoBehaviourEx obj, telvarenDefine.eAgeType age_type)
	{
		eConnectType type = eConnectType.ShopAgeVerify;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendShopAgeVerify template = new cSendShopAgeVerify();
			// The age-type enum is sent as its integer value.
			template.age_type = (int)age_type;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ダイヤ購入予約
	//////////////////
	public void Connect_ShopDiamondReserve(cMonoBehaviourEx obj, string product_id, string dmm_order_id = null)
	{
		eConnectType type = eConnectType.ShopDiamondReserve;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendShopDiamondReserve template = new cSendShopDiamondReserve();
			template.product_id = product_id;
			// A null dmm_order_id becomes an empty string, so the field is always written as a
			// string; the default parameter makes null the value when the caller omits it.
			template.dmm_order_id = (dmm_order_id == null) ? string.Empty : dmm_order_id;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ダイヤ購入
	//////////////////
	public void Connect_ShopDiamondPurchase(cMonoBehaviourEx obj, string order_id, string result, string signature)
	{
		eConnectType type = eConnectType.ShopDiamondPurchase;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendShopDiamondPurchase template = new cSendShopDiamondPurchase();
			// order_id, result and signature are copied into the payload unchanged.
			template.order_id = order_id;
			template.result = result;
			template.signature = signature;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// ユーザー引継パスワード発行
	//////////////////
	public void Connect_UserMoveIssue(cMonoBehaviourEx obj, string inherit_password)
	{
		eConnectType type = eConnectType.UserMoveIssue;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendUserMoveIssue template = new cSendUserMoveIssue();
			// The inherit password is placed directly in the request body.
			template.inherit_password = inherit_password;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}

	/////////////////////////////////////
	// マスター
	/////////////////////////////////////

	//////////////////
	// マスター機械情報取得
	//////////////////
	public void Connect_MasterMachineList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.MasterMachineList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			// All master data requests send the base template and differ only by connect type.
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// マスターアイテム情報取得
	//////////////////
	public void Connect_MasterItemList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.MasterItemList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// マスター必殺情報取得
	//////////////////
	public void Connect_MasterSkillList(cMonoBehaviourEx obj)
	{
		eConnectType type = eConnectType.MasterSkillList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// マスター必殺シュート情報取得
	//////////////////
	public void Connect_MasterFinisherList(cMonoBehaviourEx obj)
	{
		// This method sends the MasterHissatsuList connect type.
		eConnectType type = eConnectType.MasterHissatsuList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendTemplate template = new cSendTemplate();
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
	
	//////////////////
	// マスター定数取得
	//////////////////
	public void Connect_MasterConstList(cMonoBehaviourEx obj)
	{
		// With no name list supplied, the names are taken by reflection from the public properties
		// of cMasterConstInfo; for properties A and B the names are {"A","B"}, and with no
		// properties an empty array is still sent.
		var propeties = typeof(cMasterConstInfo).GetProperties();
		var names = new string[propeties.Length];
		// Only the property names are copied; their values are not read.
		for (int i = 0 ; i < propeties.Length; i++) { names[i] = propeties[i].Name; }
		// Delegates to the overload below, so both forms send the same request shape.
		Connect_MasterConstList(obj, names);
	}
	public void Connect_MasterConstList(cMonoBehaviourEx obj, string[] const_names)
	{
		eConnectType type = eConnectType.MasterConstList;
		StartCoroutine(Action_WaitDomainSetting(type, () => {
			cSendMasterConstList template = new cSendMasterConstList();
			// The names array is sent as given; a null or empty array is not checked here.
			template.const_names = const_names;
			RequestConnectJson(obj, type, GetConnectURL(type), JsonMapper.ToJson(template));
		}));
	}
}
