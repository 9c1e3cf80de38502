/*
 * Shows the details of one card, either a player or a manager, by copying a parameter object's
 * values into serialized UI texts, images and toggled objects. SetSenshuStatus or SetManagerStatus
 * stores the parameter object and the working family and given names, which the lock, name-change
 * and my-manager requests later read. Renaming runs as a state machine: a keyboard is opened,
 * Update polls it, checks the text locally, then sends an NG word request. Notify receives that
 * reply and NgWordResult sets the flags that Update's CHECK state turns into the popup's error
 * display. Lock, rename and my-manager changes are sent through cSystem.ServerMgr, and their
 * replies come back through Notify.
 */
using System;
using System.Linq;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

//player card detail
public class cPelvetorBuinShousai : cMonoBehaviourEx
{
	/// <summary>
	/// Parameterless callback stored by SetCallBack and invoked by OnStartCallBack.
	/// </summary>
	public delegate void BuinCallBack();
	
	[SerializeField]
	private GameObject	tatieObj = null;
	
	[SerializeField]
	private Image		tatieImg = null;
	
	[SerializeField]
	private Text		nameText = null;
	
	[SerializeField]
	private Image		rareIconImg = null;

	[SerializeField]
	private Image		rareIconManagerImg = null;

	[SerializeField]
	private Image		gakunenImg = null;

	[SerializeField]
	private GameObject	rockObj = null;

	[SerializeField]
	private Sprite[]	rareIconSprList = null;

	[SerializeField]
	private Sprite[]	gakunenSprList = null;

	/// <summary>
	/// Must hold at least six Text entries: SetStatusSenshuText checks only for null and then
	/// writes indices 0 to 5.
	/// </summary>
	[SerializeField]
	private Text[]		statusTextBuinLv = null;
	
	/// <summary>
	/// Six markers, each shown only when its stat's level equals the max level passed to
	/// SetStatusSenshuText.
	/// </summary>
	[SerializeField]
	private GameObject[]	statusTextBuinLvMax = null;
	
	[SerializeField]
	private Text[]		statusTextBuinPoint = null;

	/// <summary>
	/// Index 0 holds the skill level, 1 the skill description and 2 the skill name; each write
	/// beyond index 0 is guarded by the array length.
	/// </summary>
	[SerializeField]
	private Text[]		skillTextBuin = null;	
	
	/// <summary>
	/// Index 0 holds the finisher level and indices 2 and 3 are written by the finisher setters,
	/// which act only when the array has four or more entries.
	/// </summary>
	[SerializeField]
	private Text[]		specialTextBuin = null;		
	
	[SerializeField]
	private GameObject	captainIconObj = null;

	[SerializeField]
	[Header("甲子園でのケガ関連")]
	private GameObject	kegaIconObj = null;
	
	[SerializeField]
	private GameObject	kegaKikanTextObj = null;

	/// <summary>
	/// Not serialized: SetKegaText fetches it from kegaKikanTextObj on first use and caches it.
	/// </summary>
	private Text		kegaKikanText = null;

	[SerializeField]
	private Text[]		positionTextBuin = null;	
	
	[SerializeField]
	private GameObject	toushuSub = null;

	[SerializeField]
	private GameObject	yashuSub = null;

	[SerializeField]
	private Text		kikiudeTextBuin = null;
	
	[SerializeField]
	private Text		kyusokuText = null;	
	
	/// <summary>
	/// Six entries read as name/level pairs for up to three pitch types: 0-1, 2-3 and 4-5.
	/// </summary>
	[SerializeField]
	private Text[]		kyusuTextBuin = null;

	[SerializeField]
	private GameObject  skillObj = null;

	[SerializeField]
	private GameObject  noSkillObj = null;
	
	[SerializeField]
	[Header("選手の必殺技イメージ表示オブジェクト")]
	private GameObject  finisherSenshuObj = null;

	[SerializeField]
	[Header("選手の必殺技イメージの入れ替え")]
	private Image		finisherSenshuImg = null;

	/// <summary>
	/// Must hold at least five entries, written unchecked by SetStatusManagerText.
	/// </summary>
	[SerializeField]
	private Text[]		statusTextManagerLv = null;
	
	[SerializeField]
	private GameObject[]	statusTextManagerLvMax = null;
	
	[SerializeField]
	private Text[]		statusTextManagerPoint = null;
	
	[SerializeField]
	private Text		profileText = null;

	[SerializeField]
	private Text[]		specialTextManager = null;

	[SerializeField]
	[Header("マネージャーの必殺技イメージ表示オブジェクト")]
	private GameObject  finisherManagerObj = null;
	
	[SerializeField]
	[Header("マネージャーの必殺技イメージの入れ替え")]
	private Image		finisherManagerImg = null;
	
	// 名前入力ポップアップ
	[SerializeField]
	[Header("名前変更ポップアップ")]
	private cPopupController m_NameChangePopup = null;

	[Header("名前変更ポップ:苗字テキスト")]
	[SerializeField]
	private Text		m_PopFamilyNameText = null;

	// 名前入力ポップアップ
	[SerializeField]
	[Header("名前変更ポップ:名前テキスト")]
	private Text		m_PopNameText = null;

	// 現在どちらのネーム編集実行中か
	int m_NameChangeMode = 0;
	// 苗字の文字列
	string m_FamilyNameStr = null;
	// 名前の文字列
	string m_NameStr = null;

	// キーボード
	TouchScreenKeyboard m_Keyboard = null;
	
	// キーボード使用状態
	public enum eKEYBORD
	{
		/// <summary>
		/// Update acts only on OPEN and CHECK; in any other state it does nothing each frame.
		/// </summary>
		CLOSED = 0 ,
		OPEN ,
		/// <summary>
		/// Entered right after the keyboard reports done; Update stays here until m_ConnectEndFlg
		/// is set, either by a local validation error or by the NG word reply.
		/// </summary>
		CHECK ,
		WAIT ,
	}
	// 現在のキーボードの状態
	eKEYBORD m_KBNow = eKEYBORD.CLOSED;
	// サーバー通信が終わって入る？
	bool m_ConnectEndFlg = false;
	// 名前変更時にエラーがあったか
	bool m_NameErrorFlg;
	bool m_NameErrorFlg2;

	// マイマネージャ変更ポップアップ
	[SerializeField]
	[Header("マイマネージャ変更ポップアップ")]
	private cPopupController m_MyManagerChangePopup = null;
	
	// 変更ボタン（変更を押したら、押せなくする）
	[SerializeField]
	[Header("マイマネージャ変更ボタンのコントロール")]
	private cButtonTouchEffect m_MyManagerChangeButton = null;
	
	/// <summary>
	/// Reset to -1 by Init and set from the shown card's id; UserEditConnectStart sends it, and on
	/// success it becomes cGlobalData.myManagerId.
	/// </summary>
	private int charId = -1;

	private cPelvetorBuinController buinController = null;
	
