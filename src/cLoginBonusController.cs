/*
 * Runs the login-bonus screen for the first group in cGlobalData.loginBonus. Init must be called
 * first: it sets each day's icon, stamp and shadow from that day's status, remembers the day
 * marked BONUS_OK in itemNum, builds the message from today_bonus and next_bonus, and picks the
 * title sprite. OnStartStampAnime then switches subMode so that Update fades and shrinks that
 * day's stamp frame by frame before entering the wait state. In the wait state a touch release or
 * a 90-frame timeout calls OnPush, which drops the shown group, saves user data and asks the lobby
 * scene to move on.
 */
using UnityEngine;
using UnityEngine.UI;
//
//	ログインボーナスUIコントローラクラス
//
public class cLoginBonusController :  cMonoBehaviourEx
{
	#region variables
	/// <summary>
	/// Update acts only in SUBMODE_STAMP and SUBMODE_WAIT; in MAIN (set by Init) and END (set by
	/// OnPush) the screen does nothing each frame.
	/// </summary>
	private readonly int SUBMODE_MAIN = 0;				//通常時
	private readonly int SUBMODE_STAMP = 1;				//スタンプアニメ
	private readonly int SUBMODE_WAIT = 2;				//タップ待機
	private readonly int SUBMODE_END = 3;				//シーン終了時

	/// <summary>
	/// If left empty in the inspector, pSceneLobby fills it by looking up the object named
	/// "SceneLobby".
	/// </summary>
	[SerializeField]private cSceneLobby m_SceneLobby;	//セレクトシーンのインスタンス
	[SerializeField]private Image[] bonusTitleImg;
	[SerializeField]private Sprite[] bonusTitleSpr;
	[SerializeField]private Text messageText;
	/// <summary>
	/// One entry per bonus day, indexed like the bonuses array; days past its length are skipped by
	/// the bounds checks in Init, Update and SetItemIconImg.
	/// </summary>
	[SerializeField]private cIconParam[] iconParam = new cIconParam[7];

	private int subMode;		//サブモード
	/// <summary>
	/// Frame counter for the current subMode; Init sets it to 0, and it is reset to 0 on entering
	/// WAIT and END.
	/// </summary>
	private int	animeCnt;	//アニメーションカウンタ

	/// <summary>
	/// Set in Init to the index of the BONUS_OK day; if several days are BONUS_OK the last one
	/// wins, and if none is, it keeps its earlier value.
	/// </summary>
	private int itemNum;

	/// <summary>
	/// Stamp timing in frames: the stamp starts appearing after frame 30 and the stamp state ends
	/// once the counter passes 45.
	/// </summary>
	private readonly int ANIME_CNT_STAMP_START = 30;
	private readonly int ANIME_CNT_END = 45;
	private readonly float ANIME_ALPHA_SPEED = 0.1f;
	private readonly int ANIME_SCALE_SPEED = 10;
	#endregion

	#region prop
	//セレクトシーンのインスタンス取得
	private cSceneLobby pSceneLobby
	{
		get
		{
			// Find runs only while the field is null; once the component is found it is cached and
			// reused.
			if (m_SceneLobby == null)
			{
				GameObject obj = GameObject.Find( "SceneLobby" );
				if( obj != null )
				{
					m_SceneLobby = obj.GetComponent<cSceneLobby>();
				}
			}
			return m_SceneLobby;
		}
	}

	#endregion

	#region unitymessage
	//毎フレーム処理
	protected override void Update()
	{
		//基本処理
		base.Update();

		//スタンプアニメ
		if( subMode == this.SUBMODE_STAMP )
		{
			animeCnt++;

			if( animeCnt > this.ANIME_CNT_STAMP_START && iconParam != null && itemNum < iconParam.Length )
			{
				//アルファ
				float alpha = (animeCnt - this.ANIME_CNT_STAMP_START) * ANIME_ALPHA_SPEED;
				if( alpha >= 1.0f ) alpha = 1.0f;

				iconParam[itemNum].stampImg.color = new Color( 1.0f, 1.0f, 1.0f, alpha );

				//スケール
				int scale = (animeCnt - this.ANIME_CNT_STAMP_START) * ANIME_SCALE_SPEED;
				if( scale >= 100 ) scale = 100;

				// Size shrinks from the 200×200 that Init gave the BONUS_OK stamp down to 100×100.
				iconParam[itemNum].stampImg.rectTransform.sizeDelta = new Vector2( 200 - scale, 200 - scale );
			}

			//終了処理
			if( animeCnt > this.ANIME_CNT_END )
			{
				subMode = this.SUBMODE_WAIT;
				animeCnt = 0;
			}
		}

		//タップ待機
		if( subMode == this.SUBMODE_WAIT )
		{
			animeCnt++;

			// The screen continues on its own after 90 frames of waiting, even with no touch.
			if( cSystem.TouchMgr.getTouchRelease() == true || animeCnt >= 90 )
			{
				OnPush();
			}
		}
	}
	#endregion

