/*
 * Drives the header bar: each frame it regenerates KP and BP from elapsed real time kept in
 * cSystem.PrefMgr.UserData and redraws the win-star row from cGlobalData.kachiboshi. Init
 * refreshes the user data and resets the star cache; InitSougou runs Init, then fills the BP
 * icons, rank image and daily win and loss text. The two regeneration anchors are static, so every
 * instance shares one countdown. The On methods show or hide header objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class cHeaderUiBig : MonoBehaviour
{
	[SerializeField]
	private GameObject[] hikariObj = null;
	/// <summary>
	/// Real-time anchor for the current KP countdown; 0 means not yet anchored, so the next
	/// UpdateKp seeds it from the saved KpTime.
	/// </summary>
	private static float kpTimeCheck = 0.0f;
	private static float bpTimeCheck = 0.0f;
	private readonly float KPKAIFUKU_TIME = 600.0f;
	/// <summary>
	/// 30 * 60 = 1800 seconds per BP point, against 600 for KP.
	/// </summary>
	private readonly float BPKAIFUKU_TIME = 30 * 60.0f;
	[SerializeField]
	private GameObject[] ActiveChangeObj = null;
	[SerializeField]
	private GameObject bpObj = null;
	[SerializeField]
	private GameObject[] bpIconObjList = null;
	[SerializeField]
	private GameObject bpInfoObj = null;
	[SerializeField]
	private Text bpInfoText = null;
	[Header("ランクイメージの変更")]
	[SerializeField]
	private Image rankImg = null;
	[SerializeField]
	[Header("今日の勝利数")]
	private Text winText = null;
	[SerializeField]
	[Header("今日の敗北数")]
	private Text loseText = null;
	[Header("昇格戦・勝ち星のオブジェクト")]
	[SerializeField]
	private GameObject[] shoukakuObj = null;
	[SerializeField]
	[Header("昇格戦残り時間テキスト")]
	private Text shoukakuTimeText = null;
	[SerializeField]
	[Header("勝ち星アニメーションのオブジェクト")]
	private GameObject[] starIconObjList = null;
	private bool bpInfoDispFlg = false;
	[SerializeField]
	[Header("上部UIのメインのオブジェクト")]
	private GameObject mainObj = null;
	[Header("総合メニュー画面で表示する上部UIのオブジェクト")]
	[SerializeField]
	private GameObject sougouModeObj = null;
	[Header("BIGリーグのコントローラー")]
	[SerializeField]
	private cBigReagController m_BRCtrl = null;
	/// <summary>
	/// Star count last drawn by UpdateStar; Init sets it to -1 so the next call redraws whatever
	/// the count is.
	/// </summary>
	private int logWinStar = 0;

	private void Awake()
	{
	}

	void Update ()
	{
		UpdateKp();
		UpdateBp();
		UpdateStar();
	}

	private void OnEnable()
	{
		OnStartHikari();
	}

	public void Init()
	{
		if( cSystem.PrefMgr == null ){
			Debug.LogError("cSystem.PrefMgr == null");
			return;
		}
		if( cSystem.PrefMgr.UserData == null ){
			Debug.LogError("cSystem.PrefMgr.UserData == null");
			return;
		}
		// Refreshes the stored user data before UpdateKp reads Kp, MaxKp and KpTime from it.
		cSystem.PrefMgr.UserData.UpdateData();
		UpdateKp();
		if( bpObj != null ){
			bpObj.SetActive(false);
		}
		logWinStar = -1;
	}

	public void InitSougou()
	{
		Init();
		if( cSystem.PrefMgr == null ){
			Debug.Log("InitSougou cSystem.PrefMgr == null");
			return;
		}
		if( cSystem.PrefMgr.UserData == null ){
			Debug.Log("InitSougou cSystem.PrefMgr.UserData == null");
			return;
		}
		if( bpObj != null ){
			bpObj.SetActive(true);
		}
		if( bpIconObjList != null ){
			for( int i=0 ; i<bpIconObjList.Length ; i++ ){
				// Icon i is lit when Bp exceeds i, so Bp 3 lights icons 0 to 2.
				if( cSystem.PrefMgr.UserData.Bp > i ){
					bpIconObjList[i].SetActive(true);
				}
				else{
					bpIconObjList[i].SetActive(false);
				}
			}
		}
		bpInfoDispFlg = false;
		if( bpInfoObj != null ){
			// The countdown panel is shown only below 5 BP, the same floor UpdateBp regenerates
			// toward.
			if( cSystem.PrefMgr.UserData.Bp >= 5 ){
				bpInfoObj.SetActive(false);
			}
			else{
				bpInfoObj.SetActive(true);
			}
		}
		//ここからBIGのランク条件
		if( rankImg != null && m_BRCtrl != null ) {
			rankImg.sprite = m_BRCtrl.GetRankSprite(cGlobalData.bigreagrank);
		}
		if( winText != null ) {
			winText.text = string.Empty + cGlobalData.daywincount;
		}
		if( loseText != null ) {
			loseText.text = string.Empty + cGlobalData.daylosecount;
		}
		UpdateStar();
		//ここまでBIGのランク条件
	}
	public void UpdateStar()
	{
		int kachiboshi = cGlobalData.kachiboshi;
		// Redraws only when the count changed, except at 5, where the time text is rewritten on
		// every call while the objects are toggled only on a change.
		if( logWinStar != kachiboshi || kachiboshi == 5 ) {
			if(kachiboshi == 5){
				if(logWinStar != kachiboshi){
					if(shoukakuObj != null){
						if(shoukakuObj[0] != null){
							shoukakuObj[0].SetActive(true);
						}
						if(shoukakuObj[1] != null){
							shoukakuObj[1].SetActive(false);
						}
					}
				}
				if( shoukakuTimeText != null ) {
					shoukakuTimeText.text = "昇格戦！残り 30:00";
				}
			}
			else{
				if(shoukakuObj != null){
					if(shoukakuObj[0] != null){
						shoukakuObj[0].SetActive(false);
					}
					if(shoukakuObj[1] != null){
						shoukakuObj[1].SetActive(true);
					}
				}
				if( starIconObjList != null ) {
					for( int i=0 ; i<starIconObjList.Length ; i++ ){
						if( kachiboshi > i ){
							starIconObjList[i].SetActive(true);
						}
						else{
							starIconObjList[i].SetActive(false);
						}
					}
				}
			}
			logWinStar = kachiboshi;
		}
	}

	public void OnStartHikari()
	{
		Debug.Log("OnStartHikari 000");
		if( hikariObj != null && hikariObj.Length >= 2 ){
			for( int index=0 ; index<2 ; index++ ){
				Animator anim = hikariObj[index].GetComponent<Animator>();
				if( anim != null ){
					AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
					// index % 2 gives 0 then 1, so the first glow restarts at normalized time 0
					// and the second at 0.5, half a cycle apart.
					anim.Play(state.fullPathHash, 0, 0.5f*(index%2));
				}
			}
		}
	}

	public void UpdateKp()
	{
		int kp = cSystem.PrefMgr.UserData.Kp;
		int maxKp = cSystem.PrefMgr.UserData.MaxKp;
		if( maxKp <= 0 ){
			maxKp = 1;
		}
		int kaifukuSec = 0;
		if( kp < maxKp ){
			if( kpTimeCheck == 0.0f ){
				// Seeds the anchor so that KpTime seconds already count as elapsed, carrying
				// progress over from the stored value; no point is added on this call.
				kpTimeCheck = cRealTime.Time - cSystem.PrefMgr.UserData.KpTime;
			}
			else{
				float tick = cRealTime.Time - kpTimeCheck;
				if( tick >= KPKAIFUKU_TIME ){
					// Keeps the overshoot: with tick 650 the anchor moves to now minus 50, so the
					// next point comes 550 seconds later.
					tick = tick - KPKAIFUKU_TIME;
					kpTimeCheck = cRealTime.Time - tick;
					cSystem.PrefMgr.UserData.AddKp(1);
				}
				cSystem.PrefMgr.UserData.KpTime = (int)tick;
				kaifukuSec = (int)( KPKAIFUKU_TIME - tick );
				if( kaifukuSec < 0 ){
					kaifukuSec = 0;
				}
				if( kp >= maxKp ){
					kaifukuSec = 0;
				}
			}
		}
		else{
			// At or above MaxKp the countdown stops, and both the anchor and the saved time are
			// cleared.
			kpTimeCheck = 0.0f;
			cSystem.PrefMgr.UserData.KpTime = 0;
		}
	}
	public void UpdateBp()
	{
		int bp = cSystem.PrefMgr.UserData.Bp;
		int minBp = 5; //最低行動力５
		int kaifukuSec = 0;
		if( bp < minBp ){
			if( bpTimeCheck == 0.0f ){
				bpTimeCheck = cRealTime.Time - cSystem.PrefMgr.UserData.BpTime;
			}
			else{
				float tick = cRealTime.Time - bpTimeCheck;
				if( tick >= BPKAIFUKU_TIME ){
					tick = tick - BPKAIFUKU_TIME;
					bpTimeCheck = cRealTime.Time - tick;
					cSystem.PrefMgr.UserData.AddBp(1);
					// Reread after AddBp so the remaining-time math below uses the new count.
					bp = cSystem.PrefMgr.UserData.Bp;
				}
				cSystem.PrefMgr.UserData.BpTime = (int)tick;
				int num = minBp - bp;
				kaifukuSec = (int)( BPKAIFUKU_TIME - tick );
				// Adds a full 1800 seconds for each point still needed after the current one; e.g.
				// bp 3 and tick 600 give 1200 + 1 × 1800 + 60 = 3060 seconds, shown as 00:51.
				kaifukuSec += (int)( ( minBp - 1 - bp )*BPKAIFUKU_TIME );
				if( kaifukuSec < 0 ){
					kaifukuSec = 0;
				}
				if( bp >= minBp ){
					kaifukuSec = 0;
				}
				else{
					kaifukuSec += 60; //切り上げ
				}
			}
		}
		else{
			// Only the anchor is cleared here; BpTime keeps its last value.
			bpTimeCheck = 0.0f;
		}
		// kaifukuSec stays 0 on the seeding call and at 5 BP or more, so the text then reads
		// 00:00.
		if( bpInfoText != null ){
			int hour = kaifukuSec / 3600;
			int min = ( kaifukuSec % 3600 ) / 60;
			// Hours and minutes are zero-padded to at least two digits.
			string hourText = "00";
			if( hour >= 10 ){
				hourText = string.Empty + hour;
			}
			else{
				hourText = "0" + hour;
			}		
			string minText = "00";
			if( min >= 10 ){
				minText = string.Empty + min;
			}
			else{
				minText = "0" + min;
			}		
			bpInfoText.text = "あと " + hourText + ":" + minText + " でBP回復";
		}
	}
	public void OnDispBpInfo()
	{
		// The flag keeps repeated calls from toggling the panel again.
		if( bpInfoDispFlg == false ){
			bpInfoDispFlg = true;
			if( bpInfoObj != null ){
				bpInfoObj.SetActive(true);
			}
		}
	}
	public void OnUnDispBpInfo()
	{
		if( bpInfoDispFlg == true ){
			bpInfoDispFlg = false;
			if( bpInfoObj != null ){
				bpInfoObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Switches to the main-menu layout: only index 1 of ActiveChangeObj stays visible, and
	/// sougouModeObj is shown.
	/// </summary>
	public void OnUISougouMainMode(){
		Debug.LogError("OnUISougouMainMode");
		if( ActiveChangeObj != null ){
			if( ActiveChangeObj[0] != null ){
				ActiveChangeObj[0].SetActive(false); //封筒アイコン
			}
			if( ActiveChangeObj[1] != null ){
				ActiveChangeObj[1].SetActive(true); //ホーム
			}
			for( int i=2 ; i<ActiveChangeObj.Length ; i++ ){
				if( ActiveChangeObj[i] != null ){
					ActiveChangeObj[i].SetActive(false);
				}
			}
		}
		if( sougouModeObj != null ){
			sougouModeObj.SetActive(true);
		}
	}

	/// <summary>
	/// These variants only set mainObj: it is shown for All, MainOnly and MainAndBack, and hidden
	/// for BackOnly, HelpOnly and BackAndHelp.
	/// </summary>
	public void OnDispUIAll(){
		if ( mainObj != null ) { mainObj.SetActive(true); }
	}
	public void OnDispUIMainOnly(){
		if ( mainObj != null ) { mainObj.SetActive(true); }
	}
	public void OnDispUIBackOnly(){
		if ( mainObj != null ) { mainObj.SetActive(false); }
	}
	public void OnDispUIHelpOnly(){
		if ( mainObj != null ) { mainObj.SetActive(false); }
	}
	public void OnDispUIMainAndBack(){
		if ( mainObj != null ) { mainObj.SetActive(true); }
	}
	public void OnDispUIBackAndHelp(){
		if ( mainObj != null ) { mainObj.SetActive(false); }
	}
}