	//選手
	private cCharactorData.Parameta	nowCharParam = null;
	//マネージャー
	private cManagerCharData.Parameta nowManeParam = null;
	
	// 学年のImageのActive設定中かどうか
	private bool m_GakunenActiveFlg = false;

    /// <summary>
    /// SetGakunenImgActive toggles index 0 for a flag of 0 and index 1 for any other flag, so a
    /// non-empty array needs both entries.
    /// </summary>
    [SerializeField]
    private GameObject[] m_GakunenObj;  // 学年テキストのオブジェクト（イメージ用と本番用２つあるので、２つ）
	
	[SerializeField]
	[Header("素質開花の星表示")]
	private cSoshituStarController	m_SoshituCtrl = null;

	[SerializeField]
	[Header("必殺技入れ替え用のクラス")]
	private cFavoriteChanger	m_FavChanger = null;
	/// <summary>
	/// Cache for pFChanger; stays null until the scene lookup succeeds.
	/// </summary>
	private cFacePlateSpriteChanger		m_FChanger = null;
	/// <summary>
	/// Finds the component by its scene path on first access and caches it; while the object is not
	/// found it returns null and searches again on the next access.
	/// </summary>
	private cFacePlateSpriteChanger pFChanger{
		get {
			if (m_FChanger == null) {
				var o = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
				if (o != null) {
					m_FChanger = o.GetComponent<cFacePlateSpriteChanger>();
				}
			}
			return m_FChanger;
		}
	}
	
	/// <summary>
	/// Uses the serialized popup when one is assigned; otherwise it searches the scene path once
	/// per access until the popup is found, then caches it.
	/// </summary>
	private cPopupController pMyManagerChangePopup{
		get {
			if (m_MyManagerChangePopup == null) {
				var o = GameObject.Find("SceneLobby/Constant/Other/MyManagerChangePopup");
				if (o != null) {
					m_MyManagerChangePopup = o.GetComponent<cPopupController>();
				}
			}
			return m_MyManagerChangePopup;
		}
	}
	
	/// <summary>
	/// Searched by scene path and cached the same way as pFChanger; SetSpecialSenshuText and
	/// SetSpecialManagerText skip the finisher image while this returns null.
	/// </summary>
	private cFavoriteChanger pFavChanger{
		get {
			if (m_FavChanger == null) {
				var o = GameObject.Find("SceneLobby/Variable/Common/FavoriteChanger");
				if (o != null) {
					m_FavChanger = o.GetComponent<cFavoriteChanger>();
				}
			}
			return m_FavChanger;
		}
	}
	
	/// <summary>
	/// Last player-edit reply, stored by Notify just before DomitoryUnitEditResult reads it.
	/// </summary>
	cServerConnectManager.cReceiveDormitryBallPlayerEdit	m_RcvDormitry = null;
	cServerConnectManager.cReceiveDormitryManagerEdit		m_RcvDormitryMng = null;
	/// <summary>
	/// Last NG word reply; Notify reads its results.IsResult to decide whether the name passed.
	/// </summary>
	cServerConnectManager.cReceiveNgWord					m_RcvNgWord = null;
	// 共通セーブデータのResults 
	cServerConnectManager.cReceiveItem						mReceiveCommonData = null;

	/// <summary>
	/// Set by SetCallBack; OnStartCallBack invokes it only when it is non-null.
	/// </summary>
	BuinCallBack buinCB = null;

	[SerializeField]
	private cMotionEdit m_MotionEdit = null;

	private object pFinisherSenshuUsePointText = null;

	// 接続する内容
	public enum eConnect
	{
		CARD_LOCK = 0 ,
		KYOUKA ,
		SOSHITU ,
		PRO_LOCK ,
		PRO_NAMECHANGE ,
		PRO_MODELCHANGE ,
		PRO_MOTIONCHANGE ,
	}
	
	void Awake()
	{
	
	}

