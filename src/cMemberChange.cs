/*
 * Drives an in-game substitution screen for team 0 in cGlobalData.gameTeamData, where the player
 * picks either a pinch hitter or a new pitcher depending on which side is batting. InitData copies
 * the global order into a working array, dims every slot except the player being replaced, and
 * builds a selectable plate for each eligible bench player. Selecting a plate through OnDataSelect
 * arms the OK button. The drag handlers (Press, PointerEnter/Exit, Drop, Release) track a first
 * and second touched slot and swap entries in the working copy, and the display is redrawn on the
 * next Update. PopupOK_Press writes the working copy back to the global order and picks the scene
 * transition, while the two AutoMemberChange methods make substitutions without user input.
 */
using UnityEngine;
using UnityEngine.UI;

public class cMemberChange : cActor
{
	/// <summary>
	/// Slots 0 to 8 of the order are the batting lineup; any index at or above this value is a
	/// bench slot, and the bench UI arrays are indexed by that index minus 9.
	/// </summary>
	private const int ORDERMEMBER_MAX = 9;
	/// <summary>
	/// Total entries in the working order, 9 lineup plus 9 bench, so valid member indices run from
	/// 0 to 17.
	/// </summary>
	private const int TEAMMEMBER_MAX = 18;
	/// <summary>
	/// Offset added to a lineup slot to form the touch number of its position icon, so touch number
	/// 23 means the position icon of slot 3; the numbers 18 and 19 fall in neither range.
	/// </summary>
	private const int POSITION_START = 20;

	//一時保持用オーダーシートデータ
	private cOrderFormData.Parameta[] m_MyTeamData = null;

	/// <summary>
	/// Set whenever the working order changes; Update then calls OrderUpdate once and clears it, so
	/// several changes within one frame cause a single redraw.
	/// </summary>
	private bool ChangeDataFlg = false;

	//2度押し防止
	private bool SecondTouchFlg = false;
	//名前押した後一定時間はタッチできないようにする
	private bool TouchActionOKFlg = false;
	//カウント
	private int cnt = 0;

	/// <summary>
	/// Chosen in InitData from which side is batting; it decides how PopupOK_Press reports the
	/// change to m_GameMain and how AddResultPlate picks the position plate.
	/// </summary>
	private enum eChangeMode
	{
		BATTER,
		PITCHER
	}
	private eChangeMode mode = eChangeMode.BATTER;

	//表示系
	//選手名プレートゲームオブジェクト
	[SerializeField]
	private GameObject[] m_SubOrderObject;

	//スタメン選手名表示
	[SerializeField]
	private Text[] m_OrderName;
	//控え選手名表示
	[SerializeField]
	private Text[] m_SubName;

	//スタメン選手プレート
	[SerializeField]
	private Image[] m_OrderNamePlate;
	//控え選手プレート
	[SerializeField]
	private Image[] m_SubNamePlate;

	//ポジション表示
	[SerializeField]
	private Image[] m_OrderPosition;

	//スタメン選手プレートのボタン
	[SerializeField]
	private GameObject[] m_OrderNamePlateButton;
	//控え選手プレートのボタン
	[SerializeField]
	private GameObject[] m_SubNamePlateButton;

	//ポジションボタン
	[SerializeField]
	private GameObject[] m_OrderPositionButton;

	//OKボタン
	[SerializeField]
	private cButtonTouchEffect m_ButtonBaseBoll;

	//リセットボタン
	[SerializeField]
	private cButtonTouchEffect m_ButtonReset;

	//カメラを保持する
	[SerializeField]
	private cGameMain m_GameMain;

	//スコア画面へ移動するためのスクリプト
	[SerializeField]
	private cScoreMain m_ScoreMain;

	//オーダー表示システム
	[SerializeField]
	private cOrderData m_OrderData;

	//現在動かしているオブジェクト
	[SerializeField]
	private GameObject m_ChangeObject;

	//現在動かしているオブジェクトのイメージ
	private Image m_ChangeImage;

	/// <summary>
	/// Label on the dragged plate; Member_Press fills it with the family name for a member drag and
	/// clears it for a position drag.
	/// </summary>
	[SerializeField]
	private Text m_ChangeText;

	//現在動かしているオブジェクトの位置
	private RectTransform rect_transform;

	// 説明ウィンドウ
	[SerializeField]
	private GameObject m_HelpWindow;

	//プレイヤーが2つのどちらを動かしたのか記録
	public enum eTOUCH_EVENT
	{
		DONTTOUCH,
		FIRST_TOUCH,
		SECOND_SELECT,
	}
	/// <summary>
	/// DONTTOUCH until Member_Press records a first slot, FIRST_TOUCH while dragging, and
	/// SECOND_SELECT while the pointer is over a valid target; Member_Drop acts only in
	/// SECOND_SELECT.
	/// </summary>
	private eTOUCH_EVENT m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

	//どの選手・ポジションを動かしているかを記録
	private int[] m_TouchNo = new int[2];

	//交代される選手の打順
	private int m_ReplaceNo = -1;

	//選手ステータス
	[SerializeField]
	private GameObject[] m_StateObject;
	//選手ステータスウィンドウ
	[SerializeField]
	private cCharactorStatus[] m_StateWindow;
	//選手ステータス出現ボタン
	[SerializeField]
	private Button m_StateWindowButton;

	/// <summary>
	/// InitData shows element 0 of m_TitleSprite and m_NowCharaSprite in batter mode and element 1
	/// of each in pitcher mode.
	/// </summary>
	[SerializeField]
	private Image m_TitleObject;
	[SerializeField]
	private Sprite[] m_TitleSprite;
	[SerializeField]
	private Image m_NowCharaObject;
	[SerializeField]
	private Sprite[] m_NowCharaSprite;

	/// <summary>
	/// Instruction text on the background plate, set by InitData to a prompt that differs by mode.
	/// </summary>
	[SerializeField]
	[Header("背景プレートのテキスト")]
	private Text changetext;

	/// <summary>
	/// Indexed by the value AddResultPlate derives from mode and main position, which ranges from 0
	/// to 4.
	/// </summary>
	[SerializeField]
	[Header("背景プレート画像リスト")]
	private Sprite[] positionPlateList;

	//顔画像のレアリティ背景リスト
	[SerializeField]
	[Header("顔画像背景プレート画像リスト")]
	private Sprite[] rarePlateList;