	#region publicmethod
	//初期化
	public void Init()
	{
		cGoogleAnalytics.SetEvent( "LoginBonus", "Init", string.Empty, 0 );

		subMode = this.SUBMODE_MAIN;
		animeCnt = 0;

		// Reads only loginBonus[0]; with an empty list this index throws.
		for( int i = 0; i < cGlobalData.loginBonus[0].bonuses.Length; i++ )
		{
			// SetItemIconImg does its own bounds check against iconParam.
			SetItemIconImg(i,cGlobalData.loginBonus[0].bonuses[i]);

			//受取済み
			if( cGlobalData.loginBonus[0].bonuses[i].status == (int)cServerConnectManager.eBonusStatus.BONUS_RECEIVED )
			{
				if( i < iconParam.Length && iconParam[i].stampImg != null )
				{
					iconParam[i].stampImg.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
				}
				if( i < iconParam.Length && iconParam[i].shadowObj != null )
				{
					iconParam[i].shadowObj.SetActive(true);
				}
			}

			//未受取
			if( cGlobalData.loginBonus[0].bonuses[i].status == (int)cServerConnectManager.eBonusStatus.BONUS_NOT_RECEIVED )
			{
				if( i < iconParam.Length && iconParam[i].stampImg != null )
				{
					iconParam[i].stampImg.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
				}
				if( i < iconParam.Length && iconParam[i].shadowObj != null )
				{
					iconParam[i].shadowObj.SetActive(false);
				}
			}

			//受取OK
			if( cGlobalData.loginBonus[0].bonuses[i].status == (int)cServerConnectManager.eBonusStatus.BONUS_OK )
			{
				itemNum = i;
				if( i < iconParam.Length && iconParam[i].stampImg != null )
				{
					iconParam[i].stampImg.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
					iconParam[i].stampImg.rectTransform.sizeDelta = new Vector2( 200, 200 );
				}
				if( i < iconParam.Length && iconParam[i].shadowObj != null )
				{
					iconParam[i].shadowObj.SetActive(false);
				}
			}
		}

		string setStr = string.Empty;

		// Each non-zero currency and each entry in items, coaches, ballplayers and managers is
		// appended in 「」. For example, fp 100 and diamond 5 give 「100fp」「ダイヤ5個」.
		setStr = "あ、来たな監督！今日のログインボーナスは、\n";
		if( cGlobalData.loginBonus[0].today_bonus.fp != 0 ) setStr += "「" + cGlobalData.loginBonus[0].today_bonus.fp + "fp」";
		if( cGlobalData.loginBonus[0].today_bonus.money != 0 ) setStr += "「" + cGlobalData.loginBonus[0].today_bonus.money + "Gz」";
		if( cGlobalData.loginBonus[0].today_bonus.diamond != 0 ) setStr += "「ダイヤ" + cGlobalData.loginBonus[0].today_bonus.diamond + "個」";
		if( cGlobalData.loginBonus[0].today_bonus.items != null )
		{
			for( int i = 0; i < cGlobalData.loginBonus[0].today_bonus.items.Length; i++ )
			{
				setStr += "「" + cGlobalData.loginBonus[0].today_bonus.items[i].name + "x" + cGlobalData.loginBonus[0].today_bonus.items[i].num + "」";
			}
		}
		if( cGlobalData.loginBonus[0].today_bonus.coaches != null )
		{
			for( int i = 0; i < cGlobalData.loginBonus[0].today_bonus.coaches.Length; i++ )
			{
				setStr += "「" + cGlobalData.loginBonus[0].today_bonus.coaches[i].name + "x" + cGlobalData.loginBonus[0].today_bonus.coaches[i].num + "」";
			}
		}
		if( cGlobalData.loginBonus[0].today_bonus.ballplayers != null )
		{
			for( int i = 0; i < cGlobalData.loginBonus[0].today_bonus.ballplayers.Length; i++ )
			{
				setStr += "「" + cGlobalData.loginBonus[0].today_bonus.ballplayers[i].last_name + " " + cGlobalData.loginBonus[0].today_bonus.ballplayers[i].first_name + "」";
			}
		}
		if( cGlobalData.loginBonus[0].today_bonus.managers != null )
		{
			for( int i = 0; i < cGlobalData.loginBonus[0].today_bonus.managers.Length; i++ )
			{
				setStr += "「" + cGlobalData.loginBonus[0].today_bonus.managers[i].last_name + " " + cGlobalData.loginBonus[0].today_bonus.managers[i].first_name + "」";
			}
		}

		// A next bonus lists its rewards the same way; without one, the closing sentence depends
		// on the group type, and an unknown type adds no ending.
		if( cGlobalData.loginBonus[0].next_bonus != null )
		{
			setStr += "だ！\n次は";
			if( cGlobalData.loginBonus[0].next_bonus.fp != 0 ) setStr += "「" + cGlobalData.loginBonus[0].next_bonus.fp + "fp」";
			if( cGlobalData.loginBonus[0].next_bonus.money != 0 ) setStr += "「" + cGlobalData.loginBonus[0].next_bonus.money + "Gz」";
			if( cGlobalData.loginBonus[0].next_bonus.diamond != 0 ) setStr += "「ダイヤ" + cGlobalData.loginBonus[0].next_bonus.diamond + "個」";
			if( cGlobalData.loginBonus[0].next_bonus.items != null )
			{
				for( int i = 0; i < cGlobalData.loginBonus[0].next_bonus.items.Length; i++ )
				{
					setStr += "「" + cGlobalData.loginBonus[0].next_bonus.items[i].name + "x" + cGlobalData.loginBonus[0].next_bonus.items[i].num + "」";
				}
			}
			if( cGlobalData.loginBonus[0].next_bonus.coaches != null )
			{
				for( int i = 0; i < cGlobalData.loginBonus[0].next_bonus.coaches.Length; i++ )
				{
					setStr += "「" + cGlobalData.loginBonus[0].next_bonus.coaches[i].name + "x" + cGlobalData.loginBonus[0].next_bonus.coaches[i].num + "」";
				}
			}
			if( cGlobalData.loginBonus[0].next_bonus.ballplayers != null )
			{
				for( int i = 0; i < cGlobalData.loginBonus[0].next_bonus.ballplayers.Length; i++ )
				{
					setStr += "「" + cGlobalData.loginBonus[0].next_bonus.ballplayers[i].last_name + " " + cGlobalData.loginBonus[0].next_bonus.ballplayers[i].first_name + "」";
				}
			}
			if( cGlobalData.loginBonus[0].next_bonus.managers != null )
			{
				for( int i = 0; i < cGlobalData.loginBonus[0].next_bonus.managers.Length; i++ )
				{
					setStr += "「" + cGlobalData.loginBonus[0].next_bonus.managers[i].last_name + " " + cGlobalData.loginBonus[0].next_bonus.managers[i].first_name + "」";
				}
			}

			setStr += "だから、\nぜーったい来るんだぞ！";
		}
		else
		{
			switch( cGlobalData.loginBonus[0].type )
			{
				case (int)eBonusGroupType.BEGGINER: setStr += "だ！\nスタートアップ期間も今日で終わり！\n名門高校目指して頑張ろう！！"; break;
				case (int)eBonusGroupType.NORMAL: setStr += "だ！\n次のログインボーナスは、ログインしてからのお楽しみ！"; break;
				case (int)eBonusGroupType.EVENT: setStr += "だ！\n全部受け取ってくれるなんて、監督さすがだな！"; break;
				default: break;
			}
			
		}

		SetMessageText(setStr);
		SetBonusImg(cGlobalData.loginBonus[0].type);
	}

