/*
 * Drives the big-league top screen: it shows the reward and demotion counters, fills the opponent
 * list, and when a row is picked it stores that opponent and animates a six-axis ability graph
 * drawn by six cDynamicTriangle pieces. SetVersusPlayerGraph computes the normalised axis values,
 * caches the current triangle vertices as start points, and then tweens m_GraphAnimValue from 0 to
 * 1 through the iTween callbacks; each step calls ReflectGraphVertex. OnToBattle either requests
 * the order list or offers BP recovery by item or by diamonds. The order-list reply reaches
 * Notify, which builds both teams from that reply and the stored opponent and asks the server to
 * start the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Library.Common;
using Library.DesignPattern;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Top")]
public sealed class cBigLeagueTop : cActor
{
	/// <summary>
	/// GetBpItem compares One to Four and Max with an item's GetValue, so their integer values (1
	/// to 5) matter; None matches any BP recovery item, and Error matches nothing.
	/// </summary>
	public enum eBPRecoverType
	{
		Error = -1,
		None = 0,
		One,
		Tow,
		Three,
		Four,
		Max,
	}
	/// <summary>
	/// Axis order of the graph. The integer values index m_GraphInfo, and each triangle joins one
	/// axis to the next, with Speed wrapping back to Change.
	/// </summary>
	private enum eGraphType
	{
		Change = 0,
		Stamina,
		Run,
		Technique,
		Hit,
		Speed
	}
	/// <summary>
	/// Per-axis graph state: the target value and the vertex positions cached as animation start
	/// points.
	/// </summary>
	private struct tagGraphInfo
	{
		/// <summary>
		/// Normalised to 0..1 by SetVersusPlayerGraph, then used to scale m_GraphLeft or
		/// m_GraphRight.
		/// </summary>
		public float Value;
		/// <summary>
		/// Position1 and Position2 hold the v1 and v2 positions of the triangle that starts at this
		/// axis. They are captured before each tween so the shape moves from what was on screen to
		/// the new values.
		/// </summary>
		public Vector3 Position1;
		public Vector3 Position2;
	}

	#region Inspector Information
	[SerializeField][Header("報酬関連")][Tooltip("あと ** 戦で報酬獲得 !!")]
	private cNumber	m_RewardRemain = null;
	[SerializeField][Tooltip("マネージャ表示先")]
	private RectTransform	m_RewardManagerTarget = null;
	[SerializeField][Tooltip("あと ** 敗で降格")]
	private cNumber m_RankDownRemain = null;

	/// <summary>
	/// Its selection callback is set in SetVersusList; without it, no opponent can ever be
	/// selected.
	/// </summary>
	[SerializeField][Tooltip("リスト制御")][Header("対戦者関連")]
	private cBigLeagueVersusListController	m_VersusListCtrl = null;

	/** 対戦者能力グラフ：左側のX、Y座標指定値 */
	[SerializeField]
	private Vector3 m_GraphLeft;

	/** 対戦者能力グラフ：右側のX、Y座標指定値 */
	[SerializeField]
	private Vector3 m_GraphRight;

	/** 対戦者能力グラフ：『変化』から『スタミナ』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphChangeToStamina;

	/** 対戦者能力グラフ：『スタミナ』から『走』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphStaminaToRun;

	/** 対戦者能力グラフ：『走』から『技巧』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphRunToTechnique;

	/** 対戦者能力グラフ：『技巧』から『打力』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphTechniqueToHit;

	/** 対戦者能力グラフ：『打力』から『俊足』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphHitToSpeed;

	/** 対戦者能力グラフ：『俊足』から『変化』までのグラフ */
	[SerializeField]
	private cDynamicTriangle m_GraphSpeedToChange;

	/// <summary>
	/// Sized to REWARD_ITEM_MAX; OnValidate passes it to telvarenUtility.FixedArray with the same
	/// count whenever inspector values change.
	/// </summary>
	[SerializeField][Header("アイテム関連")][Space(10.0f)]
	private cRewardInfo[] m_RewardItemInfo = new cRewardInfo[REWARD_ITEM_MAX];

	/// <summary>
	/// Duration of the graph tween in seconds. A value of exactly 0 makes SetVersusPlayerGraph draw
	/// the final shape at once.
	/// </summary>
	[SerializeField][Header("グラフ関連")][Range(0.0f, 5.0f)]
	private float m_GraphAnimTime = 0.25f;

	[SerializeField]
	private iTween.EaseType m_GraphAnimEaseType = iTween.EaseType.linear;

	/// <summary>
	/// OpenWebView and CloseWebView look up and attach the cWebViewController on this transform.
	/// </summary>
	[SerializeField][Header("WebView関連")]
	private RectTransform m_WebView = null;				// WebView 貼り付け先
	#endregion// Inspector Information

	/// <summary>
	/// Interpolation factor for ReflectGraphVertex: 0 draws the cached start vertices, and 1 draws
	/// the target shape.
	/// </summary>
	private float m_GraphAnimValue = 1.0f;

	/// <summary>
	/// One entry per eGraphType member, so the length follows the enum (six entries).
	/// </summary>
	private tagGraphInfo[] m_GraphInfo = new tagGraphInfo[Enum.GetNames (typeof(eGraphType)).Length];

    /// <summary>
    /// 選択した対戦相手。ここからデータを得て、対戦へ進む。nullなら対戦相手未確定。
    /// </summary>
    private cServerConnectManager.cBigLeagueOpponentInfo m_SelectedUser = null;

	/** 報酬画面のURL */
	private string m_RewardURL = string.Empty;
	/** 今回返ってきた報酬アイテム */
	private cServerConnectManager.cReceiveItemList m_ItemList = null;
	/** ランクダウン条件：あと**回の情報表示用 */
	int rankdown_lose_remain = 0;

	//================================================================================
	// 関数
	//================================================================================
	private const int REWARD_ITEM_MAX = 6;

	/// <summary>
	/// Moves every triangle's v1 and v2 toward the target shape by m_GraphAnimValue. It runs on
	/// each tween frame, at tween end, and when the animation is skipped.
	/// </summary>
	private void ReflectGraphVertex()
	{
		System.Action< cDynamicTriangle, tagGraphInfo, tagGraphInfo > fn_calc = (cmp, value1, value2)=>
		{
				// An unassigned or destroyed triangle is skipped, so the other pieces still
				// update.
				if( !cmp )
				{
					return;
				}
				
				float x, y, z;

                // v1 goes from the cached start toward m_GraphLeft scaled by the first axis value.
                // Example: m_GraphLeft (0,100,0) and value 0.5 give (0,50,0) at factor 1, and
                // (0,25,0) at factor 0.5 from a start of (0,0,0).
                x = UnityEngine.Vector3.Lerp( value1.Position1, m_GraphLeft * value1.Value, m_GraphAnimValue ).x;
                y = UnityEngine.Vector3.Lerp( value1.Position1, m_GraphLeft * value1.Value, m_GraphAnimValue ).y;
                z = UnityEngine.Vector3.Lerp( value1.Position1, m_GraphLeft * value1.Value, m_GraphAnimValue ).z;

                cmp.SetVertexPosition( cDynamicTriangle.eVertexType.v1, new Vector3( x, y, z ));
                
                // v2 goes from the second cached start toward m_GraphRight scaled by the next axis
                // value, so each triangle spans from one axis value to the following one.
                x = UnityEngine.Vector3.Lerp( value1.Position2, m_GraphRight * value2.Value, m_GraphAnimValue ).x;
                y = UnityEngine.Vector3.Lerp( value1.Position2, m_GraphRight * value2.Value, m_GraphAnimValue ).y;
                z = UnityEngine.Vector3.Lerp( value1.Position2, m_GraphRight * value2.Value, m_GraphAnimValue ).z;

                cmp.SetVertexPosition( cDynamicTriangle.eVertexType.v2, new Vector3( x, y, z ));
		};
		
		// The six calls walk the ring of axes; the last one closes it from Speed back to Change.
		fn_calc( m_GraphChangeToStamina, m_GraphInfo[ (int)eGraphType.Change ] , m_GraphInfo[ (int)eGraphType.Stamina ] );
		fn_calc( m_GraphStaminaToRun, m_GraphInfo[ (int)eGraphType.Stamina ] , m_GraphInfo[ (int)eGraphType.Run ] );
		fn_calc( m_GraphRunToTechnique, m_GraphInfo[ (int)eGraphType.Run ] , m_GraphInfo[ (int)eGraphType.Technique ] );
		fn_calc( m_GraphTechniqueToHit, m_GraphInfo[ (int)eGraphType.Technique ] , m_GraphInfo[ (int)eGraphType.Hit ] );
		fn_calc( m_GraphHitToSpeed, m_GraphInfo[ (int)eGraphType.Hit ] , m_GraphInfo[ (int)eGraphType.Speed ] );
		fn_calc( m_GraphSpeedToChange, m_GraphInfo[ (int)eGraphType.Speed ] , m_GraphInfo[ (int)eGraphType.Change ] );
	}

	//================================================================================
	// ボタン系イベント
	//================================================================================
	private void	OpenWebView()	// WebView を開く。
	{
		// A controller is created and shown only when the target has none; if one is already
		// attached, this call shows nothing.
		cWebViewController webView = m_WebView.GetComponent<cWebViewController>();

		if( webView == null) 
		{
			webView = m_WebView.gameObject.AddComponent<cWebViewController>();
			webView.Show(m_RewardURL, m_WebView);
		}
	}

	/// <summary>
	/// Does nothing when no controller is attached.
	/// </summary>
	public void CloseWebView()	// WebView を閉じる。
	{
		cWebViewController webView = m_WebView.GetComponent<cWebViewController>();
		
		if( webView != null ) 
		{
			webView.Close();
		}
	}
	/// <summary>
	/// Returns the first owned (count above 0) BP recovery item in the global item list that fits
	/// the requested type, or null when none fits.
	/// </summary>
	public cItemDataBase GetBpItem( eBPRecoverType _type )
	{
        switch( _type )
        {
            // Accepts any owned BP recovery item regardless of its value; OnToBattle uses this to
            // choose between the item popup and the diamond popup.
            case eBPRecoverType.None:
                {
                    return cGlobalData.itemData.itemDataList.Find(x => x.GetEffect() == cItemDataBase.EFFECT_RECOVERY_BP && x.GetCount() > 0);
                }
            case eBPRecoverType.Max:
            case eBPRecoverType.Three:
            case eBPRecoverType.Tow:
            case eBPRecoverType.Four:
            case eBPRecoverType.One:
                {
                    // Numbered types also require GetValue to equal the enum value; for example,
                    // Three needs an item whose value is 3, and Max needs one whose value is 5.
                    return cGlobalData.itemData.itemDataList.Find( x => x.GetEffect () == cItemDataBase.EFFECT_RECOVERY_BP && x.GetCount () > 0 && x.GetValue () == (int)_type );
                }
            // Error and any value outside the enum return null.
            default:
                {
                    return null;
                }
        }
	}
    //================================================================================
    // BigLeague側の情報セットアップ
    //================================================================================
    /// <summary>
    /// BigLeague情報をセットする。
    /// </summary>
    /// <param name="reward_remain"></param>
    /// <param name="reward_url"></param>
    /// <param name="rankdown_remain"></param>
    public void SetInformation(int reward_remain, string reward_url , int rankdown_remain)
	{
        // 本日全て報酬獲得していたら、条件のテキストを差し込まない。
        if (reward_remain > 0 ) { cNumber.Create(ref m_RewardRemain, reward_remain); }
        else                    { cNumber.SetLabelString(ref m_RewardRemain, "本日の全報酬獲得！"); }

        // 設定の受け渡し
        m_RewardURL = reward_url;
        // Stored so that SetInfomationActivate can later decide whether the demotion counter may
        // be shown.
        rankdown_lose_remain = rankdown_remain;

        // A count of 0 or less hides the demotion counter instead of showing 0.
        if (rankdown_lose_remain > 0 ) 
        {
            cExtensions.SafeSetActivate( m_RankDownRemain, true, false);    // （ランク降格条件の）文字部分
            cNumber.Create(ref m_RankDownRemain, rankdown_lose_remain);     // 具体的な降格条件数値部分
        }
        else 
        {
            cExtensions.SafeSetActivate( m_RankDownRemain, false, false);   // 残り数が０なら、さっさと非アクティブにする。毎回の残り報酬取得数文字あったらダメなので。
        }
	}

    // リストからの退避(UI)
    public void SetInfomationActivate( bool active )
    {
        // The reward counter follows active directly. The demotion counter can only reappear when
        // the last SetInformation gave a positive remaining count.
        cExtensions.SafeSetActivate(m_RewardRemain, active, false);
        if (rankdown_lose_remain > 0) { cExtensions.SafeSetActivate(m_RankDownRemain, active, false); }
        else {                          cExtensions.SafeSetActivate(m_RankDownRemain, false, false); }
    }

	//================================================================================
	// 対戦者リスト系
	//================================================================================
	public void SetVersusList(cServerConnectManager.cBigLeagueOpponentInfo[] users )
	{
		// Without a list controller, neither the users nor the selection callback are set, so
		// selections never reach SetVersusPlayerGraph.
		if( m_VersusListCtrl )
		{
			m_VersusListCtrl.SetUserData( users );
			// Each selection is routed to SetVersusPlayerGraph, which sets the m_SelectedUser read
			// by OnToBattle and Notify.
			m_VersusListCtrl.SetSelectEvent(new UnityAction<cServerConnectManager.cBigLeagueOpponentInfo>(SetVersusPlayerGraph));
		}
	}

	//================================================================================
	// 対戦者グラフ系
	//================================================================================
	public void SetVersusPlayerGraph( cServerConnectManager.cBigLeagueOpponentInfo user)
	{
        // Stored before any check, so passing null also clears the opponent and makes OnToBattle
        // ask for a selection.
        m_SelectedUser = user;

		// When user is set but teammember is null, the previous axis values are kept, and only the
		// caching and animation below run.
		if( user == null )
		{
			// 何も選択されてないので、グラフを０にする。
			m_GraphInfo[ (int)eGraphType.Change ].Value = 0.0f;
			m_GraphInfo[ (int)eGraphType.Stamina ].Value = 0.0f;
			m_GraphInfo[ (int)eGraphType.Run ].Value = 0.0f;
			m_GraphInfo[ (int)eGraphType.Technique ].Value = 0.0f;
			m_GraphInfo[ (int)eGraphType.Hit ].Value = 0.0f;
			m_GraphInfo[ (int)eGraphType.Speed ].Value = 0.0f;
		}
		else if( user.teammember != null ) 
		{
			//	各パラメーターの算出。
			//	レアリティごとの上限値を出しかつ、基本パラ値と最大値の比の値を持つ関数を生成。
			//	０以下の時は1で初期化。当てはめ能力値に応じた値で正規化。
			System.Func< int[], int, string, int, float > calcStatusValue = 
				(fn_status, fn_level, fn_rarity, fn_unit_level ) =>	
				{
                    if (fn_status == null) { return 0.0f; }	    // NULLだったら、0を返す。
					// Index 0 is the base value and index 1 the maximum. The base is the result
					// whenever level scaling does not apply.
					float fn_value = (float)fn_status[0];	// 指定のステータス能力値（技巧とか打力とか速さとか。）

					// The rarity lookup only supplies maxlv; a missing entry is handled on the
					// next line.
					cServerConnectManager.cMasterRarityInfo.cRarityData rarity_data =
                                        cSystem.DatabaseMgr.GetRarity( fn_rarity, 0 );	// レアリティ情報の取得。
					
					int maxLvl = rarity_data == null ? 1 : rarity_data.maxlv;  // レベル情報が取得できなかったら、1を当て嵌める。
					
					// Levels of 0 or below count as level 1, which makes the scaling below yield
					// exactly the base value.
					if( fn_level < 1 ) { fn_level = 1; }	// 指定レベル値(fn_level)が１未満だったら、１レベルとして扱う.
					if( maxLvl < fn_level ) { maxLvl = fn_level; }	// レベル最大値 (maxLvl) が 指定レベル値(fn_level)以下だったら、MAXを指定レベルにする.
                    // Example: base 100, max 300, level 5 and rarity max level 9 give (200 * 4 /
                    // 8) + 100 = 200. A level at or above the max level yields 300, and with no
                    // rarity data any level above 1 also yields the max.
                    if (1 < maxLvl)
                    {	// 最大レベルが２以上だったら、演算して上書き。
                        fn_value = UnityEngine.Mathf.Round(	// （四捨五入した値で）はねかえすよ！
                    ((	// （対象のステータスの) 基本MAX値　- 初期値　)　* (　指定されたレベル値 - 1　)　/　最大レベル　- 1　) + 初期値　の結果を返す
                                (float)(fn_status[1] - fn_status[0])
                                * (float)(fn_level - 1) / (float)(maxLvl - 1))
                            + (float)fn_status[0]));
                    }
                    if (0 < fn_unit_level)
                    {	// ユニットレベルが１以上(０以下はボーナスも何もなし)なら、演算して上書き。

                        // Unit levels up to 10 add value * level / 100. Above 10, they add a tenth
                        // of the value plus value * (level - 10) / 1000. Example: 200 at unit
                        // level 5 adds 10; at unit level 12 it adds 20 + 0.4 = 20.4, rounded to
                        // 20, giving 220.
                        float bufValue//ユニットレベルの補正値
                                                = fn_unit_level > 10 ?
                                                        (fn_value * (float)(fn_unit_level - 10) / 1000f) + fn_value / 10f
                                                        : fn_value * (float)fn_unit_level / 100f;
                        fn_value = fn_value + UnityEngine.Mathf.Round(      // ユニットレベル未加算の値に補正値足して、さらにはねっかえす。
                                bufValue);
                    }
                    return fn_value;
				};
			
			//	各パラメーター種類、（レアリティも補正したところの）値の合計を出す。
			float tukibudValue = 0.0f;		// 打力のステータス能力全部の合計値
			float gikouValue = 0.0f;		// 技巧のステータス能力全部の合計値
			float kakuValue = 0.0f;			// 変化のステータス能力全部の合計値
			float baselandValue = 0.0f;		// 走力のステータス能力全部の合計値
			float pokohoValue = 0.0f;		// 俊足のステータス能力全部の合計値
			float sutamiValue = 0.0f;		// スタミナのステータス能力全部の合計値
            

		    // Members with mainposition 1 feed the Change, Stamina and Speed axes; every other
		    // position feeds Run, Technique and Hit.
		    cServerConnectManager.cTeammemberInfo[] denryokuList = user.teammember.Where( x => x.mainposition == 1 ).ToArray(); // 打者タイプのメンバー全員
		    cServerConnectManager.cTeammemberInfo[] playerList = user.teammember.Where( x => x.mainposition != 1 ).ToArray(); // 投手タイプのメンバー全員
				
		    foreach( var player in playerList ) 
			    {
				    // Run, Technique and Hit totals come from each member's run, tec and pow stat
				    // pairs and levels, all sharing that member's rarity and unit level.
				    baselandValue += calcStatusValue.Invoke(
                                                        new int[] { player.baserun, player.maxrun },
                                                        player.lvrun,
                                                        player.rare,
                                                        player.lvunit );
				    gikouValue += calcStatusValue.Invoke(
                                                        new int[] { player.basetec, player.maxtec },
                                                        player.lvtec,
                                                        player.rare,
                                                        player.lvunit );
				    kakuValue += 	calcStatusValue.Invoke(new int[]{ player.basepow, player.maxpow }, player.lvpow, player.rare, player.lvunit);
			    }
				
			    foreach( var tsukimono in denryokuList ) 
			    {
				    // Change, Stamina and Speed totals come from the brk, sta and fst stat pairs
				    // of the mainposition 1 group.
				    tukibudValue +=	calcStatusValue.Invoke(new int[]{tsukimono.basebrk, tsukimono.maxbrk}, 		tsukimono.lvbrk, tsukimono.rare, tsukimono.lvunit);
				    sutamiValue +=	calcStatusValue.Invoke(new int[]{tsukimono.basesta, tsukimono.maxsta}, 		tsukimono.lvsta, tsukimono.rare, tsukimono.lvunit);
				    pokohoValue +=	calcStatusValue.Invoke(new int[]{tsukimono.basefst, tsukimono.maxfst}, 		tsukimono.lvfst, tsukimono.rare, tsukimono.lvunit);
			    }
			
			// Each axis divides by the size of the group that produced it, not by the whole team.
			// Example: two members contributing 3000 in total give 3000 / 2 / 10000 = 0.15, and
			// averages of 10000 or more clamp to 1.
			if( user.teammember.Length > 0 ) 
			{
                // 各パラメータの合計値を人数で平均し、1/10000 にして 0～1 にクランプする。
				m_GraphInfo[ (int)eGraphType.Change ].Value = UnityEngine.Mathf.Clamp01( 
					tukibudValue / denryokuList.Length / 10000 );
				m_GraphInfo[ (int)eGraphType.Stamina ].Value = UnityEngine.Mathf.Clamp01( 
					sutamiValue / denryokuList.Length / 10000 );
				m_GraphInfo[ (int)eGraphType.Run ].Value = UnityEngine.Mathf.Clamp01( 
					baselandValue / playerList.Length / 10000 );
				m_GraphInfo[ (int)eGraphType.Technique ].Value = UnityEngine.Mathf.Clamp01( 
					gikouValue / playerList.Length / 10000 );
				m_GraphInfo[ (int)eGraphType.Hit ].Value = UnityEngine.Mathf.Clamp01( 
					kakuValue / playerList.Length / 10000 );
				m_GraphInfo[ (int)eGraphType.Speed ].Value = UnityEngine.Mathf.Clamp01( 
					pokohoValue / denryokuList.Length / 10000 );
			}
			else
			{
                // 各パラメータを 0にしてる
				m_GraphInfo[ (int)eGraphType.Change ].Value = 0.0f;
				m_GraphInfo[ (int)eGraphType.Stamina ].Value = 0.0f;
				m_GraphInfo[ (int)eGraphType.Run ].Value = 0.0f;
				m_GraphInfo[ (int)eGraphType.Technique ].Value = 0.0f;
				m_GraphInfo[ (int)eGraphType.Hit ].Value = 0.0f;
				m_GraphInfo[ (int)eGraphType.Speed ].Value = 0.0f;
			}
		}
		//グラフの始点、終点座標をキャッシュさせる
        Action<cDynamicTriangle, int, int> fn_cash = (cmp, v1, v2ForValue2)=>
		{
			// Caches the triangle's current v1 and v2 in the entry of its first axis, where
			// ReflectGraphVertex reads its start points. This must run before the tween so the
			// first frame begins from the shape on screen.
			m_GraphInfo[ v1 ].Position1 = cmp.GetVertexPosition( cDynamicTriangle.eVertexType.v1 );
			m_GraphInfo[ v1 ].Position2 = cmp.GetVertexPosition( cDynamicTriangle.eVertexType.v2 );
		};
        fn_cash.Invoke(m_GraphChangeToStamina, (int)eGraphType.Change, (int)eGraphType.Stamina);
		fn_cash.Invoke(m_GraphStaminaToRun, (int)eGraphType.Stamina, (int)eGraphType.Run);
		fn_cash.Invoke(m_GraphRunToTechnique, (int)eGraphType.Run, (int)eGraphType.Technique);
		fn_cash.Invoke(m_GraphTechniqueToHit, (int)eGraphType.Technique, (int)eGraphType.Hit);
		fn_cash.Invoke(m_GraphHitToSpeed, (int)eGraphType.Hit, (int)eGraphType.Speed);
		fn_cash.Invoke(m_GraphSpeedToChange, (int)eGraphType.Speed, (int)eGraphType.Change);
		
		// Only exactly 0 skips the tween; any positive duration animates.
		if( m_GraphAnimTime == 0.0f )
		{
        	m_GraphAnimValue = 1.0f;
			
			// アニメーションをスキップしたよという表示制御。
			// アニメ無い場合は、この関数を呼んであげないと、ずっと鉛筆の作りかけで投げだされた作図みたいな表示のままだから、こここで呼びだす。
			ReflectGraphVertex();
		}
		else if( m_pInfo.GameObject != null ) 
		{
			// Stopping earlier tweens on the object keeps a previous selection's update calls from
			// overwriting m_GraphAnimValue during the new animation.
			iTween.Stop( m_pInfo.GameObject );
			// iTween invokes the update and complete handlers by their string names on that
			// GameObject, so those methods must keep these names. The update handler receives the
			// eased value between 0 and 1.
			iTween.ValueTo( 
				m_pInfo.GameObject, 
				iTween.Hash( 
					"from", 0.0f, 
					"to", 1.0f, 
					"time", m_GraphAnimTime,
					"easetype",  m_GraphAnimEaseType, 
					"onupdate", "OnUpdate_iTweenGraphAnimation",
					"oncomplete", "OnComplete_iTweenGraphAnimation"
				)
			);
		}
		else
		{
			// Without a GameObject to tween on, the final shape is drawn at once.
			OnComplete_iTweenGraphAnimation();
		}
	}

	//================================================================================
	// 報酬画面表示系
	//================================================================================
	public void	SetManagerData( telvarenDefine.cAssetBundleInfo asset_bundle_info )
	{
		// Without a target there is nothing to bind, so the call returns.
		if( !m_RewardManagerTarget ) { return; }
		
		cModelAutoBind auto_bind = m_RewardManagerTarget.GetComponent<cModelAutoBind>();
		
		if( auto_bind )
		{
			// DestroyImmediate removes the old binder at once, whereas Destroy would leave it
			// attached until the end of the frame; this way the binder configured below is the
			// only one.
			GameObject.DestroyImmediate( auto_bind );
		}
		
		// The new binder gets the bundle name, asset name and reset flag directly after being
		// added.
		auto_bind = m_RewardManagerTarget.gameObject.AddComponent<cModelAutoBind>();
		
		auto_bind.AssetBundleName = asset_bundle_info.AssetBundle;
		auto_bind.AssetName = asset_bundle_info.Asset;
		auto_bind.IsResetTransform = true;
	}

	//================================================================================
	// 各種ボタンイベント
	//================================================================================
	public void SetItemList( cServerConnectManager.cReceiveItemList _data )
	{
		// Keeps the reply and, after InitMaster, writes each received item's count into the global
		// item data. _data, its results and its items must all be non-null here.
		m_ItemList = _data;
		cGlobalData.itemData.InitMaster();
		for( int i = 0; i < m_ItemList.results.items.Length; i++ )
		{
			int id = m_ItemList.results.items[i].id;
			int num = m_ItemList.results.items[i].num;
			int item_id = m_ItemList.results.items[i].item_id;
			// Passes the item id and count, then the entry id.
			cGlobalData.itemData.SetItemCount( item_id,  num , id );
		}
	}
	//================================================================================
	// 通知系
	//================================================================================
	public override bool Notify( cMonoBehaviourEx subject )
	{
		// Only replies from cServerConnectManager that carry subject data are read; every subject
		// still reaches base.Notify at the end.
		if( subject && subject.SubjectData != null && subject is cServerConnectManager )
		{
			for( int i = 0; i <subject.SubjectData.Count(); i++ )
			{
				cSubjectData.cData data = subject.SubjectData[i];
				
				switch( data.Command )
				{
				case telvarenDefine.eSendType.ConnectFinished: 	{
						
						// Argument[0] holds the connection type, unboxed as int before the enum
						// cast; Argument[1] holds the reply for that type.
						cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)(int)data.Argument[0];
						
				//===================================== 試合開始
				if( type == cServerConnectManager.eConnectType.OrderList )
				{
					// Only an order-list reply with results starts a match. Other commands and
					// connection types only go through the error check after the loop.
					var orderList = data.Argument[1] as cServerConnectManager.cReceiveOrderList;
					if (orderList != null && orderList.results != null)
					{
						cGlobalData.nowplayGameType = 1;

						// The two-slot team array is created on first use and reused afterwards;
						// slot 0 is the player and slot 1 the opponent.
						if (cGlobalData.proTeamData == null)
						{
							cGlobalData.proTeamData = new cTeamData[2];
						}

						// プレイヤーチーム
						cGlobalData.proTeamData[0] = new cTeamData();
						// The player team comes from the order-list reply and takes the stored
						// player team name.
						cGlobalData.proTeamData[0].SetTeamDataJson( new cTeamDataJson( orderList.results ));

                        cGlobalData.proTeamData[0].teamname = cGlobalData.playerteamname;
						// 対戦相手
						cGlobalData.proTeamData[1] = new cTeamData();
                        // The opponent team, name, uniform and prefecture all come from
                        // m_SelectedUser, so the list selection must still be set when this reply
                        // arrives.
                        cGlobalData.proTeamData[1].SetTeamDataJson( new cTeamDataJson( m_SelectedUser ));
						cGlobalData.proTeamData[1].teamname = m_SelectedUser.school_name;
						cGlobalData.opponentUniform =  new cUniformEdit.EditStatus(m_SelectedUser.editstatus);
                        cGlobalData.proTeamData[1].areaId = cGlobalData.opponentprefectures = m_SelectedUser.prefecture;

						// 生成した仮データを本データにして、各センター位置の補正をする
						for( int j = 0; j < cGlobalData.proTeamData[1].order.Length; j++ )
						{
							// Order entries whose check ID is not found keep their current number.
							var checkId = cGlobalData.proTeamData[1].GetCheckID( cGlobalData.proTeamData[1].order[j].charactorid );
							if (checkId != null)
							{
								// 打者はバッティングオーダーの位置と、守備位置が違うが…守備位置が取れていない場合、投手は守備位置に判定が入る
								if (cGlobalData.proTeamData[1].order[j].battingorder <= 8)
								{
									// Batting orders up to 8 take the member's main position;
									// later entries get batting order plus one, so 9 becomes 10.
									checkId.SetNumber (cGlobalData.proTeamData[1].order[j].mainposition);
								}
								else
								{
									checkId.SetNumber (cGlobalData.proTeamData[1].order[j].battingorder + 1);
								}
							}
						}
						// SetRealPosition runs after every number is set, so it works on the
						// adjusted values.
						cGlobalData.proTeamData[1].SetRealPosition ();
						
						cGlobalData.gameTeamData[0] = new cTeamData( cGlobalData.proTeamData[0] );
						cGlobalData.gameTeamData[1] = new cTeamData( cGlobalData.proTeamData[1] );

                        // 画面にいる前提！
                        if ((cSystem.SceneCtrl != null)	// シーンコントロールがあるか確かめて、
                            && (cSystem.SceneCtrl.Scene) // シーンの最上位親 (Scene) が存在するかチェックして、
                            && (m_SelectedUser != null) ) // 対戦相手が指定されてるかどうかみて、大丈夫なら
                        {
                            // Passes the scene and the stored opponent to the game-start request.
                            cSystem.ServerMgr.Connect_BigLeagueGameStart(cSystem.SceneCtrl.Scene, m_SelectedUser);  // 試合開始通達する。

                        }

						// The saved game string is cleared whether or not the start request was
						// sent.
						cGlobalData.GameSaveData = string.Empty;
						
					}
				}

						}
						break;
				default: break;
				}
			}
			
			// Runs for every cServerConnectManager notification, after its commands are handled.
			telvarenUtility.CheckNotifyServerConnectError( subject );
		}
		
		return base.Notify( subject );
	}
	
	//================================================================================
	// ２次関数系
	//================================================================================
	private void OnValidate()
	{
		// Unity calls OnValidate in the editor when the script loads or an inspector value
		// changes, so the reward array is re-fitted to REWARD_ITEM_MAX each time.
		telvarenUtility.FixedArray( ref m_RewardItemInfo, REWARD_ITEM_MAX );
	}

	/// <summary>
	/// One reward slot in the inspector: a name text, an image for resource icons, and a face plate
	/// for player or manager faces.
	/// </summary>
	[Serializable]
	private sealed class cRewardInfo
	{
		[SerializeField]
		private cText m_Name = null;
		
		[SerializeField]
		private Image m_Image = null;
		
		[SerializeField]
		private cFacePlate m_Face = null;
		
		/// <summary>
		/// Shows only the first reward of the array; a null or empty array leaves the slot as it
		/// was.
		/// </summary>
		public void Init( cServerConnectManager.cBigLeagueRewardInfo[] infos )
		{
			if( infos == null || infos.Length <= 0 )
			{
				return;
			}
			
			var info = infos[0];
			
			if( m_Name )
			{
				string convname = infos[0].name;
				
				// Example: fp with num 1500 shows "1,500 fp", and ダイヤ with num 1500 shows "ダイヤ
				// 1,500 個"; GZ and any other name are shown unchanged.
				switch (convname) {
				case "fp":
					{
						convname = info.num.ToString("#,0 ") + convname;
					}
					break;
				case "GZ":
					break;
				case "ダイヤ":
					{
						convname += info.num.ToString(" #,0 ")+"個";
					}
					break;
				}
				
				m_Name.SetMessage( convname );

			}
			
			// An icon resource wins over a player appearance, which wins over a manager
			// appearance. With none of them, the visibility of the image and face is not changed.
			if( info.icon_resource != null )
			{
				cExtensions.SafeSetActivate( m_Image, true, false );
				cExtensions.SafeSetActivate( m_Face, false, false );
				
				if( m_Image )
				{
					cGraphicAutoBind.Create( m_Image, info.icon_resource.asset_bundle_name, info.icon_resource.asset_name, info.icon_resource.sprite_name  );
				}
			}
			else if( info.ballplayer_appearance != null )
			{
				cExtensions.SafeSetActivate( m_Image, false, false );
				cExtensions.SafeSetActivate( m_Face, true, false );
				
				if( m_Face )
				{
					// Shows the player face with the manager icon hidden and SetGenkaiToppaActive
					// and RarityTextActive switched off.
					m_Face.SetActiveSenshuIconObj( true );
					m_Face.SetActiveManagerIconObj( false );
					
					m_Face.ChangeSenshuFaceImg( info.ballplayer_appearance );
					
					m_Face.SetGenkaiToppaActive( false );
					m_Face.RarityTextActive( false );
				}
			}
			else if( info.manager_appearance != null )
			{
				cExtensions.SafeSetActivate( m_Image, false, false );
				cExtensions.SafeSetActivate( m_Face, true, false );
				
				if( m_Face )
				{
					m_Face.SetActiveSenshuIconObj( false );
					m_Face.SetActiveManagerIconObj( true );
					
					// Both names are built from kind followed by fuku padded to three digits (fuku
					// 7 becomes 007); the bundle name adds the manager/icon/ prefix.
					m_Face.ChangeManagerFaceImg( new telvarenDefine.cAssetBundleInfo( "manager/icon/ks_icon_"+info.manager_appearance.kind+ info.manager_appearance.fuku.ToString( "000" ), "ks_icon_"+info.manager_appearance.kind+ info.manager_appearance.fuku.ToString( "000" )));
				}
			}
		}
	}

	//================================================================================
	// iTween用関数
	//================================================================================
	private void OnUpdate_iTweenGraphAnimation( float value )
	{
		// Each tween frame stores the eased factor and redraws the triangles.
		m_GraphAnimValue = value;
		ReflectGraphVertex();
	}
	
	private void OnComplete_iTweenGraphAnimation()
	{
		// Draws the exact final shape at factor 1, then leaves the factor at 0 afterwards.
		m_GraphAnimValue = 1.0f;
		ReflectGraphVertex();
		m_GraphAnimValue = 0.0f;
	}
	//================================================================================
	// FSM用関数
	//================================================================================
	private void OnInit()
	{
		// Logs the screen to analytics, then chooses the FSM transition: TRANSITION in big-league
		// tutorial mode, SWITCH_1 otherwise.
		cGoogleAnalytics.SetEvent (cGoogleAnalytics.eCategoryType.BigLeague, cGoogleAnalytics.eActionType.Main, string.Empty, 0);
		if (cGlobalData.tutorialModeBigLeagueFlg) {
			TransitionFSM ("TRANSITION");
		} else {
			TransitionFSM ("SWITCH_1");
		}
	}
	
	private void OnRetryVersusPlayer()
	{
		// Requests a new opponent list only when a scene controller and a scene exist, passing the
		// scene to the request.
		if( cSystem.SceneCtrl != null && cSystem.SceneCtrl.Scene  )
		{
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();    // TCP通信にタッチ置いといて
            cSystem.ServerMgr.Connect_BigLeagueOpponentList(cSystem.SceneCtrl.Scene);   // サーバーにリストくれ送信

        }
    }
	
	/// <summary>
	/// Needs a selected opponent. With one, it sends the order-list request when BP is above 0;
	/// otherwise it offers BP recovery through a popup.
	/// </summary>
	private void OnToBattle()
	{
        if( null != m_SelectedUser )    // 対戦者が指定されてるs
        {
            if( cSystem.SceneCtrl != null ) // シーンコントロールが有効な時。(ダンジョン遷移経由だと、無い時があった。)
            {
                // BP and the item chosen for recovery both live on the cSceneBigLeague scene.
                cSceneBigLeague scene = cSystem.SceneCtrl.GetScene<cSceneBigLeague>();  // ビックリーグのシーンスクリプトをゲット

                if (scene)  // ビックリーグのシーンスクリプトが見つかった時。
                {
                    if (scene.NowBp > 0)         // 保有BPがゼロより上だったら(=現在所持BPを表す値、NowBpがゼロより上）
                    {
	    				cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();   // TCP通信にタッチ置いといて
                        // The order-list reply is the one Notify turns into the two teams before
                        // starting the game.
                        cSystem.ServerMgr.Connect_OrderList(this,2);            // オーダーリスト(対戦前確認)通信送信
                    }
                    else                        // BP回復の確認処理。
                    {
                        cPopup popup = telvarenUtility.CreateDefaultPopup();
                        if (popup)
                        {
	                        // Owning any BP recovery item leads to the item popup; otherwise the
	                        // diamond recovery popup is shown.
	                        if( GetBpItem( eBPRecoverType.None ) != null )
	                        {
								// Tries One to Max (values 1 to 5) and uses the first owned item
								// found. The item is stored on the scene so the Yes handler can
								// read it when clicked.
								for( int i = 0; i < (int)eBPRecoverType.Max; i++ )
								{
									cItemDataBase item = GetBpItem( (eBPRecoverType)(i + 1) );
									
									if( item != null )
									{
										scene.UseItemData = item;
										
		                                popup.SetEnable( cPopup.eAccessType.Left, true );
		                                popup.SetMessage( cPopup.eAccessType.Caption, "試合失敗" );
		                                popup.SetMessage( cPopup.eAccessType.Body, "BPを使い切りました。\n" + item.GetName() + "を <color=#e60000>1</color> 個使用すると\nBPを <color=#e60000>" + item.GetValue() + "</color> 個回復できます。\n使用しますか？" );
		                                popup.SetMessage( cPopup.eAccessType.Left, "いいえ");
		                                popup.SetMessage( cPopup.eAccessType.Right, "はい");
		      
                                        // Yes reads UseItemData back from the scene at click time
                                        // and requests using one of that item.
                                        popup.SetEventClickedClose( cPopup.eButtonType.Right, ()=>{
	                                        if( cSystem.SceneCtrl && cSystem.SceneCtrl.Scene )
	                                        {
		                                        cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		                                        cSystem.ServerMgr.Connect_ItemUse(cSystem.SceneCtrl.Scene, cSystem.SceneCtrl.GetScene<cSceneBigLeague>().UseItemData.GetUseId(), 1, -1);
	                                        }
                                        });
                                      
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                popup.SetEnable( cPopup.eAccessType.Left, true );
                                popup.SetMessage( cPopup.eAccessType.Caption, "試合失敗" );
                                // The body shows the diamond cost from the constant table and the
                                // current diamond count; Yes requests a BP recovery.
                                popup.SetMessage( cPopup.eAccessType.Body, "BPを使い切りました。\nダイヤを <color=#e60000>" + cSystem.DatabaseMgr.GetConstValue().diamond_cost_for_recovery_bp + "</color> 個使用すると上限まで回復できます。\n購入しますか？\n\n所持ダイヤ： <color=#e60000>"+cSystem.PrefMgr.UserData.Daiya+"</color> 個" );
                                popup.SetMessage( cPopup.eAccessType.Left, "いいえ");
                                popup.SetMessage( cPopup.eAccessType.Right, "はい");
                                popup.SetEventClickedClose( cPopup.eButtonType.Right, ()=>{
	                                if( cSystem.SceneCtrl && cSystem.SceneCtrl.Scene )
	                                {
		                                cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		                                cSystem.ServerMgr.Connect_ParamRecovery( cSystem.SceneCtrl.Scene, cServerConnectManager.eCureTargetCode.BP );
	                                }
                                } );
                            }
                            // The popup is opened after either branch has configured it.
                            popup.Open();
                        }
                    }
                }
                else
                {
                    Debug.LogError("[ERROR] cBigLeagueTop.OnToBattle => cSceneBigLeagueが見つかりませんでした。");
                }
            }
            else
            {
                // Reached when there is no scene controller at all; it logs the same message as a
                // missing scene.
                Debug.LogError("[ERROR] cBigLeagueTop.OnToBattle => cSceneBigLeagueが見つかりませんでした。");
            }   
        }
        else
        {
            // Without a selection, only a confirmation popup asking the player to pick an opponent
            // is shown.
            cPopup popup = telvarenUtility.CreateDefaultPopup();
            if (popup)
            {
                popup.SetMessage( cPopup.eAccessType.Caption, "確認" );
                popup.SetMessage( cPopup.eAccessType.Body, "対戦校を選んでください。" );
                popup.SetMessage( cPopup.eAccessType.Right, "OK");
                popup.Open();
            }
        }
	}
}