	//レアリティ文字画像リスト
	[SerializeField]
	[Header("レアリティ文字画像リスト")]
	private Sprite[] rareIconList;

	//選手バーを生成する親
	[SerializeField]
	[Header("選手バーを追加する親オブジェクト")]
	private GameObject oyaObj;

	//アニメーションするためのオブジェクト
	[Header("選手のプレートの位置を調整するためのオブジェクト")]
	[SerializeField]
	private GameObject undispListObj;

	//選手プレートを生成する親
	[SerializeField]
	[Header("選手バーを追加する親オブジェクト")]
	private GameObject plateOyaObj;

	//現在選択されているプレート
	private cChangeCharPlate m_NowSelectObj;

	//スタメン決定
	[SerializeField]
	private cPopupController m_GotoNextPopup;

	[SerializeField]
	private cEventLotData m_EventLotData;

	/// <summary>
	/// Receives Back when confirming made no substitution, ChengeSceneChange when it did, and
	/// Switch2 when leaving for the score screen.
	/// </summary>
	[SerializeField]
	private cGameTransition m_GameTransition;

	//顔アイコンの背景・アイコンが選手の状態によって変わったものを取得する
	private cFacePlateSpriteChanger m_FChanger = null;
	/// <summary>
	/// Resolved on first access and cached. It first looks up a scene-specific path, chosen by
	/// whether the next scene is "Main", then a plain "FaceSpriteChanger" object or its "(Clone)"
	/// name. As a last resort it instantiates the prefab from Resources and renames it, so later
	/// Find calls by that name locate it.
	/// </summary>
	private cFacePlateSpriteChanger pFChanger
	{
		get
		{
			if (m_FChanger == null)
			{


				GameObject findObj = null;

				if (cSystem.SceneCtrl.NextSceneName == "Main")
				{
					findObj = GameObject.Find("UI/FaceSpriteChanger");
				}
				else
				{
					findObj = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
				}

				if (findObj != null)
				{
					m_FChanger = findObj.GetComponent<cFacePlateSpriteChanger>();
				}
				else
				{
					findObj = GameObject.Find("FaceSpriteChanger");
					if (findObj == null)
					{
						findObj = GameObject.Find("FaceSpriteChanger(Clone)");
					}

					if (findObj != null)
					{
						m_FChanger = findObj.GetComponent<cFacePlateSpriteChanger>();
					}
					else
					{
						GameObject obj = Instantiate(Resources.Load("Prefab/UI/FaceSpriteChanger")) as GameObject;
						if (obj != null)
						{
							obj.name = "FaceSpriteChanger";
							m_FChanger = obj.GetComponent<cFacePlateSpriteChanger>();
						}
					}
				}
			}
			return m_FChanger;
		}
	}

	//SE再生用
	[SerializeField]
	private cSoundMain m_SoundMain;