	//ボーナス画像差し替え
	public void SetBonusImg( int type )
	{
		// Maps the group type to a sprite index: BEGGINER 2, NORMAL 0, EVENT 1; any other type
		// falls back to 0.
		int spr_no = 0;
		switch( type )
		{
			case (int)eBonusGroupType.BEGGINER: spr_no = 2; break;
			case (int)eBonusGroupType.NORMAL: spr_no = 0; break;
			case (int)eBonusGroupType.EVENT: spr_no = 1; break;
			default: break;
		}

		// Both bonusTitleImg[0] and [1] get the same sprite, so the array needs at least two
		// entries; SetNativeSize resizes each to the new sprite.
		if( bonusTitleImg != null && bonusTitleSpr != null && spr_no < bonusTitleSpr.Length )
		{
			bonusTitleImg[0].sprite = bonusTitleSpr[spr_no];
			bonusTitleImg[1].sprite = bonusTitleSpr[spr_no];
			bonusTitleImg[0].SetNativeSize();
			bonusTitleImg[1].SetNativeSize();
		}
	}

	//メッセージ差し替え
	public void SetMessageText( string set_text )
	{
		if( messageText != null )
		{
			messageText.text = set_text;
		}
	}

	//スタンプアニメ開始
	public void OnStartStampAnime()
	{
		// animeCnt is not reset here, so Init must run first for the stamp timing to start at 0.
		subMode = this.SUBMODE_STAMP;

		cSystem.AudioMgr.Play("Sound/Prefab/JIN_026", cAudioManager.eSoundType.Jingle, 0f, null);
	}

