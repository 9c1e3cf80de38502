/*
 * Runs a three-step picker, district then prefecture then school, that works under either a lobby
 * scene or a title scene, and ends by saving a school name for the player. A district button shows
 * one prefecture group; a prefecture button stores its id and asks the server for that
 * prefecture's schools. Server replies come back through Notify, which stores the payload and
 * hands it to ConnectSuccess; that loads the data into m_PrfSchoolName and builds the paged name
 * list. Picking or keeping a name opens a rename popup. Typed text is trimmed, capped at six
 * characters and checked against an NG-word service, while Update polls the keyboard and the
 * check. Confirming either sends a user edit to the server (lobby) or writes the choice straight
 * into global data (title).
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Library.Common;

public class cDistrictSelectController : cActor {

	//親のController取得
	[SerializeField]
	private cSceneLobby m_SceneLobby;
	/// <summary>
	/// Falls back to the scene controller when the inspector field is empty. Every lobby-or-title
	/// branch below tests this first, so the lobby path wins whenever it is non-null, even if
	/// sceneTitle is also assigned.
	/// </summary>
	private cSceneLobby pSceneLobby{
		get{
			if(m_SceneLobby == null){
				m_SceneLobby = cSystem.SceneCtrl.GetScene<cSceneLobby>();
			}
			return m_SceneLobby;
		}
	}

	/// <summary>
	/// Title-scene owner. Used in the lobby-or-title branches only when pSceneLobby is null, but
	/// read directly by the prefecture tap guard, the keyboard change flag, OnSelectName and
	/// BackToPrefacture_Press.
	/// </summary>
	[SerializeField]
	private cSceneTitle sceneTitle;

	/**********************************************/
	//各オブジェクト
	/**********************************************/
	[HeaderAttribute("レベル別学校名リストベース画像")]
	[SerializeField]
	private Sprite[] m_BaseSprite;
	/// <summary>
	/// Passed with m_BaseSprite to the list controller in InitData.
	/// </summary>
	[SerializeField]
	private Sprite[] m_BaseFrameSprite;
	[HeaderAttribute("地区選択モード/オブジェクト")]
	[SerializeField]
	private GameObject m_DistrictModeObj;
	[SerializeField]
	[HeaderAttribute("学校選択モード/オブジェクト")]
	private GameObject m_SchoolModeObj;
	[SerializeField]
	[HeaderAttribute("地区選択:地方/オブジェクト")]
	private GameObject m_DistrictObj;
	[HeaderAttribute("地区選択:県/オブジェクト")]
	[SerializeField]
	private GameObject m_PrefectureObj;
	/// <summary>
	/// One group of prefecture buttons per district; OnSelectDistrict indexes this array by
	/// district number.
	/// </summary>
	[HeaderAttribute("地域毎のオブジェクト")]
	[SerializeField]
	private GameObject[] m_Prefectures;

	[SerializeField]
	[HeaderAttribute("地区ボタン")]
	private cButtonTouchEffect[] m_DistrictButton;

	/**********************************************/
	//学校一覧
	/**********************************************/
	[HeaderAttribute("学校名リストスクロール")]
	[SerializeField]
	private ScrollRect schoolListScroll;
	[HeaderAttribute("学校名ボタンを追加する親オブジェクト")]
	[SerializeField]
	private GameObject schoolListContextObj;
	[SerializeField]
	[HeaderAttribute("選手のプレートの位置を調整するためのオブジェクト")]
	private GameObject undispListObj;
	[HeaderAttribute("選手バーを追加する親オブジェクト")]
	[SerializeField]
	private GameObject plateOyaObj;
	[SerializeField]
	private GameObject scrollViewObj;

	/**********************************************/
	//学校名決定ポップアップ
	/**********************************************/

	[SerializeField]
	[HeaderAttribute("学校名決定ポップアップ")]
	private cPopupController m_SchoolPopup;
	/// <summary>
	/// Uses the inspector value if set, otherwise searches the lobby hierarchy by path. The field
	/// is only filled when the search succeeds, so a missing object is searched for again on each
	/// access, and the result stays null without a lobby scene.
	/// </summary>
	private cPopupController pSchoolPopup{
		get{
			if(m_SchoolPopup == null && pSceneLobby != null){
				var obj = pSceneLobby.transform.FindChild("Constant/Other/SchoolChangePopup");
				if(obj != null){
					m_SchoolPopup = obj.GetComponent<cPopupController>();
				}
			}

			return m_SchoolPopup;
		}
	}

	[SerializeField]
	[HeaderAttribute("学校名決定ポップアップ:地区名テキスト")]
	private Text m_SchPopDistrictText;
	/// <summary>
	/// Chained off pSchoolPopup, so it stays null whenever that popup cannot be found; writers
	/// check it before use.
	/// </summary>
	private Text pSchPopDistrictText{
		get{
			if(m_SchPopDistrictText == null && pSchoolPopup != null){
				var obj = pSchoolPopup.transform.FindChild("PopupBase/DistrictButton/ButtonImage/DistrictText");

				if(obj != null){
					m_SchPopDistrictText = obj.GetComponent<Text>();
				}
			}
			return m_SchPopDistrictText;
		}
	}

	[HeaderAttribute("学校名決定ポップアップ:学校名テキスト")]
	[SerializeField]
	private Text m_SchPopShoolNameText;
	private Text pSchPopShoolNameText{
		get{
			if(m_SchPopShoolNameText == null && pSchoolPopup != null){
				var obj = pSchoolPopup.transform.FindChild("PopupBase/SchoolButton/ButtonImage/SchoolNameText");

				if(obj != null){
					m_SchPopShoolNameText = obj.GetComponent<Text>();
				}
			}
			return m_SchPopShoolNameText;
		}
	}

	[SerializeField]
	[HeaderAttribute("学校名決定ポップアップ")]
	private cPopupController m_SchoolNameChangePopup;
	/// <summary>
	/// Rename popup, opened whenever a name is chosen or kept; its text, error objects and OK
	/// button are looked up beneath it by the getters that follow.
	/// </summary>
	private cPopupController pSchoolNameChangePopup{
		get{
			if(m_SchoolNameChangePopup == null && pSceneLobby != null){
				var obj = pSceneLobby.transform.FindChild("Constant/Other/SchoolNameChangePopup");
				if(obj != null){
					m_SchoolNameChangePopup = obj.GetComponent<cPopupController>();
				}
			}
			
			return m_SchoolNameChangePopup;
		}
	}

	[HeaderAttribute("学校名変更ポップアップ:学校名テキスト")]
	[SerializeField]
	private Text m_SchNCPopShoolNameText;
	private Text pSchNCPopShoolNameText{
		get{
			if(m_SchNCPopShoolNameText == null && pSchoolNameChangePopup != null){
				var obj = pSchoolNameChangePopup.transform.FindChild("PopupBase/InputButton/ButtonImage/InputText");

				if(obj != null){
					m_SchNCPopShoolNameText = obj.GetComponent<Text>();
				}
			}
			return m_SchNCPopShoolNameText;
		}
	}

	[SerializeField]
	[HeaderAttribute("学校名変更ポップアップ:エラー文言オブジェクト")]
	private GameObject m_SchNCPopErrorText;
	/// <summary>
	/// Shown by Update when the typed name is blank or fails the NG-word check (m_NameErrorFlg2).
	/// </summary>
	private GameObject pSchNCPopErrorText{
		get{
			if(m_SchNCPopErrorText == null && pSchoolNameChangePopup != null){
				var obj = pSchoolNameChangePopup.transform.FindChild("PopupBase/PopupText2");

				if(obj != null){
					m_SchNCPopErrorText = obj.gameObject;
				}
			}
			return m_SchNCPopErrorText;
		}
	}

	[SerializeField]
	[HeaderAttribute("学校名変更ポップアップ:エラー文言オブジェクト")]
	private GameObject m_SchNCPopErrorText2;
	/// <summary>
	/// Shown by Update when the typed name was cut to six characters (m_NameErrorFlg) and no blank
	/// or NG-word error is set.
	/// </summary>
	private GameObject pSchNCPopErrorText2{
		get{
			if(m_SchNCPopErrorText2 == null && pSchoolNameChangePopup != null){
				var obj = pSchoolNameChangePopup.transform.FindChild("PopupBase/PopupText3");
				
				if(obj != null){
					m_SchNCPopErrorText2 = obj.gameObject;
				}
			}
			return m_SchNCPopErrorText2;
		}
	}

	[SerializeField]
	[HeaderAttribute("学校名変更ポップアップ:OKボタンの使用")]
	private cButtonTouchEffect m_SchNCPopOKButtonUse;
	/// <summary>
	/// Its use flag is turned off by Update while either name error is shown and turned back on
	/// when the check passes or the popup is reopened.
	/// </summary>
	private cButtonTouchEffect pSchNCPopOKButtonUse{
		get{
			if(m_SchNCPopOKButtonUse == null && pSchoolNameChangePopup != null){
				var obj = pSchoolNameChangePopup.transform.FindChild("PopupBase/PopupOk");
				if(obj != null){
					m_SchNCPopOKButtonUse = obj.GetComponent<cButtonTouchEffect>();
				}
			}
			return m_SchNCPopOKButtonUse;
		}
	}


	[SerializeField]
	[HeaderAttribute("ページ変更管理オブジェクト")]
	private GameObject m_PageChangeObj;
	[SerializeField]
	[HeaderAttribute("ページ変更ボタンオブジェクト")]
	private cButtonTouchEffect[] m_PageObj;



	/**********************************************/
	//通信エラーポップアップ
	/**********************************************/
	[SerializeField]
	[HeaderAttribute("通信エラーポップアップ")]
	private cPopupController m_ConnectErrorPopup;
	/// <summary>
	/// Opened by ConnectFailed; its two buttons lead to TitleBACK_Press and OnRetry_Press.
	/// </summary>
	private cPopupController pConnectErrorPopup{
		get{
			if(	m_ConnectErrorPopup == null && pSceneLobby != null){

				var obj = pSceneLobby.transform.FindChild("Constant/Other/ConnectErrorPopupTest");
				
				if(obj != null){
					m_ConnectErrorPopup = obj.GetComponent<cPopupController>();
				}
			}
			return m_ConnectErrorPopup;
		}
	}

	/**********************************************/
	//学校名リストの制御
	/**********************************************/
	[HeaderAttribute("学校名リストの制御")]
	[SerializeField]
	private cTitleSchoolNameListController m_SchoolNameListCtrl;

	//都道府県の成績データ
	private cPrefecturesSchoolName m_PrfSchoolName;

	/// <summary>
	/// Names per list page. The page count is derived as Count / 50 + 1, so 120 names gives 2 + 1 =
	/// 3 pages.
	/// </summary>
	private readonly int PAGELIST_MAX = 50;

	//選択モード
	public enum ePROCESS{
		District,
		Prefecture,
		School,
	}
	private ePROCESS m_Process;

	//都道府県の選択保持
	private int m_SelectPrefecture;

	//学校名の保持
	private string m_SelectSchoolName;
	private int m_SelectSchoolRank;

	private GameObject[] m_ButtonPlate;
	private GameObject[] m_UndispPlate;

	private int m_NowPage;

	/// <summary>
	/// Wraps one page's school data, starting with an empty list.
	/// </summary>
	protected class cShoolPage{
		public List<cSchollNameButton.cSchoolData> list;
		public cShoolPage(){
			list = new List<cSchollNameButton.cSchoolData>();
		}
	}

	private cShoolPage[] m_SchoolPage;

	private List<cSchollNameButton.cSchoolData> m_SchoolList;

	// 学校名変更時のエラー文言表示用
	private bool m_NameErrorFlg;
	/// <summary>
	/// Set for blank input or a failed NG-word check; Update gives it priority over m_NameErrorFlg.
	/// </summary>
	private bool m_NameErrorFlg2;

	//名前入力文字
	private string m_InputStr; 

	//FSMイベント送信中か？
	private bool m_FsmEventMode;

	/***********************/
	//入力文字の検査
	/***********************/
	public enum eKEYBORD{
		CLOSED = 0,
		OPEN,
		CHECK,
		WAIT
	}
	private TouchScreenKeyboard m_Keyboard;
	private eKEYBORD m_KBNow;
	/// <summary>
	/// Cleared when an NG-word request starts, and set by NgWordResult or at once for blank input;
	/// Update stays in CHECK until it is true.
	/// </summary>
	private bool m_ConnectEndFlg;

	/// <summary>
	/// Latest server payloads, stored by Notify just before ConnectSuccess or NgWordResult reads
	/// them.
	/// </summary>
	private cServerConnectManager.cReceiveSchoolAreaList m_AreaCctList;
	private cServerConnectManager.cReceiveSchoolList m_SchoolCctList;
	private cServerConnectManager.cReceiveNgWord m_RcvNgWord;

	/// <summary>
	/// Runs on every enable, so re-enabling the component always returns to district mode with the
	/// keyboard state cleared.
	/// </summary>
	void OnEnable()
	{
		InitData();
	}

	/// <summary>
	/// Re-registers the sprites and the select callback, then resets mode, page, prefecture and
	/// error flags. An existing m_PrfSchoolName is kept, so region data loaded earlier survives a
	/// reset.
	/// </summary>
	public void InitData()
	{
		if(m_SchoolNameListCtrl){
			m_SchoolNameListCtrl.SetFrameSpriteData( m_BaseSprite , m_BaseFrameSprite );
			m_SchoolNameListCtrl.SetSelectEvent( this.OnSelectName );
		}

		//キーボードクローズ
		m_KBNow = eKEYBORD.CLOSED;

		m_ConnectEndFlg = false;
		m_NameErrorFlg = false;
		m_NameErrorFlg2 = false;
		
		m_Process = ePROCESS.District;
		m_NowPage = 0;
		m_SelectPrefecture = 0;

		if(m_PrfSchoolName == null){
			m_PrfSchoolName = new cPrefecturesSchoolName();
		}
		//モード変更
		SetModeSelect();
	}

	/// <summary>
	/// The keyboard states take precedence; the School-mode branch runs only while the keyboard is
	/// neither OPEN nor CHECK.
	/// </summary>
	override protected void Update(){

		base.Update();

		if(m_KBNow == eKEYBORD.OPEN){
			// The keyboard's done flag is polled each frame while OPEN.
			if(m_Keyboard.done){
				cGlobalData.AddDebugStr("cDistrictSelectController :: m_Keyboard done");
				string str = m_Keyboard.text;
				str = cGlobalData.EmojiCheck(str);
				cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2[" + str + "]"+str.Length);
				// Whitespace-only input counts as empty: "  " trims to "", no server check is
				// sent, and both flags are set so the next CHECK frame shows the blank-name error
				// at once.
				if(string.IsNullOrEmpty(str.Trim()))
				{
					str = string.Empty;
					m_ConnectEndFlg = true;
					m_NameErrorFlg2 = true;
				}
				else if(pSchNCPopShoolNameText != null){
					m_NameErrorFlg = false;
					str = cGlobalData.ConvertName(str);

					// Capped after ConvertName; an 8-character result keeps its first 6 and sets
					// m_NameErrorFlg, so the cut text is still checked but OK ends up disabled.
					int length = str.Length;
					if(length > 6)
					{
						length = 6;
						m_NameErrorFlg = true;
					}

					str = str.Substring(0, length);

					// Clears m_ConnectEndFlg and sends the request; the reply arrives through
					// Notify and NgWordResult.
					CheckNgWordConnectStart(str);

					// Marks the title scene's name as changed only when the text differs from the
					// previous input; OnSelectName resets it to false.
					if(m_InputStr != str && sceneTitle != null)
					{
						sceneTitle.IsSchoolNameChanged = true;
					}
					m_InputStr = str;
				}
				// Reached on both branches, so the next frames wait for the check to finish.
				m_KBNow = eKEYBORD.CHECK;
			}
		}
		else if(m_KBNow == eKEYBORD.CHECK){

			if(m_ConnectEndFlg){

				m_KBNow = eKEYBORD.CLOSED;

				//チェック成功
				if(m_NameErrorFlg2){
					//判定失敗
					pSchNCPopOKButtonUse.OnSetUseFlg(false);
					pSchNCPopErrorText.SetActive(true);
					pSchNCPopErrorText2.SetActive(false);
				}
				else if(m_NameErrorFlg){
					//長すぎ
					pSchNCPopOKButtonUse.OnSetUseFlg(false);
					pSchNCPopErrorText.SetActive(false);
					pSchNCPopErrorText2.SetActive(true);
				}
				else{
					pSchNCPopOKButtonUse.OnSetUseFlg(true);
					pSchNCPopErrorText2.SetActive(false);
					pSchNCPopErrorText.SetActive(false);
				}

				// In the blank-input case m_InputStr was not updated, so the label goes back to
				// the previous name.
				pSchNCPopShoolNameText.text = m_InputStr;
			}
		}
		else if( m_Process == ePROCESS.School){

			playerPlateRun();
		}
	}

	private void playerPlateRun()
	{
	}

	//データを元にhuda
	private void SetModeSelect()
	{
		switch(m_Process){
		case ePROCESS.District:
			if(m_DistrictModeObj != null){
				m_DistrictModeObj.SetActive(true);
			}
			if(m_SchoolModeObj != null){
				m_SchoolModeObj.SetActive(false);
			}
			if(m_DistrictObj != null){
				m_DistrictObj.SetActive(true);
			}
			if(m_PrefectureObj != null){
				m_PrefectureObj.SetActive(false);
			}
			break;
		case ePROCESS.Prefecture:
			if(m_DistrictModeObj != null){
				m_DistrictModeObj.SetActive(true);
			}
			if(m_SchoolModeObj != null){
				m_SchoolModeObj.SetActive(false);
			}
			if(m_DistrictObj != null){
				m_DistrictObj.SetActive(false);
			}
			if(m_PrefectureObj != null){
				m_PrefectureObj.SetActive(true);
			}
			break;
		case ePROCESS.School:
			if(m_DistrictModeObj != null){
				m_DistrictModeObj.SetActive(false);
			}
			if(m_SchoolModeObj != null){
				m_SchoolModeObj.SetActive(true);
			}
			break;
		}
	}
	//ここから処理
	//***************************
	//中ボタン押された時の処理
	//***************************
	public void OnSelectDistrict(int no)
	{
		if(m_Prefectures != null){
			for(int i=0;i<m_Prefectures.Length;i++){
				if(m_Prefectures[i] != null){
					m_Prefectures[i].SetActive(false);
				}
			}
			
			if(no >= m_Prefectures.Length || no < 0 ){
				Debug.LogError("指定した番号に問題が発生 : no = " + no);
				no = 0;
			}
			if(m_Prefectures[no] != null){
				m_Prefectures[no].SetActive(true);
			}
		}

		m_Process = ePROCESS.Prefecture;
		SetModeSelect();

		if(pSceneLobby != null){
			pSceneLobby.OnGoto();
		}
		else if(sceneTitle != null){
			sceneTitle.OnGoto();
		}
		else{
		}
	}

	private void ResetFsmEventMode()
	{
		m_FsmEventMode = false;
	}

	//***************************
	//都道府県ボタン押された時の処理
	//***************************
	//タイトルシーンへの移植用
	public void OnSelectPrefactur(string prefname)
	{
		int no = m_PrfSchoolName.GetPrefectureId(prefname);
		OnSelectPrefactur(no);
	}
	public void OnSelectPrefactur(int no)
	{
		// Under the title scene, a second tap before m_FsmEventMode is cleared returns here
		// without another server request.
		if(sceneTitle && m_FsmEventMode)
		{
			return;
		}

		//都道府県を保持
		m_SelectPrefecture = no;

		// The lobby fires SWITCH_1; the title fires GOTO and sets the guard flag. Both then
		// request the school list for the stored prefecture.
		if(pSceneLobby != null){
			pSceneLobby.OnTransition("SWITCH_1");
		}
		else if(sceneTitle != null){
			m_FsmEventMode = true;
			sceneTitle.OnTransition("GOTO");
		}


		SchoolListConnectStart();
	}

	//***************************
	//特定の都道府県の中学校名リストを表示
	//***************************
	public void OnSchoolConnectSuccess()
	{
		m_NowPage = 0;

		cMultiDictionary<int , cPrefecturesSchoolName.cSchName> school = m_PrfSchoolName.GetSchoolNameList( m_SelectPrefecture ); 

		if(school != null){

			//リストを作り変える
			List<cSchollNameButton.cSchoolData> alljsons = new List<cSchollNameButton.cSchoolData>();

			// Concatenates groups by key from 8 down to 1, so higher keys come first: keys 8 and 3
			// give the key-8 schools, then the key-3 schools. Keys outside 1 to 8 are never added.
			for(int i=8; i>0;i--){
				if(school.ContainsKey(i)){
					List<cPrefecturesSchoolName.cSchName> ss = school[i];

					if(ss != null){
						var result = alljsons.Concat
							( cSchollNameButton.cSchoolData.CreateList( ss , i ) );
						alljsons = result.ToList();
					}
				}
			}

			if(m_SchoolNameListCtrl){
				m_SchoolNameListCtrl.SetListData( alljsons.ToArray() , this.PAGELIST_MAX , true );
				m_SchoolNameListCtrl.SetPage(0);
			}

			SetPageButton( alljsons.Count / PAGELIST_MAX + 1 ); 
		}

		// In the lobby the rename popup opens at once, filled with the player's current team name
		// and level; under the title the scene is only advanced.
		if(pSceneLobby != null){
			
			//選択されたチーム名を変更
			m_SelectSchoolName = cGlobalData.playerteamname; //自分の学校名
			m_SelectSchoolRank = cGlobalData.playerschoollv;

			if(pSchoolNameChangePopup != null){
				pSchoolNameChangePopup.OnInitClose();

				string title = "学校名変更";

				if(pSchNCPopShoolNameText != null){
					pSchNCPopShoolNameText.text = m_SelectSchoolName;
					m_InputStr = m_SelectSchoolName;
				}

				pSchNCPopOKButtonUse.OnSetUseFlg(true);
				pSchNCPopErrorText.SetActive(false);
				pSchNCPopErrorText2.SetActive(false);

				pSchoolNameChangePopup.OnPopupOpenOKCancel( 
					title ,
					this.NamePopupOK_Press ,
					this.NamePopupCancel_Press );
				
				// Other button 1 of the rename popup opens the touch keyboard.
				pSchoolNameChangePopup.SetPopupOtherButton(1, this.OnNamePopupInput_Press);
			}

		}
		else if(sceneTitle != null){
			sceneTitle.OnGoto();
		}
	}

	public void OnBackToDistrictSelect()
	{}
	//地域選択に戻る
	public void OnBackToPrefctureSelect()
	{
		m_FsmEventMode = false;
		InitData();

	}
	//学校名ポップアップではい or 地区選択画面に戻った時処理
	public void OnGotoSchoolSelect()
	{
	 	ScrollRect scroll = scrollViewObj.GetComponent<ScrollRect>();
		scroll.verticalNormalizedPosition = 1.0f;

		m_Process = ePROCESS.School;
		SetModeSelect();

	}
	/// <summary>
	/// Steps back to prefecture mode and clears the guard, so prefecture taps work again.
	/// </summary>
	public void OnBackToSchoolSelect()
	{
		m_Process = ePROCESS.Prefecture;
		m_FsmEventMode = false;
		SetModeSelect();
	}

	//学校名選択ボタン
	public void OnSelectName(string name , int rank , int id )
	{
		//一時的に学校名を保持
		m_SelectSchoolName = name;
		m_SelectSchoolRank = rank;
		if(sceneTitle != null)
		{
			sceneTitle.selectSchoolID = id;
			sceneTitle.IsSchoolNameChanged = false;
		}

		if(pSchoolNameChangePopup != null){
			pSchoolNameChangePopup.OnInitClose();
			
			string title = "学校名変更";
			
			if(pSchNCPopShoolNameText != null){
				pSchNCPopShoolNameText.text = m_SelectSchoolName;
				m_InputStr = m_SelectSchoolName;
			}
			
			pSchNCPopOKButtonUse.OnSetUseFlg(true);
			pSchNCPopErrorText.SetActive(false);
			pSchNCPopErrorText2.SetActive(false);
			
			pSchoolNameChangePopup.OnPopupOpenOKCancel( title ,
			                                           NamePopupOK_Press , 
			                                           NamePopupCancel_Press );
			
			pSchoolNameChangePopup.SetPopupOtherButton(1,this.OnNamePopupInput_Press);			
		}
	}

	private void AddResultPlate( cSchollNameButton.cSchoolData data , int no )
	{
	}

	//***************************
	//プレートのデーターや配置を削除
	//***************************
	public void OnDestroySchoolListObj()
	{
		if(schoolListContextObj != null){
			foreach(Transform child in schoolListContextObj.transform){
				GameObject.Destroy( child.gameObject );
			}
		}
	}

	//***************************
	//ページボタンの出現
	//***************************
	void SetPageButton(int pagenum)
	{
		var pageobjrect = m_PageChangeObj.GetComponent<RectTransform>();

		for( int i=0; i<m_PageObj.Length; i++ ){
			m_PageObj[i].OnSetUseFlg(false);
		}

		/***********************************************
		事前にボタンを配置しておいて必要な数だけ出現させる
		***********************************/
		if(pagenum >= 1){
			m_PageObj[0].OnSetUseFlg(true);
		}
		if(pagenum >= 2){
			m_PageObj[1].OnSetUseFlg(true);
		}
		if(pagenum >= 3){
			m_PageObj[2].OnSetUseFlg(true);
		}
		if(pagenum >= 4){
			m_PageObj[3].OnSetUseFlg(true);
		}


	}

	/// <summary>
	/// Forwards the page index to the list controller, which redraws that page.
	/// </summary>
	public void OnChangePage(int page_num)
	{
		if(m_SchoolNameListCtrl){
			m_SchoolNameListCtrl.SetPage(page_num);
		}
	}

	//***************************
	//はいボタン
	//***************************
	public void PopupOK_Press()
	{
		if(pSceneLobby != null){
			pSceneLobby.OnGoto();

			UserEditConnectStart();
		}
		else if(sceneTitle != null){

			// Ignored while a title transition started from a prefecture tap is still pending.
			if(m_FsmEventMode)
			{
				return;
			}

			//プレファレンスに保存する
			cGlobalData.playerteamname = m_SelectSchoolName;
			cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
			cGlobalData.prefectures = m_SelectPrefecture;
			cGlobalData.playerschoollv = m_SelectSchoolRank;
			// The first team entry mirrors the new name when it exists.
			if(cGlobalData.teamdata != null
			     && cGlobalData.teamdata[0] != null){
				cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;
			}
			sceneTitle.OnGoto();
		}
	}

	//いいえボタン
	public void PopupCancel_Press()
	{
		pSchoolPopup.OnClose();

		if(pSchoolNameChangePopup != null){
			pSchoolNameChangePopup.OnInitClose();
			
			string title = "学校名変更";
	
			pSchNCPopOKButtonUse.OnSetUseFlg(true);
	
			pSchoolNameChangePopup.OnPopupOpenOKCancel( title ,
			                                           NamePopupOK_Press , 
			                                           NamePopupCancel_Press );
			
			pSchoolNameChangePopup.SetPopupOtherButton(1, OnNamePopupInput_Press);
		}
	}

	//いいえボタン
	public void Popup_SchoolNameChangePress()
	{
		pSchoolPopup.OnClose();

		if(pSchoolNameChangePopup != null){
			pSchoolNameChangePopup.OnInitClose();
		
			string title = "学校名変更";

			if(pSchNCPopShoolNameText != null){
				pSchNCPopShoolNameText.text = m_SelectSchoolName;
				m_InputStr = m_SelectSchoolName;
			}

			pSchNCPopOKButtonUse.OnSetUseFlg(true);
			pSchNCPopErrorText.SetActive(false);
			pSchNCPopErrorText2.SetActive(false);

			pSchoolNameChangePopup.OnPopupOpenOKCancel( title ,
				NamePopupOK_Press , 
				NamePopupCancel_Press );
			
			pSchoolNameChangePopup.SetPopupOtherButton(1, OnNamePopupInput_Press);
		}
	}

	//***************************
	//学校名描画順を反転
	//***************************
	public void OnReverseButton()
	{
		//ここの意味が逆な場合は　↓を0か1にする
		if(cGlobalData.schoolnameReverseUseFlg == 0){
			cGlobalData.schoolnameReverseUseFlg = 1;
		}
		else{
			cGlobalData.schoolnameReverseUseFlg = 0;
		}

		if(m_SchoolNameListCtrl){
			m_SchoolNameListCtrl.Reflesh( false );
		}
	}


	//変更しますAボタン
	public void NamePopupOK_Press()
	{
		m_SelectSchoolName = pSchNCPopShoolNameText.text;

		//OKが押されたら学校変更のポップアップを開く
		if(pSchoolPopup != null){
		
			pSchoolPopup.OnInitClose();
		
			string title = string.Empty;

			title = "地区・学校選択";
			
			if(pSchPopDistrictText != null && m_PrfSchoolName != null)
			{
				pSchPopDistrictText.text = m_PrfSchoolName.GetRegion(m_SelectPrefecture);
			}
			if(pSchPopShoolNameText != null)
			{
				pSchPopShoolNameText.text = m_SelectSchoolName;
			}
			pSchoolPopup.OnPopupOpenOKCancel( title ,
			                                  PopupOK_Press , 
			                                  PopupCancel_Press );
		
			pSchoolPopup.SetPopupOtherButton(1,BackToPrefacture_Press);
			pSchoolPopup.SetPopupOtherButton(2,PopupCancel_Press);
		}


	}
	//変更しませんBボタン
	public void NamePopupCancel_Press()
	{
		Debug.Log(string.Empty);
	}


	//名前変更ポップの一部
	public void OnNamePopupInput_Press()
	{
		//TouchScreenKeyboard
		m_KBNow = eKEYBORD.OPEN;
		m_NameErrorFlg = false;
		m_NameErrorFlg2 = false;

		m_Keyboard = TouchScreenKeyboard.Open(m_SelectSchoolName, TouchScreenKeyboardType.Default);
	}

	/// <summary>
	/// Closes the confirmation popup; only the title scene gets a HEADER_BACK transition.
	/// </summary>
	public void BackToPrefacture_Press()
	{
		if(pSchoolPopup != null){
			pSchoolPopup.OnClose();
		}

		if(sceneTitle != null){
			sceneTitle.OnTransition("HEADER_BACK");
		}
		else{
		}
	}

	/// <summary>
	/// Called by Notify for the AreaList, SchoolList and UserEdit replies. flg records whether a
	/// usable payload arrived; a missing payload or results leaves it false, which hides the
	/// connection indicator and opens the error popup.
	/// </summary>
	public void ConnectSuccess( cServerConnectManager.eConnectType type)
	{
		bool flg = false;
		switch(type){
		case cServerConnectManager.eConnectType.AreaList:
			if(m_AreaCctList != null && m_AreaCctList.results != null){
				flg = true;
				if(m_PrfSchoolName == null){
					m_PrfSchoolName = new cPrefecturesSchoolName();
				}
				// Loads the region data that GetPrefectureId and GetRegion later read.
				m_PrfSchoolName.RegionDataLoad(m_AreaCctList);
				
				if(cSystem.SceneCtrl.Scene != null){
					cSystem.SceneCtrl.Scene.InvisibleConnect();
				}

				if(pSceneLobby != null){
					pSceneLobby.OnTransition("SWITCH_1");
				}
				else if(sceneTitle != null){
					sceneTitle.OnTransition("SWITCH_1");
				}
			}
			break;

		case cServerConnectManager.eConnectType.SchoolList:
			if(m_SchoolCctList != null)
			{
				if(m_SchoolCctList.results != null){
					flg = true;
					// Relies on m_PrfSchoolName created by InitData or the AreaList case. The list
					// is built before the scene transition fires.
					m_PrfSchoolName.PrefecturesDataLoad(m_SchoolCctList , m_SelectPrefecture);

					OnSchoolConnectSuccess();

					if(pSceneLobby != null){
						pSceneLobby.OnTransition("SWITCH_1");
					}
					else if(sceneTitle != null){
						sceneTitle.OnTransition("SWITCH_1");
					}
				}

				if(cSystem.SceneCtrl.Scene != null){
					cSystem.SceneCtrl.Scene.InvisibleConnect();
				}
			}
			break;

		// Has no payload to inspect; it commits the selection to globals and preferences, and only
		// the lobby transitions afterwards.
		case cServerConnectManager.eConnectType.UserEdit:
			flg = true;
			cGlobalData.playerteamname = m_SelectSchoolName;
			cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
			cGlobalData.prefectures = m_SelectPrefecture;
			if(cGlobalData.teamdata != null
			   && cGlobalData.teamdata[0] != null){
				cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;
			}

			if(cSystem.SceneCtrl.Scene != null){
				cSystem.SceneCtrl.Scene.InvisibleConnect();
			}

			if(pSceneLobby != null){
				pSceneLobby.OnTransition("TRANSITION");
			}
			
			break;
		}

		if(!flg){
			if(cSystem.SceneCtrl.Scene != null){
				cSystem.SceneCtrl.Scene.InvisibleConnect();
			}
			ConnectFailed();
		}
	}

	/// <summary>
	/// OK leads to TitleBACK_Press (SWITCH_2) and cancel to OnRetry_Press (SWITCH_3).
	/// </summary>
	public void ConnectFailed()
	{
		if(pConnectErrorPopup != null){
			string title = string.Empty;
			
			title = "通信エラー";
			
			int error_code = 0;
			
			string text = "サーバーとの通信に失敗しました。\n"+
				"通信環境の良いところでリトライしてください\n"+
				"エラーコード："+"○○○○";
			
			pConnectErrorPopup.SetPopupText2(text);
			pConnectErrorPopup.OnPopupOpenOKCancel( title ,
			                                       TitleBACK_Press , 
			                                       OnRetry_Press  );		
		}
	}

	/// <summary>
	/// A failed check sets m_NameErrorFlg2. Either way it hides the indicator and sets
	/// m_ConnectEndFlg, which lets Update leave CHECK.
	/// </summary>
	public void NgWordResult( bool NotError )
	{
		//NGワードを含んでいたら、長さではなく特定の処理をさせたい
		if(!NotError){
			m_NameErrorFlg2 = true;
		}

		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
		
		//終了宣言
		m_ConnectEndFlg = true;
	}

	/// <summary>
	/// Sends SWITCH_2 to whichever scene owns this controller, lobby first.
	/// </summary>
	public void TitleBACK_Press()
	{
		if(pSceneLobby != null){
			pSceneLobby.OnTransition("SWITCH_2");
		}
		else if(sceneTitle != null){
			sceneTitle.OnTransition("SWITCH_2");
		}
	}
	
	/// <summary>
	/// Sends SWITCH_3 to the owning scene, lobby first.
	/// </summary>
	public void OnRetry_Press()
	{
		if(pSceneLobby != null){
			pSceneLobby.OnTransition("SWITCH_3");
		}
		else if(sceneTitle != null){
			sceneTitle.OnTransition("SWITCH_3");
		}
	}

	//*********************************
	//サーバー通信関連
	//*********************************
	//地方から情報を引き出す
	public void AreaListConnectStart()
	{
		// Shows the connection indicator with touch blocked; the reply comes back through Notify.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_SchoolAreaList(this);
	}

	//対象の県の学校名を引き出す
	public void SchoolListConnectStart()
	{
		// Requests the schools of m_SelectPrefecture; the reply is handled by the SchoolList case
		// in ConnectSuccess.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_SchoolList(this , m_SelectPrefecture);
	}

	/// <summary>
	/// Logs the old and new prefecture and name, then sends the selection with the reverse flag;
	/// the globals themselves are updated only on success.
	/// </summary>
	public void UserEditConnectStart()
	{
		Debug.Log("地区 [" + cGlobalData.prefectures + "]⇒[" + m_SelectPrefecture + "]");
		Debug.Log("学校名 [" + cGlobalData.playerteamname + "]⇒[" + m_SelectSchoolName
		          + "]");

		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_UserEdit(this 
		                                   , cSystem.PrefMgr.UserData.Uname 
		                                   , 0 
		                                   , m_SelectSchoolName 
		                		                   , cGlobalData.userComment
		               		                   , 0 
		              		                   , m_SelectPrefecture
		              		                   , cGlobalData.schoolnameReverseUseFlg
		                		                   , cGlobalData.koukaId
		               	                     );
	}

	/// <summary>
	/// Clearing m_ConnectEndFlg first keeps Update waiting in CHECK until the reply arrives.
	/// </summary>
	public void CheckNgWordConnectStart(string word)
	{
		m_ConnectEndFlg = false;

		cGlobalData.AddDebugStr("cProfeel:CheckNgWordConnect -> word = " + word);

		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_NgWord(this, word);
	}

	//通知処理
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if(subject && subject.SubjectData != null){

			cServerConnectManager.eConnectType type ;
			for(int i = 0 ; i < subject.SubjectData.Count(); i++){
				switch(subject.SubjectData[i].Command){

				// コネクト成功
				case telvarenDefine.eSendType.ConnectFinished:
					type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

					switch(type){
					case cServerConnectManager.eConnectType.AreaList:
						m_AreaCctList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveSchoolAreaList;
						ConnectSuccess(type);
						break;
						
					case cServerConnectManager.eConnectType.SchoolList:
						m_SchoolCctList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveSchoolList;
						ConnectSuccess(type);
						break;

					case cServerConnectManager.eConnectType.UserEdit:
						ConnectSuccess(type);
						break;
					case cServerConnectManager.eConnectType.NgWord:
						cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 1");
						m_RcvNgWord = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNgWord;

						bool connectFlg = false;
						if(m_RcvNgWord != null && m_RcvNgWord.results != null){
							if(m_RcvNgWord.results.IsResult){
								connectFlg = true;
							}
						}

						cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 2"
							+ " connectFlg = " + connectFlg );

						NgWordResult(connectFlg);
						break;
					}
					break;

				// エラー
				case telvarenDefine.eSendType.ConnectError:
					type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

					switch(type){
					case cServerConnectManager.eConnectType.AreaList:
						break;
						
					case cServerConnectManager.eConnectType.SchoolList:
						break;

					//未設定のまま戻ってね
					case cServerConnectManager.eConnectType.UserEdit:
						break;
					case cServerConnectManager.eConnectType.NgWord:
						cGlobalData.AddDebugStr("cProfeel:ConnectError -> NgWord");
						NgWordResult(false);
						break;
					}
					break;
				}
			}
		}
		// 通信エラー時の共通処理
		if( !telvarenUtility.CheckNotifyConnectError( subject )){
			return false;
		}
		return base.Notify(subject);
	}
}