	/// <summary>
	/// Empty; setup happens in InitData, which other screens call when switching here.
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// データ初期化(他画面→MemberChangeに遷移して呼ばれる)
	/// </summary>
	public void InitData()
	{
		// Resets the touch flags and the drag plate, and allocates the 18-entry working array only
		// on the first call, so later calls reuse the same entries. Order matters: InitTeamData
		// must fill the array before OrderUpdate reads it.
		ChangeDataFlg = false;

		SecondTouchFlg = false;

		TouchActionOKFlg = false;

		cnt = 0;

		m_NowSelectObj = null;

		if (m_ChangeObject != null)
		{
			m_ChangeObject.SetActive(false);
		}

		if (m_MyTeamData == null)
		{
			m_MyTeamData = new cOrderFormData.Parameta[TEAMMEMBER_MAX];
		}

		//選手の名前・ポジションを非選択状態に
		for (int i = 0; i < m_OrderPosition.Length; i++)
		{
			m_OrderPosition[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		for (int i = 0; i < m_OrderNamePlate.Length; i++)
		{
			m_OrderNamePlate[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		for (int i = 0; i < m_OrderName.Length; i++)
		{
			m_OrderName[i].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}

		for (int i = 0; i < m_SubNamePlate.Length; i++)
		{
			m_SubNamePlate[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		for (int i = 0; i < m_SubName.Length; i++)
		{
			m_SubName[i].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}

		for (int i = 0; i < m_SubOrderObject.Length; i++)
		{
			m_SubOrderObject[i].SetActive(false);
		}

		//一時保持データを初期化
		InitTeamData();

		//オーダーを更新
		OrderUpdate();

		// Reinitialises touch state after InitTeamData; m_TouchNo[0] is then set below to the
		// replaced player, so OrderOK_Release knows whom to swap out.
		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;
		m_TouchNo[1] = -1;

		m_StateObject[1].SetActive(false);

		m_ButtonBaseBoll.OnSetUseFlg(false);

		m_HelpWindow.SetActive(false);
		
		if (m_ChangeObject != null)
		{
			m_ChangeImage = m_ChangeObject.GetComponent<Image>();
		}

		if (m_StateWindowButton != null)
		{
			m_StateWindowButton.enabled = true;
		}

		if (m_GameMain != null)
		{
			cBaseBallMain.Count count = m_GameMain.GetGameData().m_Count;
			if (count != null)
			{
				int player = 0;
				// Inning parity against the player's team index decides the side. For example,
				// with playerteam 1, inning 3 gives 3 % 2 == 1, so the player is batting and
				// batter mode is used; inning 4 gives pitcher mode.
				if (count.ining % 2 == cGlobalData.playerteam)
				{

					//プレイヤーの攻撃(代打がテーマ)
					mode = eChangeMode.BATTER;

					// Team 0 takes the current batter's slot from topbatter and team 1 from
					// botbatter.
					if (cGlobalData.playerteam == 0)
					{
						player = count.topbatter;
					}
					else
					{
						player = count.botbatter;
					}

					SetSprite( m_TitleObject, m_TitleSprite[0] );
					SetSprite( m_NowCharaObject, m_NowCharaSprite[0] );


					m_TouchNo[0] = player;
					cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[player].charactorid);
					if (para != null)
					{
						bool iseff = false;
						// The item effect icon is shown only when itemEffectShiaiStatusUp is
						// nonzero and kousienShiaiChuFlg is set; AddResultPlate repeats the same
						// test.
						if( cGlobalData.itemEffectShiaiStatusUp != 0 && cGlobalData.kousienShiaiChuFlg ){
							iseff = true;
						}
						m_StateWindow[0].SetActiveItemEffectIcon( iseff );
						m_StateWindow[0].SetStatusDataItem(para, iseff );
						m_StateWindow[0].UpdateStatusWindow();
						m_StateObject[0].SetActive(true);
					}
					changetext.text = "代打起用する選手を選択してください。";
				}
				else
				{
					//サーバーの攻撃

					mode = eChangeMode.PITCHER;
					// In pitcher mode the slot to replace comes from SearchPicherNo on team 0
					// rather than from the count.
					player = cGlobalData.gameTeamData[0].SearchPicherNo();

					if (!m_GameMain.CheckPitcherChange())
					{
					}

					SetSprite( m_TitleObject, m_TitleSprite[1] );
					SetSprite( m_NowCharaObject, m_NowCharaSprite[1] );

					m_TouchNo[0] = player;
					cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[player].charactorid);
					if (para != null)
					{
						bool iseff = false;
						if( cGlobalData.itemEffectShiaiStatusUp != 0 && cGlobalData.kousienShiaiChuFlg ){
							iseff = true;
						}
						m_StateWindow[0].SetActiveItemEffectIcon( iseff );
						m_StateWindow[0].SetStatusDataItem(para, iseff );
						m_StateWindow[0].UpdateStatusWindow();
						m_StateObject[0].SetActive(true);
					}

					changetext.text = "交代する選手を選択してください。";
				}

			
				// Kept so Member_Release can restore m_TouchNo[0] after a drag is abandoned.
				m_ReplaceNo = player;

				//試合データをリセットしておく
				for (int i = 0; i < TEAMMEMBER_MAX; i++)
				{
					// In lineup slots only the replaced player's name button stays active and at
					// full brightness. Other names and all position buttons are disabled and
					// greyed to 0.5, so no lineup swap can start except with this player.
					if (i < ORDERMEMBER_MAX)
					{
						if (i == player)
						{
							//プレイヤーなら名前とか印を明るくする
							m_OrderNamePlateButton[i].SetActive(true);
							m_OrderNamePlate[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						}
						else
						{
							m_OrderNamePlateButton[i].SetActive(false);
							m_OrderNamePlate[i].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						}
						//控え以外なら暗く
						m_OrderPositionButton[i].SetActive(false);
						m_OrderPosition[i].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

					}
					else
					{
						// Bench slots are enabled only while the global order still marks them
						// with changeflg; the UI index is i minus 9, so entry 12 drives bench
						// element 3.
						if (cGlobalData.gameTeamData[0].order[i].changeflg)
						{
							m_SubNamePlate[i - ORDERMEMBER_MAX].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
							m_SubNamePlateButton[i - ORDERMEMBER_MAX].SetActive(true);
						}
						else
						{
							m_SubNamePlate[i - ORDERMEMBER_MAX].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

							m_SubNamePlateButton[i - ORDERMEMBER_MAX].SetActive(false);
						}
					}
				}

				//表示の初期化
				OnDestroyPlayerPlateObj();

				//代打、代走の表示を行う
				for (int i = 0; i < m_MyTeamData.Length; i++)
				{
					// Old plates were cleared just before, so repeated InitData calls do not stack
					// duplicates. One selectable plate is then created per flagged entry, using
					// battingorder rather than the array index to decide that it is a bench
					// player.
					if (m_MyTeamData[i].battingorder >= ORDERMEMBER_MAX && m_MyTeamData[i].changeflg == true)
					{
						cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[i].charactorid);
						if (para != null)
						{
							AddResultPlate(para);
						}
					}
				}
			}
		}
	}

	// 更新処理
	void Update()
	{
		// Redraws happen only here; the handlers just set ChangeDataFlg.
		if (ChangeDataFlg)
		{
			OrderUpdate();
			ChangeDataFlg = false;
		}

		//ステータスウィンドウを開くボタンを押せる状態を開放する
		if (TouchActionOKFlg)
		{
			// After a drop or cancel sets TouchActionOKFlg with cnt at 0, this check sees cnt 0, 1
			// and 2 on the first three frames and 3 on the fourth. On that frame it re-enables the
			// status-window button and stops counting.
			if (cnt > 2)
			{
				if (m_StateWindowButton != null)
				{
					m_StateWindowButton.enabled = true;
				}

				TouchActionOKFlg = false;
			}

			cnt++;
		}

	}

	/// <summary>
	/// 各オーダーと制御
	/// </summary>
	private void InitTeamData()
	{
		// Copies battingorder, charactorid, mainposition and changeflg from each global order
		// entry into the working array, creating missing entries, so edits stay on a copy until
		// PopupOK_Press commits them. It also clears both touch slots and hides both status
		// windows.
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			if (m_MyTeamData[i] == null)
			{
				m_MyTeamData[i] = new cOrderFormData.Parameta();
			}

			m_MyTeamData[i].battingorder = cGlobalData.gameTeamData[0].order[i].battingorder;
			m_MyTeamData[i].charactorid = cGlobalData.gameTeamData[0].order[i].charactorid;
			m_MyTeamData[i].mainposition = cGlobalData.gameTeamData[0].order[i].mainposition;
			m_MyTeamData[i].changeflg = cGlobalData.gameTeamData[0].order[i].changeflg;
		}

		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;
		m_TouchNo[0] = -1;
		m_TouchNo[1] = -1;

		m_StateObject[0].SetActive(false);
		m_StateObject[1].SetActive(false);

		if (m_StateWindowButton != null)
		{
			m_StateWindowButton.enabled = true;
		}

	}

	/// <summary>
	/// オーダー表示を更新
	/// </summary>
	private void OrderUpdate()
	{
		// Places each entry by its battingorder rather than its array index. Values below 9 fill
		// the lineup name, name plate and position icon; higher values fill the bench name and
		// plate and show that bench row. An entry whose ID is not found is logged and its row is
		// left unchanged.
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			int battingorder = m_MyTeamData[i].battingorder;
			cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[i].charactorid);
			if (para != null)
			{
				if (battingorder < ORDERMEMBER_MAX)
				{
					m_OrderName[battingorder].text = para.GetFamilyName();
					m_OrderNamePlate[battingorder].sprite = m_OrderData.GetNamePlateSprite(para.mainposition);
					m_OrderPosition[battingorder].sprite = m_OrderData.GetPositionSprite(m_MyTeamData[i].mainposition);
				}
				else if (battingorder >= ORDERMEMBER_MAX)
				{
					m_SubName[battingorder - ORDERMEMBER_MAX].text = para.GetFamilyName();
					m_SubNamePlate[battingorder - ORDERMEMBER_MAX].sprite = m_OrderData.GetNamePlateSprite(para.mainposition);
					m_SubOrderObject[battingorder - ORDERMEMBER_MAX].SetActive(true);
				}
			}
			else
			{
				Debug.Log("charadata None :: i = " + i + " :: id = " + m_MyTeamData[i].charactorid);
			}
		}
	}

	/// <summary>
	/// オーダーを、選手交代を行う前の状態に戻す
	/// </summary>
	private void OrderReset()
	{
		// Restores the four copied fields from the global order into the existing entries, undoing
		// every swap, and defers the redraw to the next Update.
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			m_MyTeamData[i].battingorder = cGlobalData.gameTeamData[0].order[i].battingorder;
			m_MyTeamData[i].charactorid = cGlobalData.gameTeamData[0].order[i].charactorid;
			m_MyTeamData[i].mainposition = cGlobalData.gameTeamData[0].order[i].mainposition;
			m_MyTeamData[i].changeflg = cGlobalData.gameTeamData[0].order[i].changeflg;
		}

		ChangeDataFlg = true;
	}