	/// <summary>
	/// Runs the keyboard part of renaming only while m_NameChangeMode is 1 (family name) or 2
	/// (given name). OPEN waits for the keyboard to finish and validates the text. CHECK waits for
	/// the result and then updates the popup.
	/// </summary>
	void Update()
	{
		// 名前変更の時のキーボード入力関係
		if( m_NameChangeMode != 0 )
		{
			// キーボード入力の状態により処理の分岐
			switch(	m_KBNow )
			{
				case	eKEYBORD.OPEN:
					if( m_Keyboard != null )
					{
						// Once the user finishes input, the text is validated, and the state
						// always moves to CHECK after this block, whether the name failed locally
						// or an NG word request was sent.
						if(m_Keyboard.done)
						{
							cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard done");
							
							string str = m_Keyboard.text;
							
							cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 1");
							
							// Emoji filtering comes before the checks, so the empty and length
							// tests and the server request all see the filtered string.
							str = cGlobalData.EmojiCheck( str );
							
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2[" + str + "]" + str.Length );
							
							// 文字列無しはエラー
							if( string.IsNullOrEmpty( str ) || string.IsNullOrEmpty( str.Replace( "　" , string.Empty ) ) )
							{
								str = string.Empty;
								m_NameErrorFlg = true;
								m_ConnectEndFlg = true;
							}
							else
							{
								//文字数のチェック
								int length = cGlobalData.LenB( str );
								// The value cGlobalData.LenB returns must be 8 or less; anything
								// larger fails locally with no request sent.
								if( length <= 8 )
								{
									cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 2");
									
									m_NameErrorFlg = false;
									
									// 通信してNGワードの判定(１つのワード)
									if( m_NameChangeMode == 1 )
									{
										// The working string is updated before the NG word reply
										// arrives; OnNameChange_Cancel restores it from
										// nowCharParam if the user backs out.
										m_FamilyNameStr = str;
										m_PopFamilyNameText.text = m_FamilyNameStr;
									}
									if( m_NameChangeMode == 2 )
									{
										m_NameStr = str;
										m_PopNameText.text = m_NameStr;
									}
									
									cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 3");
									
									// CheckNgWordConnectStart clears m_ConnectEndFlg, so CHECK now
									// waits for Notify to call NgWordResult.
									CheckNgWordConnectStart( str );
									
									cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 4");
								}
								else
								{
									cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 5");
									
									// 文字列過多はエラー
									m_NameErrorFlg = true;
									m_ConnectEndFlg = true;
								}
							}
							
							// 文字列決定ボタンを押したので、チェック状態へ
							m_KBNow = eKEYBORD.CHECK;
						}
					}
					else
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 6");
						
						// テスト用
						if( m_NameChangeMode == 1 )
						{
							m_FamilyNameStr = "甲子園?";
							m_PopFamilyNameText.text = m_FamilyNameStr;
						}
						if( m_NameChangeMode == 2 )
						{
							m_NameStr = "テス太郎";
							m_PopNameText.text = m_NameStr;
						}
						
						// キーボードを開いた状態から、閉じた状態へ
						m_KBNow = eKEYBORD.CLOSED;
					}
					break;
				// When the result is in, the popup shows the error text and disables its button 0
				// on failure, or hides the error and enables that button on success.
				// m_NameChangeMode then returns to 0, so Update goes idle.
				case	eKEYBORD.CHECK:
					if( m_ConnectEndFlg )
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai :: m_Keyboard 7");
						
						// キーボードを閉じる
						m_KBNow = eKEYBORD.CLOSED;
						
						// エラー表示の切り替え
						if( m_NameErrorFlg )
						{
							m_NameChangePopup.SetErrorTextActive( true );
							m_NameChangePopup.SetButtonUse( 0 , false );
						}
						else
						{
							m_NameChangePopup.SetErrorTextActive( false );
							m_NameChangePopup.SetButtonUse( 0 , true );
						}
						
						// ネーム編集止める
						m_NameChangeMode = 0;
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Clears the id and the shown name, shows both grade objects and resets the rename state.
	/// nowCharParam and nowManeParam are kept.
	/// </summary>
	public void Init()
	{
		charId = -1;
		SetName( string.Empty );
		SetGakunenImgActive( true , 0 );
		SetGakunenImgActive( true , 1 );
		
		// 名前変更関係の変数初期化
		m_NameChangeMode = 0;
		m_KBNow = eKEYBORD.CLOSED;
		m_ConnectEndFlg = false;
	}

	/// <summary>
	/// Ignores a null parameter. The object is stored first because lock and rename calls read it
	/// later. The name gets a level suffix when lvunit is positive; for example lvunit 2 shows the
	/// full name followed by " +2".
	/// </summary>
	public void SetSenshuStatus( cCharactorData.Parameta _param )
	{
		if( _param != null )
		{
			nowCharParam = _param;
			
			// 苗字と名前
			m_FamilyNameStr = _param.familyname;
			m_NameStr = _param.name;
			
			if( _param.lvunit > 0 )
				SetName( _param.GetFullName() + " +" + _param.lvunit );
			else
				SetName( _param.GetFullName() );
			
			// Six level/current-value pairs, passed in the order fst, tec, brk, pow, sta, run,
			// followed by the card's max level.
			SetStatusSenshuText( _param.lvfst, _param.GetNowFst(), _param.lvtec, _param.GetNowTec(), _param.lvbrk, _param.GetNowBrk(), _param.lvpow, _param.GetNowPow(), _param.lvsta, _param.GetNowSta(), _param.lvrun, _param.GetNowRun(), _param.GetMaxLV() );
			SetCharId( _param.id );
			SetPositionText( _param.mainposition , _param.pitchtype );
			SetKikiteText( _param.pittingdominant , _param.battingdominant );
			SetSkillSenshuText( _param.skill ,  _param.lvskill );
			SetSpecialSenshuText( _param.finisher ,  _param.lvfinisher );
			
			SetGakunenIcon( _param.year );
			SetRareIcon( _param.rare );
			SetPichStatus( _param );
			
			// キャプテンアイコンのアクティブ設定
			if( cGlobalData.teamdata[0].captainId == _param.id )
			{
				// The captain icon is shown only when this card's id matches the captain id of
				// cGlobalData.teamdata[0].
				SetCaptainIconActive( true );
			}
			else
			{
				SetCaptainIconActive( false );
			}
			
			// 怪我のアイコンのアクティブ設定
			if( _param.injury == true )
			{
				SetKegaIconActive( true );
				// The remaining-weeks text is refreshed only for injured cards; otherwise
				// SetKegaIconActive hides the text object along with the icon.
				SetKegaText( _param.injuryweek );
			}
			else
			{
				SetKegaIconActive( false );
			}
			
			// 星表示
			if( m_SoshituCtrl != null )
			{
				// 最大値
				int starMax = cGlobalData.GetSoshituMaxStarofRare( _param.rare );
				// The star count shown is lvstart out of the maximum that
				// cGlobalData.GetSoshituMaxStarofRare gives for the card's rarity.
				m_SoshituCtrl.SetStarActiveFlg( true , this.pFChanger.GetStarSprite() , _param.lvstart , starMax );
			}
		}
	}

	/// <summary>
	/// Fills the manager layout; a null parameter is ignored. The captain icon is always hidden,
	/// the stand image is loaded from kind and fuku, and stars are turned off.
	/// </summary>
	public void SetManagerStatus( cManagerCharData.Parameta _param )
	{	
		if( _param != null )
		{
			nowManeParam = _param;
			
			// 苗字と名前
			m_FamilyNameStr = _param.familyname;
			m_NameStr = _param.name;
			
			if( _param.lvunit > 0 )
				SetName( _param.GetFullName() + " +" + _param.lvunit );
			else
				SetName( _param.GetFullName() );
			
			// ここはキャラ表示のデータの処理
			SetStatusManagerText( _param.lviya, _param.GetNowiya(), _param.lvkia, _param.GetNowkia(), _param.lvoue, _param.GetNowoue(), _param.lvzai, _param.GetNowzai(), _param.lvsid, _param.GetNowsid(), _param.GetMaxLV() );
			SetCharId( _param.id );
			SetProfileText( _param.profileText );
			SetSpecialManagerText( _param.finisher ,  _param.lvfinisher );
			
			SetGakunenIcon( _param.year );
			SetRareIcon( _param.rare );
			
			SetCaptainIconActive( false );
			
			SetTatieImg( _param.kind , _param.fuku );
			
			// マイマネージャーボタンの設定
			if( m_MyManagerChangeButton != null )
			{
				// 現在のマイマネージャーだった場合は使用不可
				if( cGlobalData.myManagerId == _param.id )
				{
					// The my-manager button is disabled when this manager is already the current
					// my manager, and enabled otherwise.
					m_MyManagerChangeButton.OnSetUseFlg( false );
				}
				else
				{
					m_MyManagerChangeButton.OnSetUseFlg( true );
				}
			}
			
			// 星表示
			if( m_SoshituCtrl != null )
			{
				m_SoshituCtrl.SetStarActiveFlg( false , null , 0 , 0 );
			}
		}
	}

	/// <summary>
	/// Stores the flag and toggles one of the two grade objects, chosen by maneflg; an empty array
	/// does nothing.
	/// </summary>
	public void SetGakunenImgActive( bool set_active , int maneflg )
	{
		m_GakunenActiveFlg = set_active;
		
		// 学年テキストONOFF
        if (m_GakunenObj.Length > 0)
        {
            if (maneflg == 0)
            {
                if (m_GakunenObj[0] != null)
                    m_GakunenObj[0].SetActive(m_GakunenActiveFlg);
            }
            else
            {
                if (m_GakunenObj[1] != null)
                    m_GakunenObj[1].SetActive(m_GakunenActiveFlg);
            }
        }
	}

	/// <summary>
	/// Each MAX marker is shown only when its level equals maxlv. For example, with maxlv 50, _lv1
	/// of 50 shows marker 0 and _lv2 of 49 hides marker 1. Points are written as plain numbers.
	/// </summary>
	public void SetStatusSenshuText(int _lv1 ,int _point1 ,int _lv2 ,int _point2 ,int _lv3 ,int _point3 ,int _lv4 ,int _point4 ,int _lv5 ,int _point5 ,int _lv6 ,int _point6, int maxlv )
	{
		// 選手のステータスは6個あるよ
		if( statusTextBuinLv != null )
		{
			// レベル
			statusTextBuinLv[0].text =	"lv." + _lv1 ;
			statusTextBuinLv[1].text =	"lv." + _lv2 ;
			statusTextBuinLv[2].text =	"lv." + _lv3 ;
			statusTextBuinLv[3].text =	"lv." + _lv4 ;
			statusTextBuinLv[4].text =	"lv." + _lv5 ;
			statusTextBuinLv[5].text =	"lv." + _lv6 ;
		}
		
		if( statusTextBuinLvMax != null )
		{
			// レベルMAX
			cExtensions.SafeSetActivate( statusTextBuinLvMax[0] , ( _lv1 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextBuinLvMax[1] , ( _lv2 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextBuinLvMax[2] , ( _lv3 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextBuinLvMax[3] , ( _lv4 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextBuinLvMax[4] , ( _lv5 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextBuinLvMax[5] , ( _lv6 == maxlv ) );
		}
		
		if( statusTextBuinPoint != null )
		{
			// ポイント
			statusTextBuinPoint[0].text =	string.Empty + _point1 ;
			statusTextBuinPoint[1].text =	string.Empty + _point2 ;
			statusTextBuinPoint[2].text =	string.Empty + _point3 ;
			statusTextBuinPoint[3].text =	string.Empty + _point4 ;
			statusTextBuinPoint[4].text =	string.Empty + _point5 ;
			statusTextBuinPoint[5].text =	string.Empty + _point6 ;
		}
	}

	/// <summary>
	/// Manager counterpart with five stats; the same MAX rule applies to indices 0 to 4.
	/// </summary>
	public void SetStatusManagerText(int _lv1 ,int _point1 ,int _lv2 ,int _point2 ,int _lv3 ,int _point3 ,int _lv4 ,int _point4 ,int _lv5 ,int _point5, int maxlv )
	{
		// マネージャーのステータスは5個あるよ
		if( statusTextManagerLv != null )
		{
			// レベル
			statusTextManagerLv[0].text =	"lv." + _lv1 ;
			statusTextManagerLv[1].text =	"lv." + _lv2 ;
			statusTextManagerLv[2].text =	"lv." + _lv3 ;
			statusTextManagerLv[3].text =	"lv." + _lv4 ;
			statusTextManagerLv[4].text =	"lv." + _lv5 ;
		}
		
		if( statusTextManagerLvMax != null )
		{
			// レベルMAX
			cExtensions.SafeSetActivate( statusTextManagerLvMax[0] , ( _lv1 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextManagerLvMax[1] , ( _lv2 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextManagerLvMax[2] , ( _lv3 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextManagerLvMax[3] , ( _lv4 == maxlv ) );
			cExtensions.SafeSetActivate( statusTextManagerLvMax[4] , ( _lv5 == maxlv ) );
		}
		
		if( statusTextManagerPoint != null )
		{
			// ポイント
			statusTextManagerPoint[0].text =	string.Empty + _point1 ;
			statusTextManagerPoint[1].text =	string.Empty + _point2 ;
			statusTextManagerPoint[2].text =	string.Empty + _point3 ;
			statusTextManagerPoint[3].text =	string.Empty + _point4 ;
			statusTextManagerPoint[4].text =	string.Empty + _point5 ;
		}
	}

	/// <summary>
	/// The table index equals the position code, and entries 0 and 2 are empty. Codes outside 1..9
	/// become 1. For example, 12 is shown as "投手" with 先発 or 抑え. Code 2 gives "捕手" with an empty
	/// subtitle, 3..6 give "内野" and 7..9 give "外野".
	/// </summary>
	public void SetPositionText( int _position , int _pichtype )
	{
		string[] posname = {string.Empty , "ピッチャー" , string.Empty , "ファースト" , "セカンド" ,
							"サード" , "ショート" , "レフト" , "センター" , "ライト"};
		
		int position = _position;
		
		// 範囲外のポジションは投手として扱う
		if( position <= 0 || position >= 10 )
		{
			position = 1;
		}
		
		string str = string.Empty;
		string lstr = posname[position];
		// For pitchers the subtitle is 先発 when _pichtype is 0 and 抑え for any other value.
		if( position == 1 )
		{
			str = "投手";
			
			//先発と抑え
			if( _pichtype == 0 )
			{
				lstr = "先発";
			}
			else
			{
                lstr = "抑え";
			}
		}
		else if( position == 2 )
		{
			str = "捕手";
		}
		else if( position >= 3 && position <= 6 )
		{
			str = "内野";
		}
		else
		{
			str = "外野";
		}

		if( positionTextBuin != null )
		{
			positionTextBuin[0].text = str;
			
			// Pitchers write text index 1 and show toushuSub; all others write index 2 and show
			// yashuSub. The index not chosen keeps its previous text.
			if( position == 1 )
			{
				positionTextBuin[1].text = lstr;
				
				// 投手サブを表示
				if( toushuSub != null )
				{
					toushuSub.SetActive( true );
				}
				if( yashuSub != null )
				{
					yashuSub.SetActive( false );
				}
			}
			else
			{
				positionTextBuin[2].text = lstr;
				
				// 投手サブをしまう
				if( toushuSub != null )
				{
					toushuSub.SetActive( false );
				}
				if( yashuSub != null )
				{
					yashuSub.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Throwing is right for 0 and left otherwise; batting is right for 0, left for 1 and both for
	/// any other value. For example, (1, 2) gives "左投両打".
	/// </summary>
	public void SetKikiteText( int _pitting , int _batting )
	{
		string	pit = string.Empty;
		string	bat = string.Empty;
		// 右投左投
		if( _pitting == 0 )
		{
			pit = "右投";
		}
		else
		{
			pit = "左投";
		}
		
		// 右打左打両打
		if( _batting == 0 )
		{
			bat = "右打";
		}
		else if( _batting == 1 )
		{
			bat = "左打";
		}
		else
		{
			bat = "両打";
		}

		if( kikiudeTextBuin != null )
		{
			kikiudeTextBuin.text = string.Empty + pit + string.Empty + bat;
		}
	}

	/// <summary>
	/// Writes the pitch speed from GetSpeedCalculation. Each of the three pitch slots with a type
	/// above 0 fills its name and level pair, and an empty slot clears both texts.
	/// </summary>
	public void SetPichStatus( cCharactorData.Parameta _param )
	{
		// 球速
		int speed = _param.GetSpeedCalculation();
		if( kyusokuText != null )
		{
			kyusokuText.text = string.Empty + speed;
		}

		// 今の設計だと球種が最大3つだから、中のデータも3つ分みている
		if( kyusuTextBuin != null )
		{
			if( _param.typeblk1 > 0 )
			{
				kyusuTextBuin[0].text =	string.Empty + GetKyushuName(_param.typeblk1);
				kyusuTextBuin[1].text =	string.Empty + _param.lvblk1;
			}
			else
			{
				kyusuTextBuin[0].text =	string.Empty;
				kyusuTextBuin[1].text =	string.Empty;
			}
			
			if( _param.typeblk2 > 0 )
			{
				kyusuTextBuin[2].text =	string.Empty + GetKyushuName(_param.typeblk2);
				kyusuTextBuin[3].text =	string.Empty + _param.lvblk2;
			}
			else
			{
				kyusuTextBuin[2].text =	string.Empty;
				kyusuTextBuin[3].text =	string.Empty;
			}
			
			if( _param.typeblk3 > 0 )
			{
				kyusuTextBuin[4].text =	string.Empty + GetKyushuName(_param.typeblk3);
				kyusuTextBuin[5].text =	string.Empty + _param.lvblk3;
			}
			else
			{
				kyusuTextBuin[4].text =	string.Empty;
				kyusuTextBuin[5].text =	string.Empty;
			}
		}
	}

	/// <summary>
	/// Maps pitch type codes 1..6 to names; any other code keeps the initial スライダー.
	/// </summary>
	string GetKyushuName( int get_blk )
	{
		string str = "スライダー";
		
		switch( get_blk )
		{
			case	1:
				str = "スライダー";
				break;
			case	2:
				str = "カーブ";
				break;
			case	3:
				str = "フォーク";
				break;
			case	4:
				str = "シンカー";
				break;
			case	5:
				str = "スクリュー";
				break;
			case	6:
				str = "シュート";
				break;
		}
		
		return str;
	}

	public void SetBuinController( cPelvetorBuinController buin_ctr )
	{
		buinController = buin_ctr;
	}

	public void SetCharId( int set_id )
	{
		charId = set_id;
	}

	/// <summary>
	/// Maps N, R, SR, SSR and UR to 0..4, and any other string also gives 0. The sprite comes from
	/// pFChanger, so it stays null when the changer is missing. SetNativeSize is called only for a
	/// non-null sprite.
	/// </summary>
	public void SetRareIcon( string rare_str )
	{
		int rare_id = 0;
		switch( rare_str )
		{
			case "N":
				rare_id = 0;
				break;
			case "R":
				rare_id = 1;
				break;
			case "SR":
				rare_id = 2;
				break;
			case "SSR":
				rare_id = 3;
				break;
			case "UR":
				rare_id = 4;
				break;
		}
		
		Sprite set_spr = null;
		
		if( this.pFChanger != null )
		{
			set_spr = this.pFChanger.GetRareIcon( rare_id );
		}

		rareIconImg.sprite = set_spr;
		if( rareIconImg.sprite != null )
		{
			rareIconImg.SetNativeSize();
		}

		if( rareIconManagerImg != null )
		{
			rareIconManagerImg.sprite = set_spr;
			if( rareIconManagerImg.sprite != null )
			{
				rareIconManagerImg.SetNativeSize();
			}
		}
	}

	/// <summary>
	/// A year of 1..3 picks sprite year-1 from gakunenSprList; any other year leaves the current
	/// sprite unchanged.
	/// </summary>
	public void SetGakunenIcon( int get_year )
	{
		if( get_year >= 1 && get_year <= 3 )
		{
			if( gakunenImg != null )
			{
				if( gakunenSprList != null )
				{
					gakunenImg.sprite = gakunenSprList[get_year - 1];
				}
			}
		}
	}
	
	/// <summary>
	/// Shows stars with the changer's star sprite and the given level and max, or hides them with
	/// zeros.
	/// </summary>
	public void SetStarAcitivate( bool set_active , int lv = 0 , int max = 0 )
	{
		// 星表示
		if( m_SoshituCtrl != null )
		{
			if( set_active )
			{
				m_SoshituCtrl.SetStarActiveFlg( true , this.pFChanger.GetStarSprite() , lv , max );
			}
			else
			{
				m_SoshituCtrl.SetStarActiveFlg( false , null , 0 , 0 );
			}
		}
	}

	public void SetCaptainIconActive( bool set_active )
	{
		if( captainIconObj != null )
		{
			captainIconObj.SetActive( set_active );
		}
	}

	public void SetKegaIconActive( bool set_active )
	{
		if( kegaIconObj != null )
		{
			kegaIconObj.SetActive( set_active );
		}
		
		if( kegaKikanTextObj != null )
		{
			kegaKikanTextObj.SetActive( set_active );
		}
	}

	/// <summary>
	/// Builds a two-line message from the week count; for example, 3 gives "ケガが治るまで\n後3週間".
	/// </summary>
	public void SetKegaText( int injury_week )
	{
		// ケガの状態が変更した場合に備えて、
		if( kegaKikanTextObj != null )
		{
			if( kegaKikanText == null )
			{
				kegaKikanText = kegaKikanTextObj.GetComponent<Text>();
			}

			if( kegaKikanText != null )
			{
				string str = "ケガが治るまで\n後" + injury_week + "週間";
				kegaKikanText.text = str;
			}
		}
	}

	/// <summary>
	/// Sizes the image's rect to the sprite's pixel rect.
	/// </summary>
	public void SetTatieImg( Sprite set_img )
	{
		if( tatieImg != null )
		{
			tatieImg.sprite = set_img;
			
			Vector2		vec2 = new Vector2( tatieImg.sprite.rect.width , tatieImg.sprite.rect.height );
			tatieImg.rectTransform.sizeDelta = vec2;
		}
	}

	/// <summary>
	/// Hides the image before loading. For example, name "abc" and fuku 2 load path "manager/abc_2"
	/// with key "abc_2". When loading finishes, the callback finds an Image on the loaded object or
	/// its children and sizes it to its sprite, returning early if anything is missing.
	/// </summary>
	public void SetTatieImg( string mane_name , int fuku_id )
	{
        tatieImg.enabled = false;   //画像の差し替えが終了していないうちに上下反転しないようにする

        cManagerBind mbind = cManagerBind.Create(tatieImg,string.Concat("manager/",mane_name,"_",fuku_id), string.Concat(	mane_name ,"_",fuku_id)	,Library.Common.telvarenDefine.eManagerFaceType.Normal);

        //初回１回だけ画像が反転ないように
        mbind.OnLoadFinished = (go) =>
        {
            if (go == null) return;
            var img = go.GetComponent<Image>();
            if (img == null)
            {
                img = go.GetComponentInChildren<Image>();
                if (img == null) return;
            }
            if (img.sprite == null) return;
            var vec2 = new Vector2(img.sprite.rect.width, img.sprite.rect.height);
            img.rectTransform.sizeDelta = vec2;
        };
	}
	
	public void SetName( string set_name )
	{
		if( this.nameText != null )
		{
			this.nameText.text = string.Empty + set_name;
		}
	}

	public void SetProfileText( string set_text )
	{
		Debug.Log("SetProfileText set_text:" + set_text);
		
		if( this.profileText != null )
		{
			profileText.text = set_text;
		}
	}

	/// <summary>
	/// A skill id above 0 shows skillObj and hides noSkillObj, and 0 or less does the reverse. The
	/// level text is written in either case, and the name and description are cleared when the
	/// database has no skill for the id.
	/// </summary>
	public void SetSkillSenshuText( int skill_id , int skill_lv )
	{
		if( skillObj != null )
		{
			if( skill_id > 0 )
			{
				skillObj.SetActive( true );
			}
			else
			{
				skillObj.SetActive( false );
			}
		}
		if( noSkillObj != null )
		{
			if( skill_id > 0 )
			{
				noSkillObj.SetActive( false );
			}
			else
			{
				noSkillObj.SetActive( true );
			}
		}
		
		// ベースがテキスト用で、２つ用意しましたが、呪いの数字はこれです
		if( skillTextBuin != null )
		{
			if( skillTextBuin.Length > 0 )
				skillTextBuin[0].text =	"lv." + skill_lv;
			
			cServerConnectManager.cMasterSkillInfo tskill = cSystem.DatabaseMgr.GetSkill( skill_id );
			if( tskill == null )
			{
				if( skillTextBuin.Length > 1 )
					skillTextBuin[1].text = string.Empty;
				if( skillTextBuin.Length > 2 )
					skillTextBuin[2].text = string.Empty;
			}
			else
			{
				if( skillTextBuin.Length > 1 )
					skillTextBuin[1].text = tskill.description;
				if( skillTextBuin.Length > 2 )
					skillTextBuin[2].text = tskill.name;
			}
		}
	}

	/// <summary>
	/// The finisher block is hidden when the id is negative or the level is 0 or less. The level
	/// text and image are still set. Master data, when found, fills the attribute, cost and
	/// description through the three setters.
	/// </summary>
	public void SetSpecialSenshuText( int finish_id , int finish_lv )
	{
		cGlobalData.AddDebugStr("SetSpecialSenshuText finish_id:" + finish_id + " finish_lv:"+ finish_lv);
		
		if( finisherSenshuObj != null )
		{
			if( finish_id < 0 || finish_lv <= 0 )
			{
				finisherSenshuObj.SetActive( false );
			}
			else
			{
				finisherSenshuObj.SetActive( true );
			}
		}
		
		// ベースがテキスト用で、２つ用意しましたが、呪いの数字はこれです
		if( specialTextBuin[0] != null )
			specialTextBuin[0].text =	"lv." + finish_lv;
		
		if( finisherSenshuImg != null && this.pFavChanger != null )
		{
			finisherSenshuImg.sprite = this.pFavChanger.GetFavoriteImg( finish_id );
			finisherSenshuImg.SetNativeSize();
		}
		
		cServerConnectManager.cMasterFinisherInfo tfinish = cSystem.DatabaseMgr.GetFinisher( finish_id );
		if( tfinish != null )
		{
			SetFinisherSenshuAttibute( tfinish.attribute );
			SetFinisherSenshuUsePoint( tfinish.use );
			SetFinisherSenshuDescription( tfinish.description );
		}
	}

	/// <summary>
	/// Manager counterpart; here the block is hidden when the id or the level is 0 or less.
	/// </summary>
	public void SetSpecialManagerText( int finish_id , int finish_lv )
	{
		if( finisherManagerObj != null )
		{
			if( finish_id <= 0 || finish_lv <= 0 )
			{
				finisherManagerObj.SetActive( false );
			}
			else
			{
				finisherManagerObj.SetActive( true );
			}
		}
		
		// ベースがテキスト用で、２つ用意しましたが、呪いの数字はこれです
		if( specialTextManager[0] != null )
		{
			specialTextManager[0].text =	"lv." + finish_lv;
		}
		
		if( finisherManagerImg != null && this.pFavChanger != null )
		{
			finisherManagerImg.sprite = this.pFavChanger.GetFavoriteImg( finish_id );
			finisherManagerImg.SetNativeSize();
		}
		
		cServerConnectManager.cMasterFinisherInfo tfinish = cSystem.DatabaseMgr.GetFinisher( finish_id );
		if( tfinish != null )
		{
			SetFinisherManagerAttibute( tfinish.attribute );
			SetFinisherManagerUsePoint( tfinish.use );
			SetFinisherManagerDescription( tfinish.description );
		}
	}
	
	/// <summary>
	/// Attribute codes 0..3 set text index 2; any other code leaves it unchanged.
	/// </summary>
	public void SetFinisherSenshuAttibute( int set_attibute )
	{
		if( specialTextBuin != null && specialTextBuin.Length >= 4 )
		{
			switch( set_attibute )
			{
				case	0:
					specialTextBuin[2].text =	"- - -";
					break;
				case	1:
					specialTextBuin[2].text =	"熱血";
					break;
				case	2:
					specialTextBuin[2].text =	"知性";
					break;
				case	3:
					specialTextBuin[2].text =	"精神";
					break;
			}
		}
	}
	
	public void SetFinisherManagerAttibute( int set_attibute )
	{
		if( specialTextManager != null && specialTextManager.Length >= 4 )
		{
			switch( set_attibute )
			{
				case	0:
					specialTextManager[2].text =	"- - -";
					break;
				case	1:
					specialTextManager[2].text =	"熱血";
					break;
				case	2:
					specialTextManager[2].text =	"知性";
					break;
				case	3:
					specialTextManager[2].text =	"精神";
					break;
			}
		}
	}

	/// <summary>
	/// Writes the cost as "消費：" followed by the number, for example "消費：30".
	/// </summary>
	public void SetFinisherSenshuUsePoint( int use_point )
	{
		if( specialTextBuin != null && specialTextBuin.Length >= 4 )
		{
			specialTextBuin[2].text = "消費：" + use_point;
		}
	}

	public void SetFinisherManagerUsePoint( int use_point )
	{
		if( specialTextManager != null && specialTextManager.Length >= 4 )
		{
			specialTextManager[2].text = "消費：" + use_point;
		}
	}

	public void SetFinisherSenshuDescription( string set_text )
	{
		if( specialTextBuin != null && specialTextBuin.Length >= 4 )
		{
			specialTextBuin[3].text = string.Empty + set_text;
		}
	}

	public void SetFinisherManagerDescription( string set_text )
	{
		if( specialTextManager != null && specialTextManager.Length >= 4 )
		{
			specialTextManager[3].text = string.Empty + set_text;
		}
	}
	
	public void SetCallBack( BuinCallBack cb )
	{
		buinCB = cb;
	}
	
	public void OnStartCallBack()
	{
		if( buinCB != null )
		{
			buinCB();
			Debug.Log("OnStartCallBack OK");
		}
		else
		{
			Debug.Log("OnStartCallBack NG");
		}
	}
	
	public void OnPlayErrorSe()
	{
	}
	
	/// <summary>
	/// Updates the local lock flag first, because DomitoryUnitEditConnectStart reads charlock back
	/// from nowCharParam when it builds the request; SetSenshuStatus must have run before this.
	/// </summary>
	public void SetCharactorLock( bool set_lock )
	{
		nowCharParam.SetCharLock( set_lock );
		
		CardUnitLockConnectStart();
	}
	
	/// <summary>
	/// Same pattern for managers: DomitoryManagerEditConnectStart sends nowManeParam's id and its
	/// just-updated charlock.
	/// </summary>
	public void SetManagerLock( bool set_lock )
	{
		nowManeParam.SetCharLock( set_lock );
		
		CardManagerLockConnectStart();
	}
	
	/// <summary>
	/// Sends the lock as change mode 3 instead of 0.
	/// </summary>
	public void SetProLock( bool set_lock )
	{
		nowCharParam.SetCharLock( set_lock );
		
		ProUnitLockConnectStart();
	}
	
	// TextMeshのタップから操作するので、OnClickでコールできないから、この形で作ります
	public void OnNameChange_Touch()
	{
		// ポップアップ
		if( m_NameChangePopup != null )
		{
			// 入力文字を初期化
			if( m_PopFamilyNameText != null )
			{
				// The popup starts from the working strings, which SetSenshuStatus filled and
				// earlier keyboard input may have changed.
				m_PopFamilyNameText.text = m_FamilyNameStr;
			}
			
			if( m_PopNameText != null )
			{
				m_PopNameText.text = m_NameStr;
			}
			
			// エラーテキストを消す
			m_NameChangePopup.SetErrorTextActive( false );
			m_NameChangePopup.SetButtonUse( 0 , true );
			
			// OK sends the rename; Cancel restores the working strings from the stored player.
			m_NameChangePopup.OnPopupOpenOKCancel( "選手名の変更" , OnNameChange_OK , OnNameChange_Cancel );
		}
	}
	
	/// <summary>
	/// Sends change mode 4 with m_FamilyNameStr and m_NameStr as the new names.
	/// </summary>
	public void OnNameChange_OK()
	{
		// ネームの編集
		DomitoryUnitEditConnectStart( eConnect.PRO_NAMECHANGE );
	}
	
	/// <summary>
	/// Restores both working strings from nowCharParam, so the next popup opens with the stored
	/// names.
	/// </summary>
	public void OnNameChange_Cancel()
	{
		// キャンセルしたので、元に戻す
		if( nowCharParam != null )
		{
			m_FamilyNameStr = nowCharParam.familyname;
			m_NameStr = nowCharParam.name;
		}
	}
	
	public void OnFamiryNameInput()
	{
		// Mode 1 sends the keyboard result to the family name; the keyboard opens with empty text.
		m_NameChangeMode = 1;
		m_KBNow = eKEYBORD.OPEN;
		m_Keyboard = TouchScreenKeyboard.Open( string.Empty, TouchScreenKeyboardType.Default );
	}
	
	public void OnNameInput()
	{
		// Mode 2 sends the keyboard result to the given name.
		m_NameChangeMode = 2;
		m_KBNow = eKEYBORD.OPEN;
		m_Keyboard = TouchScreenKeyboard.Open( string.Empty, TouchScreenKeyboardType.Default );
	}
	
	// マイマネージャー変更の確認ポップアップ
	public void OnMyManagerChange_Touch()
	{
		// ポップアップ
		if( this.pMyManagerChangePopup != null )
		{
			// OK sends a user-edit request with this card's id; Cancel does nothing.
			this.pMyManagerChangePopup.OnPopupOpenOKCancel( "マイマネージャーに設定します。\nよろしいですか？" , OnMyManagerChange_OK , OnMyManagerChange_Cancel );
		}
	}
	
	// マイマネージャー変更
	public void OnMyManagerChange_OK()
	{
		UserEditConnectStart();
	}
	
	// マイマネージャー変更
	public void OnMyManagerChange_Cancel()
	{
	}
	
	// セーブデータの書き換えがあったよ
	public void UserEditConnectSuccess()
	{
		// Called from Notify on a UserEdit reply; makes the shown card the my manager and disables
		// the button so it cannot be sent again.
		cGlobalData.myManagerId = charId;
		
		// マイマネージャーボタンの設定
		if( m_MyManagerChangeButton != null )
		{
			m_MyManagerChangeButton.OnSetUseFlg( false );
		}
	}
	
	// NGワードの結果が返ってきた！
	public void NgWordResult( bool NotError )
	{
		// The name also fails if the popup text for the field being edited is empty. This method
		// only sets m_NameErrorFlg; Update clears it before the request. Setting m_ConnectEndFlg
		// lets CHECK finish.
		if( m_NameChangeMode == 1 )
		{
			// エラー判定入れる
			if( m_PopFamilyNameText.text == null || m_PopFamilyNameText.text == string.Empty )
				m_NameErrorFlg = true;
		}
		if( m_NameChangeMode == 2 )
		{
			// エラー判定入れる
			if( m_PopNameText.text == null || m_PopNameText.text == string.Empty )
				m_NameErrorFlg = true;
		}
		
		if( NotError == false )
			m_NameErrorFlg = true;
		
		m_ConnectEndFlg = true;
	}

	// 選手情報の更新が成功したあとの処理
	public void DomitoryUnitEditResult()
	{
		// 成功だけ処理のみ
		if( m_RcvDormitry != null && m_RcvDormitry.results != null )
		{
			// Only reply code 302 acts: the working names are written into nowCharParam with
			// SetFullNameReset, and the shown name is rebuilt with the +lvunit suffix. Codes 301
			// and 304 do nothing.
			switch( m_RcvDormitry.results.change_mode )
			{
				case	301:
					// 301 はマネージャーのロック変更
					break;
				// さくっと名前を初期化のためだけにした奴
				case	302:
					if( nowCharParam != null )
					{
						cGlobalData.AddDebugStr("DomitoryUnitEditResult :: f = " + m_FamilyNameStr + " / n = " + m_NameStr );
						nowCharParam.SetFullNameReset( m_FamilyNameStr , m_NameStr , string.Empty , string.Empty );
						
						if( nowCharParam.lvunit > 0 )
							SetName( nowCharParam.GetFullName() + " +" + nowCharParam.lvunit );
						else
							SetName( nowCharParam.GetFullName() );
					}
					break;
				case	304:
					// モーション編集
					break;
			}
		}
	}
	
	
	
	
	// ここからは通信関係 /////////////////////////////////////////////////////////////////////////////////////////////////
	
	// ロックこれだけ
	public void CardUnitLockConnectStart()
	{
		// Each wrapper below maps one action to an eConnect value for the shared request builder.
		DomitoryUnitEditConnectStart( eConnect.CARD_LOCK );
	}
	// 教師強化掌握
	public void KyoukaShidouConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.KYOUKA );
	}
	// 素質開花
	public void SoshituKaikaConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.SOSHITU );
	}
	//ロック処理
	public void ProUnitLockConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.PRO_LOCK );
	}
	//名前変更
	public void ProNameChangeConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.PRO_NAMECHANGE );
	}
	//顔マーク
	public void ProModelEditConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.PRO_MODELCHANGE );
	}
	//モーション
	public void ProMotionEditConnectStart()
	{
		DomitoryUnitEditConnectStart( eConnect.PRO_MOTIONCHANGE );
	}
	
	public void CardManagerLockConnectStart()
	{
		DomitoryManagerEditConnectStart( eConnect.CARD_LOCK ); 
	}
	
	// マイマネージャー
	public void UserEditConnectStart()
	{
		// Sends the stored user and team values unchanged, except the manager id, which is charId.
		cSystem.ServerMgr.Connect_UserEdit( this , cSystem.PrefMgr.UserData.Uname , 0 , cGlobalData.playerteamname , cGlobalData.userComment , charId , cGlobalData.prefectures , cGlobalData.schoolnameReverseUseFlg , cGlobalData.koukaId );
	}
	
	// 通信のワードチェック
	public void CheckNgWordConnectStart( string word )
	{
		// Clearing the flag first keeps Update's CHECK state waiting until NgWordResult runs.
		m_ConnectEndFlg = false;
		cSystem.ServerMgr.Connect_NgWord( this , word );
	}
	
	/// <summary>
	/// Maps eConnect values to change modes: CARD_LOCK 0, KYOUKA 1, SOSHITU 2, PRO_LOCK 3,
	/// PRO_NAMECHANGE 4, PRO_MODELCHANGE 5, PRO_MOTIONCHANGE 6. The id is 0 when no player is
	/// stored. The lock flag is filled only for modes 0 and 3 and the name info only for mode 4;
	/// the other infos stay null.
	/// </summary>
	public void DomitoryUnitEditConnectStart( eConnect mode )
	{
		int change_mode = 0;
		int char_id = 0;
		
		cServerConnectManager.cChangeParaNameInfo		change_name_info = null;
		cServerConnectManager.cChangeParaLooksInfo		change_faceMark_info = null;
		cServerConnectManager.cChangeParaMotionInfo		change_motion_info = null;
		cServerConnectManager.cChangeParaKyouka			change_kyouka_info = null;
		
		if( nowCharParam != null )
		{
			char_id = nowCharParam.id;
		}
		
		bool char_lock = false;
		
		switch( mode )
		{
			case	eConnect.CARD_LOCK:
				change_mode = 0;
				
				if( nowCharParam != null )
				{
					char_lock = nowCharParam.charlock;
				}
				break;
			case	eConnect.KYOUKA:
				change_mode = 1;
				break;
			case	eConnect.SOSHITU:
				change_mode = 2;
				break;
			
			case	eConnect.PRO_LOCK:
				change_mode = 3;
				if( nowCharParam != null )
				{
					char_lock = nowCharParam.charlock;
				}
				break;
			case	eConnect.PRO_NAMECHANGE:
				change_mode = 4;
				
				change_name_info = new cServerConnectManager.cChangeParaNameInfo();
				change_name_info.change_familyname = m_FamilyNameStr;
				change_name_info.change_name = m_NameStr;
				break;
			case	eConnect.PRO_MODELCHANGE:
				change_mode = 5;
				break;
			case	eConnect.PRO_MOTIONCHANGE:
				change_mode = 6;
				break;
		}
		
		
		cSystem.ServerMgr.Connect_DormitoryBallPlayerEdit( this , change_mode , char_id , change_name_info , change_faceMark_info , change_motion_info , change_kyouka_info , char_lock );
	}
	
	public void DomitoryManagerEditConnectStart( eConnect mode )
	{
		// No request is sent when no manager has been shown.
		if( nowManeParam == null)
		{
			return;
		}
		
		cSystem.ServerMgr.Connect_DormitoryManagerEdit( this , nowManeParam.id , nowManeParam.charlock );
	}
	
	// 通信結果の受け取り
	public override bool Notify( cMonoBehaviourEx subject )
	{
		// Handles every queued entry from the server manager. Argument 0 holds the connect type as
		// an int and argument 1 holds the reply. The reply is cast with as, so a reply of another
		// type becomes null.
		if( subject && subject.SubjectData != null && subject is cServerConnectManager )
		{
			for( int i = 0 ; i < subject.SubjectData.Count() ; i++ )
			{
				cGlobalData.AddDebugStr("cPelvetorBuinShousai Notify :" + (int)subject.SubjectData[i].Command );
				
				switch( subject.SubjectData[i].Command )
				{
					case	telvarenDefine.eSendType.ConnectFinished:
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectFinished");
						
						var type = (cServerConnectManager.eConnectType)(int)subject.SubjectData[i].Argument[0];
						switch( type )
						{
							case	cServerConnectManager.eConnectType.NgWord:
							{
								m_RcvNgWord = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNgWord;
								bool not_error = false;
								// The name passes only when the reply and its results exist and
								// IsResult is true.
								if( m_RcvNgWord != null && m_RcvNgWord.results != null && m_RcvNgWord.results.IsResult )
								{
									not_error = true;
								}
								NgWordResult( not_error );
								break;
							}
							case	cServerConnectManager.eConnectType.DormitoryBallPlayerEdit:
								cGlobalData.AddDebugStr("DormitoryBallPlayerEdit :: ConnectFinished 1");
								m_RcvDormitry = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveDormitryBallPlayerEdit;
								cGlobalData.AddDebugStr("DormitoryBallPlayerEdit :: ConnectFinished 2");
								DomitoryUnitEditResult();
								cGlobalData.AddDebugStr("DormitoryBallPlayerEdit :: ConnectFinished 3");
								break;
							case	cServerConnectManager.eConnectType.UserEdit:
								mReceiveCommonData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
								UserEditConnectSuccess();
								break;
							case	cServerConnectManager.eConnectType.DormitoryManagerEdit:
								cGlobalData.AddDebugStr("DormitoryManagerEdit :: ConnectFinished");
								m_RcvDormitryMng = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveDormitryManagerEdit;
								break;
						}
						break;
					}
					// Among connection errors, only the NG word request is handled; it is reported
					// as a failed name so Update's CHECK state can finish.
					case	telvarenDefine.eSendType.ConnectError:
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectError");
						
						var type = (cServerConnectManager.eConnectType)(int)subject.SubjectData[i].Argument[0];
						if( type == cServerConnectManager.eConnectType.NgWord )
						{
							NgWordResult( false );
						}
						break;
					}
				}
			}
		}
		
		// If the shared error check returns false, Notify returns false without calling
		// base.Notify.
		if( !telvarenUtility.CheckNotifyConnectError( subject , null , false , null , null ) )
		{
			return false;
		}
		
		return base.Notify( subject );
	}
}