	//終了処理
	public void OnPush()
	{
		// The guard makes OnPush do nothing outside the wait state, so a touch and the timeout
		// cannot both trigger it; it sets END, which Update ignores.
		if( subMode == this.SUBMODE_WAIT )
		{
			if( pSceneLobby != null )
			{
				//最初の一個削除
				cGlobalData.loginBonus.RemoveAt(0);
				cGlobalData.SaveUserData();

				pSceneLobby.TransitionFSM( "GOTO" );//セレクトシーンへ戻る
			}

			subMode = this.SUBMODE_END;
			animeCnt = 0;
		}
	}

	/// <summary>
	/// The group type arrives as an int, so it is compared against these values through casts.
	/// </summary>
	public enum eBonusGroupType
	{
		BEGGINER = 10,		//スタートアップ
		NORMAL = 20,		//ノーマル
		EVENT = 100,		//イベント
	}


	#region
	/// <summary>
	/// Serializable so each day's objects can be assigned in the inspector.
	/// </summary>
	[System.Serializable]
	public class cIconParam
	{
		[SerializeField]public Image stampImg;
		[SerializeField]public GameObject shadowObj;
		[SerializeField]public Image itemIconImg;
		[SerializeField]public GameObject iconObj;
		[SerializeField]public cFacePlate facePlate;
	}

	/// <summary>
	/// Fills one day's icon using the first matching source: an icon resource (loaded through
	/// cGraphicAutoBind), then a ball player face, then a manager face. The matching branch shows
	/// either iconObj or the face plate and hides the other. If nothing matches, the slot is left
	/// unchanged.
	/// </summary>
	public void SetItemIconImg(int item_index,cServerConnectManager.cReceiveLogin.cResultIndo.cBonusGroupsInfo.cBonusesInfo set_data)
	{
		if( iconParam != null && item_index < iconParam.Length )
		{
			//アイコン
			if( set_data.icon_resource != null && iconParam[item_index].iconObj != null && iconParam[item_index].itemIconImg != null ) 
			{
				cGraphicAutoBind set_graphic = cGraphicAutoBind.Create( iconParam[ item_index].itemIconImg, set_data.icon_resource.asset_bundle_name, set_data.icon_resource.asset_name, set_data.icon_resource.sprite_name );

				iconParam[item_index].iconObj.SafeSetActivate( true );
				iconParam[item_index].facePlate.gameObject.SafeSetActivate( false );
			}
			//選手
			else if( set_data.ballplayer_appearance != null && iconParam[item_index].facePlate != null )
			{
				iconParam[ item_index].facePlate.ChangeSenshuFaceImg( set_data.ballplayer_appearance );
				
				iconParam[item_index].iconObj.SafeSetActivate( false );
				iconParam[item_index].facePlate.gameObject.SafeSetActivate( true );
				iconParam[item_index].facePlate.SetActiveSenshuIconObj( true );
				iconParam[item_index].facePlate.SetActiveManagerIconObj( false );
			}
			//監督
			else if( set_data.manager_appearance != null && iconParam[item_index].facePlate != null )
			{
				iconParam[ item_index].facePlate.ChangeManagerFaceImg( cFacePlateSpriteChanger.GetManagerFaceIcon( set_data.manager_appearance.kind, set_data.manager_appearance.fuku ) );

				iconParam[item_index].iconObj.SafeSetActivate( false );
				iconParam[item_index].facePlate.gameObject.SafeSetActivate( true );
				iconParam[item_index].facePlate.SetActiveSenshuIconObj( false );
				iconParam[item_index].facePlate.SetActiveManagerIconObj( true );
			}
		}
	}
	#endregion
	#endregion
}