	/// <summary>
	/// OKボタン放す(履歴用)
	/// </summary>
	public void OrderOK_Release()
	{
		//ボールを戻す
		if ( m_ButtonBaseBoll != null )
		{
			// After releasing the button effect, the following lines swap the bench entry in
			// m_TouchNo[1], set by OnDataSelect, with the replaced player in m_TouchNo[0], and
			// commit at once through PopupOK_Press.
			m_ButtonBaseBoll.Release();
		}

		//オーダーを書き換える
		//キャラID1≧キャラID2になるはず
		cOrderFormData.ChangeData(m_MyTeamData, m_TouchNo[1], m_TouchNo[0], true);

		PopupOK_Press();

	}

	/// <summary>
	/// OKボタン放さない(履歴用)
	/// </summary>
	public void OrderOK_DontRelease()
	{
		//ボールを戻す
		if (m_ButtonBaseBoll != null)
		{
			// Visual release only; the working order is neither changed nor committed.
			m_ButtonBaseBoll.Release();
		}
	}

	/// <summary>
	/// 履歴用
	/// </summary>
	public void OrderOK_Press()
	{

		//ボールの押され演出を行う
		if (m_ButtonBaseBoll != null)
		{
			m_ButtonBaseBoll.Press();
		}
	}

	/// <summary>
	/// オーダー戻す(履歴用)
	/// </summary>
	public void Reset_Release()
	{
		//ボールを戻す
		if (m_ButtonReset != null)
		{
			// The order is reset only when a reset button is assigned, because OrderReset sits
			// inside the null check.
			m_ButtonReset.Release();
			OrderReset();
		}
	}

	/// <summary>
	/// 履歴用
	/// </summary>
	public void Reset_DontRelease()
	{
		//ボールを戻す
		if (m_ButtonReset != null)
		{
			m_ButtonReset.Release();
		}
	}

	/// <summary>
	/// 履歴用
	/// </summary>
	public void Reset_Press()
	{

		//ボールの押され演出を行う
		if (m_ButtonReset != null)
		{
			m_ButtonReset.Press();
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public void OnBack()
	{
		// The working copy is reset before asking, so confirming the popup commits the order as it
		// stood on entry; cancel runs an empty callback.
		OrderReset();
		if (m_GotoNextPopup != null)
		{
			string caption = string.Empty;
			caption = "オーダーを変更せずに\n試合に復帰してよろしいでしょうか？";

			m_GotoNextPopup.OnPopupOpenOKCancel(
				caption,
				new cPopupController.CallBackButton(this.PopupOK_Press),
				new cPopupController.CallBackButton(this.PopupCancel_Press));
		}

	}

	/// <summary>
	/// スコア画面へ移動
	/// </summary>
	public void OnGotoScore()
	{
		// Discards edits before leaving for the score screen.
		OrderReset();

		//スタメン決定で画面移動
		if (m_ScoreMain != null && m_GameMain != null)
		{
			cBaseBallMain.Count count = m_GameMain.GetGameData().m_Count;
			if (count != null)
			{
				// The same inning-parity test as in InitData selects the score window's batter or
				// pitcher mode.
				if (count.ining % 2 == cGlobalData.playerteam)
				{
					m_ScoreMain.SetWindowMode(cScoreMain.eChangeMode.TIME_BATTER);
				}
				else
				{
					m_ScoreMain.SetWindowMode(cScoreMain.eChangeMode.TIME_PITCHER);
				}

				string player = string.Empty;
				string comp = string.Empty;
				cTeamData playerdata = null;
				cTeamData compdata = null;

				// The player's team is gameTeamData[playerteam] and the opponent is the other
				// entry; names and data are passed in that order.
				if (cGlobalData.playerteam == 0)
				{
					player = cGlobalData.gameTeamData[0].teamname;
					comp = cGlobalData.gameTeamData[1].teamname;
					playerdata = cGlobalData.gameTeamData[0];
					compdata = cGlobalData.gameTeamData[1];
				}
				else
				{
					player = cGlobalData.gameTeamData[1].teamname;
					comp = cGlobalData.gameTeamData[0].teamname;
					playerdata = cGlobalData.gameTeamData[1];
					compdata = cGlobalData.gameTeamData[0];
				}

				m_ScoreMain.SetScoreBord(count, player, comp);
				m_ScoreMain.SetOrderData(count, playerdata, compdata);
			}

		}

		//変数を戻してから画面遷移
		m_GameTransition.Switch2();

	}


	/// <summary>
	/// オーダー表示用ポップアップのOK
	/// </summary>
	public void PopupOK_Press()
	{
		// The first pass checks bench entries 9 to 17 that are still flagged changeflg against the
		// global lineup IDs in slots 0 to 8, which are not yet overwritten. Each match counts as a
		// substitution: the working entry at the matched slot j gives the character reported to
		// m_GameMain, the bench entry's flag is cleared, and flg records the change.
		bool flg = false;
		for (int i = ORDERMEMBER_MAX; i < TEAMMEMBER_MAX; i++)
		{
			if (m_MyTeamData[i].changeflg)
			{
				for (int j = 0; j < ORDERMEMBER_MAX; j++)
				{
					if (m_MyTeamData[i].charactorid == cGlobalData.gameTeamData[0].order[j].charactorid)
					{

						//変更した場合は
						// ゲームマネージャから、交代した人のデータを把握
						cCharactorData.Parameta baseData = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[j].charactorid);

						if (mode == eChangeMode.PITCHER)
						{
							//交代を知らせるための表示フラグを立てる
							m_GameMain.SetPitcherChange(baseData);
						}
						else if (mode == eChangeMode.BATTER)
						{
							m_GameMain.SetBatterChange();
							m_GameMain.SetBatterChengeData(baseData);
						}

						flg = true;
						m_MyTeamData[i].changeflg = false;
					}
				}
			}
		}

		// The second pass writes battingorder, charactorid and changeflg of every working entry
		// back to the global order.
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			cGlobalData.gameTeamData[0].order[i].battingorder = m_MyTeamData[i].battingorder;
			// This check must run before the ID is overwritten: in pitcher mode the outgoing
			// lineup ID of any changed slot is handed to SetBeforePitcherID.
			if (cGlobalData.gameTeamData[0].order[i].charactorid != m_MyTeamData[i].charactorid
				&& mode == eChangeMode.PITCHER && i < ORDERMEMBER_MAX)
			{
				m_GameMain.SetBeforePitcherID( cGlobalData.gameTeamData[0].order[i].charactorid );
			}

			cGlobalData.gameTeamData[0].order[i].charactorid = m_MyTeamData[i].charactorid;
			cGlobalData.gameTeamData[0].order[i].changeflg = m_MyTeamData[i].changeflg;

		}

		//ここで顔が被っていた場合は「サブ」のポジションとして記憶する
		cGlobalData.gameTeamData[0].SetRealPosition();

		// With no substitution the transition simply goes back; otherwise it runs the change
		// scene.
		if (flg == false)
		{
			m_GameTransition.Back();

		}
		else
		{
			m_GameTransition.ChengeSceneChange();
		}

	}

	/// <summary>
	/// オーダー表示用ポップアップのキャンセル
	/// </summary>
	public void PopupCancel_Press()
	{
	}

	/// <summary>
	/// 表示ウィンドウ切り替え
	/// </summary>
	public void ChangeWindow()
	{
		// Switches the content of the first status window, but only while it is visible.
		if (m_StateWindow[0] != null)
		{
			if (m_StateObject[0].activeSelf)
			{
				m_StateWindow[0].StatusChange();
			}
		}
	}

	/// <summary>
	/// 名前から離した
	/// </summary>
	public void Member_Release(int no)
	{
		// Ends a drag by restoring the full colour of whatever m_TouchNo[0] marked, chosen by
		// range: 20 and up is a position icon, 0 to 8 a lineup name, and anything else a bench
		// name at index minus 9.
		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

		if (m_TouchNo[0] >= POSITION_START)
		{
			m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else if (m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX)
		{
			m_OrderNamePlate[m_TouchNo[0]].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_OrderName[m_TouchNo[0]].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}
		else if (m_TouchNo[0] >= 0)
		{
			int num = m_TouchNo[0] - ORDERMEMBER_MAX;
			m_SubNamePlate[num].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_SubName[num].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}

		// m_TouchNo[0] goes back to the replaced player, so a later OK still swaps against that
		// slot; OnDataSelect with null deselects the current plate and disables OK.
		m_TouchNo[0] = m_ReplaceNo;
		OnDataSelect(null, 0);
		m_ChangeObject.SetActive(false);
	}

	/// <summary>
	/// 名前から離さない
	/// </summary>
	public void Member_DontRelease(int no)
	{
		// While a target is hovered, this only restores colours and hides the drag plate. It keeps
		// the touch state for Member_Drop and returns before the full cancel below.
		if (m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT)
		{
			//一回目のタッチが確定している場合は2回目のタッチ処理が無効
			if (SecondTouchFlg)
			{

				Debug.Log("Member_DontRelease :: SecondTouchFlg = true");

				if (m_TouchNo[0] >= POSITION_START)
				{
					m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				else if (m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX)
				{
					m_OrderNamePlate[m_TouchNo[0]].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					m_OrderName[m_TouchNo[0]].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				}
				else if (m_TouchNo[0] >= 0)
				{
					int num = m_TouchNo[0] - ORDERMEMBER_MAX;
					m_SubNamePlate[num].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					m_SubName[num].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				}
				m_ChangeObject.SetActive(false);
			}

			return;
		}

		// Full cancel: touch state is cleared, the windows are hidden, and the countdown in Update
		// starts to re-enable the status-window button.
		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

		if (m_TouchNo[0] >= POSITION_START)
		{
			m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else if (m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX)
		{
			m_OrderNamePlate[m_TouchNo[0]].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_OrderName[m_TouchNo[0]].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}
		else if (m_TouchNo[0] >= 0)
		{
			int num = m_TouchNo[0] - ORDERMEMBER_MAX;
			m_SubNamePlate[num].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_SubName[num].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}
		m_TouchNo[0] = -1;
		m_ChangeObject.SetActive(false);

		m_StateObject[1].SetActive(false);

		m_HelpWindow.SetActive(false);

		TouchActionOKFlg = true;
		cnt = 0;
	}

	/// <summary>
	/// 名前を触っている
	/// </summary>
	public void Member_Press(int no)
	{

		//タッチ記録なしならバッターを記録
		if (m_TouchEventOrder == eTOUCH_EVENT.DONTTOUCH)
		{
			// A new drag starts only from DONTTOUCH, so presses during an active drag are ignored.
			SecondTouchFlg = true;

			m_TouchEventOrder = eTOUCH_EVENT.FIRST_TOUCH;
			m_TouchNo[0] = no;
			m_TouchNo[1] = -1;

			//ステータスウィンドウを開くボタンを押せなくする
			if (m_StateWindowButton != null)
			{
				m_StateWindowButton.enabled = false;
			}

			// The touch number may carry the 20 offset; no2 strips it to index the working array,
			// so no 23 reads entry 3.
			int no2 = no;

			if (no2 >= POSITION_START)
			{
				no2 -= POSITION_START;
			}

			cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[no2].charactorid);

			// Member drags (0 to 17) show the name plate sprite and family name and fade the
			// source row to alpha 0.5. Position drags (20 and up) show the position sprite with
			// empty text and fade the icon.
			if (no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX)
			{
				m_ChangeObject.SetActive(true);
				if (para != null)
				{
					if (m_ChangeImage != null)
					{
						m_ChangeImage.sprite = m_OrderData.GetNamePlateSprite(para.mainposition);
						m_ChangeImage.SetNativeSize();
					}

					if (m_ChangeText != null)
					{
						m_ChangeText.text = para.GetFamilyName();
					}
				}


				if (no >= 0 && no < ORDERMEMBER_MAX)
				{
					m_OrderNamePlate[no].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
					m_OrderName[no].color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
				}
				else if (no >= 0)
				{
					int num = no - ORDERMEMBER_MAX;
					m_SubNamePlate[num].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
					m_SubName[num].color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
				}
			}
			else if (no >= POSITION_START && m_TouchNo[0] >= POSITION_START)
			{
				m_ChangeObject.SetActive(true);
				if (para != null)
				{
					if (m_ChangeImage != null)
					{
						m_ChangeImage.sprite = m_OrderData.GetPositionSprite(m_MyTeamData[no2].mainposition);
						m_ChangeImage.SetNativeSize();
					}

					if (m_ChangeText != null)
					{
						m_ChangeText.text = "";
					}
				}
				m_OrderPosition[no - POSITION_START].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			}

			// Fills status window 0 with the dragged character, redrawing it only if already
			// visible, then shows it and hides the target window.
			if (para != null)
			{
				m_StateWindow[0].SetStatusData(para);

				if (m_StateObject[0].activeSelf)
				{
					m_StateWindow[0].UpdateStatusWindow();
				}
			}
			m_StateObject[0].SetActive(true);
			m_StateObject[1].SetActive(false);

			m_HelpWindow.SetActive(false);
		}
	}

	/// <summary>
	/// その地点で指を離す
	/// </summary>
	public void Member_Drop(int no)
	{
		//ターゲットに選手をドロップ
		//オーダーなら交換、代打なら別BOXに
		//ポジションならポジを交換
		if (m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT)
		{
			// Member-to-member drop, with both indices required to be in 0 to 17. The swap is
			// flagged as a lineup change only when both are lineup slots: dragging 2 onto 5 passes
			// true, while 10 onto 5 passes false.
			if (no < TEAMMEMBER_MAX && no >= 0 && m_TouchNo[0] < TEAMMEMBER_MAX && m_TouchNo[0] >= 0)
			{
				bool changeflg = true;

				if (no >= ORDERMEMBER_MAX || m_TouchNo[0] >= ORDERMEMBER_MAX)
				{
					changeflg = false;
				}

				cOrderFormData.ChangeData(m_MyTeamData, no, m_TouchNo[0], changeflg);

				// Restores the source row's colour; the target row was never dimmed.
				if (m_TouchNo[0] < ORDERMEMBER_MAX)
				{
					m_OrderNamePlate[m_TouchNo[0]].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					m_OrderName[m_TouchNo[0]].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				}
				else
				{
					int num = m_TouchNo[0] - ORDERMEMBER_MAX;
					m_SubNamePlate[num].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					m_SubName[num].color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				}

				//音楽を鳴らさない場合はnull
				if (m_GameMain != null)
				{
					m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_001);
				}

				ChangeDataFlg = true;
			}
			else if (no >= POSITION_START && m_TouchNo[0] >= POSITION_START)
			{
				// Position-to-position drop: both offsets are stripped first, so dragging icon 24
				// onto icon 21 calls ChangePosition with 1 and 4.
				int num1 = no;
				if (num1 >= POSITION_START)
				{
					num1 -= POSITION_START;
				}

				int num2 = m_TouchNo[0];
				if (num2 >= POSITION_START)
				{
					num2 -= POSITION_START;
				}

				cOrderFormData.ChangePosition(m_MyTeamData, num1, num2);

				//音楽を鳴らさない場合はnull
				if (m_GameMain != null)
				{
					m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_001);
				}

				m_OrderPosition[num2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

				ChangeDataFlg = true;
			}

			// Any drop in SECOND_SELECT ends the drag and starts the re-enable countdown,
			// including a name dropped on a position icon, which changes nothing.
			m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;
			m_TouchNo[0] = -1;
			m_TouchNo[1] = -1;

			m_ChangeObject.SetActive(false);

			m_StateObject[1].SetActive(false);

			m_HelpWindow.SetActive(false);
			TouchActionOKFlg = true;
			cnt = 0;
		}
	}

	/// <summary>
	/// Hovering a slot during FIRST_TOUCH turns it into the drop target (SECOND_SELECT) and shows
	/// its status in window 1.
	/// </summary>
	public void Member_PointerEnter(int no)
	{
		if (m_TouchEventOrder == eTOUCH_EVENT.FIRST_TOUCH)
		{
			if (no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX)
			{
				// Bench-to-bench pairs are refused: a lineup source accepts any other member, but
				// a bench source accepts only a lineup target. So 10 onto 3 is accepted, while 10
				// onto 12 is not.
				if (m_TouchNo[0] != no)
				{
					//控えから控えの場合は入れ替えできないから
					if (m_TouchNo[0] < ORDERMEMBER_MAX || (m_TouchNo[0] >= ORDERMEMBER_MAX && no < ORDERMEMBER_MAX))
					{
						m_TouchEventOrder = eTOUCH_EVENT.SECOND_SELECT;

						Debug.Log("PointerEnter :: no = " + no);
						m_TouchNo[1] = no;

						int no2 = no;
						cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[no2].charactorid);
						m_StateWindow[1].SetStatusData(para);
						m_StateObject[1].SetActive(true);
					}
				}
			}
			else if (no >= POSITION_START && m_TouchNo[0] >= POSITION_START)
			{
				// Position icons pair only with other position icons, and never with themselves.
				if (m_TouchNo[0] != no)
				{
					if (m_TouchNo[0] >= POSITION_START)
					{
						m_TouchEventOrder = eTOUCH_EVENT.SECOND_SELECT;

						Debug.Log("PointerEnter :: no = " + no);
						m_TouchNo[1] = no;

						int no2 = no - POSITION_START;
						cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[no2].charactorid);
						m_StateWindow[1].SetStatusData(para);
						m_StateObject[1].SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving the target returns to FIRST_TOUCH and clears the target, so a drop made after that
	/// does nothing.
	/// </summary>
	public void Member_PointerExit(int no)
	{


		//2回目の場所から外れた時であって、初動の場所に触れていること
		if (m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT)
		{
			m_TouchEventOrder = eTOUCH_EVENT.FIRST_TOUCH;
			if (SecondTouchFlg)
			{
				Debug.Log("PointerExit :: no = " + no);
			}
			m_TouchNo[1] = -1;
			m_StateObject[1].SetActive(false);
		}

	}

	/// <summary>
	/// タッチしているオブジェクトを移動させる
	/// </summary>
	public void SetDragEventPosition(Vector2 vec)
	{

		// The drag plate follows the pointer whenever a touch is active; its RectTransform is
		// looked up once and cached.
		if (m_TouchEventOrder != eTOUCH_EVENT.DONTTOUCH)
		{

			if (rect_transform == null)
			{
				rect_transform = m_ChangeObject.GetComponent<RectTransform>();
			}

			if (rect_transform != null)
			{
				rect_transform.position = vec;
			}
		}
	}


	/// <summary>
	/// 戻ろうとしたときにわいわい呼ばれる
	/// 選手交代
	/// </summary>
	public void ResetEventLotData()
	{
		//代打アニメのUIのオブジェクトがあったので再生開始
		if (m_EventLotData != null)
		{
			// Each call is null-guarded, so either effect can be left unassigned.
			m_EventLotData.Switch1();
		}

		if (m_SoundMain != null)
		{
			m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_019);
		}
	}

	/// <summary>
	/// For each given entry whose mainposition differs from its character's own main position, this
	/// finds that character's working index. It then swaps it with the first flagged bench entry
	/// whose character has the required main position and clears that entry's flag. Results are
	/// written to the global order and shown.
	/// </summary>
	public void AutoMemberChange(cOrderFormData.Parameta[] _paramArray)
	{

		//先発が無い場合に打順を自動で変更する
		for (int i = 0; i < _paramArray.Length; i++)
		{

			//戻す予定無い場合は関係ないので他の選手は走査する必要なし
			cCharactorData.Parameta para = cGlobalData.gameTeamData[0].GetCheckID(_paramArray[i].charactorid);
			// Entries already playing their character's main position need no replacement.
			if (_paramArray[i].mainposition == para.mainposition)
			{
				continue;
			}

			//入れ替えられる選手の座標
			int touchSubNo = 0;
			// If the ID appears more than once, the last matching working entry wins.
			for (int j = 0; j < m_MyTeamData.Length; j++)
			{
				if (_paramArray[i].charactorid == m_MyTeamData[j].charactorid)
				{
					touchSubNo = j;
				}
			}

			for (int key = 0; key < m_MyTeamData.Length; key++)
			{
				if (m_MyTeamData[key].battingorder >= ORDERMEMBER_MAX && m_MyTeamData[key].changeflg)
				{
					cCharactorData.Parameta findpara = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[key].charactorid);
					//候補の選手のポジション
					//入れ替えられる選手が守っているポジション
					if (findpara.mainposition == _paramArray[i].mainposition)
					{
						cOrderFormData.ChangeData(m_MyTeamData, touchSubNo, key, false);
						m_MyTeamData[key].changeflg = false;
						break;
					}
				}
			}
		}

		// Writes battingorder, charactorid and changeflg for all 18 entries back to the global
		// order.
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			cGlobalData.gameTeamData[0].order[i].battingorder = m_MyTeamData[i].battingorder;
			cGlobalData.gameTeamData[0].order[i].charactorid = m_MyTeamData[i].charactorid;
			cGlobalData.gameTeamData[0].order[i].changeflg = m_MyTeamData[i].changeflg;
		}


		OrderUpdate();
	}

	/// <summary>
	/// ページに遷移せずにAIで選手ポジションを決めるだけのやつ
	/// </summary>
	public cCharactorData.Parameta AutoMemberChange_Pitcher()
	{
		// Allows calls without opening the screen; InitData fills the working array on first use.
		if (m_MyTeamData == null)
		{
			InitData();
		}

		int topPicherKey = cGlobalData.gameTeamData[0].SearchPicherNo();

		cCharactorData.Parameta para = null;

		//ピッチャー以外が投げてる場合は引く場合は交代する
		for (int key = 0; key < m_MyTeamData.Length; key++)
		{

			// Looks for the first flagged bench entry that has a found character, an id above 0
			// and mainposition 1. That entry is swapped into the slot from SearchPicherNo and its
			// flag is cleared. para is nulled after every rejected candidate, so it is non-null
			// after the loop only when a swap happened.
			if (m_MyTeamData[key].battingorder >= ORDERMEMBER_MAX && m_MyTeamData[key].changeflg)
			{
				para = cGlobalData.gameTeamData[0].GetCheckID(m_MyTeamData[key].charactorid);

				if (para == null)
				{
					continue;
				}

				if (para.id <= 0)
				{
					para = null;
					continue;
				}

				if (para.mainposition == 1)
				{
					cOrderFormData.ChangeData(m_MyTeamData, topPicherKey, key, false);
					m_MyTeamData[key].changeflg = false;
					break;
				}

				para = null; //ピッチャー系～IDチェックだけではエラー処理になっていないため
			}
		}

		//交代が無い場合は何もしない
		if (para == null)
		{
			// No swap: returns null and leaves the global order untouched.
			return para;
		}

		//交代があった場合は発生する
		for (int i = 0; i < m_MyTeamData.Length; i++)
		{
			// A swap happened: commit to the global order, recompute real positions, refresh, and
			// return the incoming character's data.
			cGlobalData.gameTeamData[0].order[i].battingorder = m_MyTeamData[i].battingorder;
			cGlobalData.gameTeamData[0].order[i].charactorid = m_MyTeamData[i].charactorid;
			cGlobalData.gameTeamData[0].order[i].changeflg = m_MyTeamData[i].changeflg;
		}

		cGlobalData.gameTeamData[0].SetRealPosition();

		OrderUpdate();

		return para;

	}

	/// <summary>
	/// Null-tolerant sprite setter that also resizes the image to the sprite's native size.
	/// </summary>
	private void SetSprite(Image img,Sprite _sprite)
	{
		if (img != null) {
			img.sprite = _sprite;
			img.SetNativeSize ();
		}
	}



	/// <summary>
	/// プレート選択されたときの
	/// </summary>
	public void OnDataSelect(cChangeCharPlate plate, int charaID)
	{
		//前選択を解除
		if (m_NowSelectObj != null)
		{
			// Only one plate is selected at a time; the previous one is told to unselect first.
			m_NowSelectObj.UnSelect();
			m_NowSelectObj = null;
		}


		//選択を入れたらボタンを押せる状態に
		if (plate != null)
		{

			//ボタンが正しいデータに移り変わるように記録
			for (int i = 0; i < m_MyTeamData.Length; i++)
			{
				// Maps the plate's character ID to its first matching working index, stored as the
				// swap partner in m_TouchNo[1]; OK is enabled only when a match is found.
				if (m_MyTeamData[i].charactorid == charaID)
				{
					m_TouchNo[1] = i;
					m_ButtonBaseBoll.OnSetUseFlg(true);
					break;
				}
			}
		}
		else
		{
			//選択解除
			m_ButtonBaseBoll.OnSetUseFlg(false);
		}


		// Stored even when null, so a null call clears the selection.
		m_NowSelectObj = plate;
	}

	/// <summary>
	/// Creates one bench plate from the ChangeCharPlate prefab for the given character. It fills
	/// the plate's status, position plate, rarity face frame, name plate, tension, injury and item
	/// icons; null input is logged and ignored.
	/// </summary>
	public void AddResultPlate(cCharactorData.Parameta _para)
	{
		// エラー
		if (_para == null) {
			Debug.LogError ("AddResultPlate Error");
			return;
		}

		GameObject obj = Instantiate (Resources.Load ("Prefab/UI/ChangeCharPlate")) as GameObject;
		if (obj != null && oyaObj != null) {

			cChangeCharPlate plate = obj.GetComponentInChildren<cChangeCharPlate>();

			if (plate) {

				plate.Init ();

				//あとからアイテムを使うために選手ステータスに応じてアイコンが浮かび上がる演出を使いたいためbool値をが変更の確認
				bool isactive = false;
				if( cGlobalData.itemEffectShiaiStatusUp != 0 && cGlobalData.kousienShiaiChuFlg ){
					isactive = true;
				}

				//各種代入
				plate.SetPlayerDataItem(_para, isactive);
				plate.SetMemberChange(this);
				// ポジション
				int pos = _para.mainposition;
				int posIconParam = 0;
				// Pitcher mode always uses plate 4 and status layout 0. In batter mode, main
				// position 1 maps to 0, 2 to 1, 3 to 6 to 2, and 7 to 9 to 3, while any other
				// value keeps 0; for example, position 5 selects positionPlateList[2].
				if (mode == eChangeMode.PITCHER)
				{
					posIconParam = 4;
					plate.DispStatusObject (0);
				}
				else if (mode == eChangeMode.BATTER)
				{
					switch (pos)
					{
					case 1:
						{
							posIconParam = 0;
							break;
						}

					case 2:
						{
							posIconParam = 1;
							break;
						}

					case 3:
					case 4:
					case 5:
					case 6:
						{
							posIconParam = 2;
							break;
						}

					case 7:
					case 8:
					case 9:
						{
							posIconParam = 3;
							break;
						}
					}
					plate.DispStatusObject (1);
				}

				if (positionPlateList != null)
				{
					plate.SetPositionPlate(positionPlateList[posIconParam]);
				}

				// レアリティ
				int rareNo = cGlobalData.GetRareNo(_para.rare);

				// キャラクター顔画像
				if (pFChanger != null)
				{
					// The index from cGlobalData.GetRareNo selects both the face backing and the
					// rarity icon; this step is skipped if no changer can be found or created.
					plate.ChangeFaceBaseImage(pFChanger.GetRarePlate(rareNo), pFChanger.GetRareIcon(rareNo));
				}


				// おなまえプレート
				plate.SetNamePlate(m_OrderData.GetNamePlateSprite_Order(_para.mainposition));


				
				//テンションアイコンマスター用　～ふるさとでさえ4なんだ、スピリット発動さえ4で発動しちゃうから物理的に4にします
				int tensionNo = _para.tension;

				// Tension is clamped to the range 0 to 4 before choosing the icon, so -1 shows
				// icon 0.
				if (tensionNo > 4)
				{
					tensionNo = 4;
				}
				else if (tensionNo < 0)
				{
					tensionNo = 0;
				}
				plate.SetTensionIcon(tensionNo);
				plate.SetTensionUse(false);

				//怪我アイコン
				if (_para.injury == true )
				{
					plate.DispKegaIcon(true);
				}
				else
				{
					plate.DispKegaIcon(false);
				}

				//アイテム効果アイコン 
				if( cGlobalData.itemEffectShiaiStatusUp != 0 && cGlobalData.kousienShiaiChuFlg ){
					plate.DispItemEffectIcon(true);
				}
				else{
					plate.DispItemEffectIcon(false);
				}

			}

			// After reparenting, scale is forced to 1 and local z to 0 so the plate lies flat in
			// its parent.
			obj.SafeSetParent(plateOyaObj);
		
			obj.transform.localScale = Vector3.one;

			var vec = obj.transform.localPosition;
			vec.z = 0;
			obj.transform.localPosition = vec;

			obj.SetActive(true);

		}
	}

	/// <summary>
	/// Destroys every child of both plate parents. Unity defers Destroy to the end of the frame, so
	/// the child lists do not change while these loops run.
	/// </summary>
	public void OnDestroyPlayerPlateObj(){

		foreach (Transform n in oyaObj.transform)
		{
			GameObject.Destroy(n.gameObject);
		}

		foreach (Transform n in plateOyaObj.transform)
		{
			GameObject.Destroy(n.gameObject);
		}
	}
}
