/*
 * Fills the equipment panel from cGlobalData.kizaiData: for each slot up to KIZAI_TYPE_MAX,
 * OnInitKizai sets a level sprite, durability gauges, name, rarity plate and icon. The two
 * OnInitFor methods run this refresh and record which screen opened the panel. OnBackButtonPush
 * uses that mode to send SWITCH_1 or SWITCH_2 to the main PlayMaker FSM.
 */
using UnityEngine;
using UnityEngine.UI;

public class cKizaiController : MonoBehaviour
{
	// graph node
	[SerializeField] private PlayMakerFSM			mainPlaymakerFSM;
	[SerializeField] private Sprite[]				toshulevelSprTbl;
	[SerializeField] private Sprite[]				yashulevelSprTbl;
	[SerializeField] private Text[]					kizaiNameList;
	[SerializeField] private Image[]				kizaiLvList;
	[SerializeField] private Image[]				kizaiGaugeListB;
	[SerializeField] private Image[]				kizaiGaugeListY;
	[SerializeField] private Image[]				kizaiGaugeListR;
	[SerializeField] private Image[]				kizaiRarePlateList;
	[SerializeField] private Sprite[]				kizaiRarePlateTbl;
	[SerializeField] private Image[]				kizaiIconList;
	[SerializeField] private Sprite[]				kizaiIconTbl;

	//--------------------------------------------------------------------------
	//	プライベート変数
	//--------------------------------------------------------------------------

	private readonly int SUBMODE_NOMAL = 0;
	private readonly int SUBMODE_TMENU = 1;

	/// <summary>
	/// Set by OnInitForGamenaiMain or OnInitForTrainingMenu; any other value makes OnBackButtonPush
	/// send nothing.
	/// </summary>
	int subMode;

	delegate void KizaiControllerCallback();

	void Awake() {
		subMode = 0;
	}

	void Update() {
    }
    

	// 閉じる
	public void OnBackButtonPush() {
		if (null != this.mainPlaymakerFSM){
			if(subMode == SUBMODE_NOMAL){
				this.mainPlaymakerFSM.SendEvent("SWITCH_1");
			}else if(subMode == SUBMODE_TMENU){
				this.mainPlaymakerFSM.SendEvent("SWITCH_2");		
			}
		}
	}

	// ゲームメイン用に初期化
	public void OnInitForGamenaiMain()
	{
		this.OnInitKizai();
		subMode = SUBMODE_NOMAL;		
	}
	// 調教メニュー用に初期化
	public void OnInitForTrainingMenu()
	{
		this.OnInitKizai();
		subMode = SUBMODE_TMENU;		
	}

	public void OnInitKizai()
	{
		int lv  = 0;
		int lvS = 0;
		int taiq = 0;
		string kizaiLvS = "---";
		for ( int i=0; i<cKizaiData.KIZAI_TYPE_MAX; i++ ) {
			if ( kizaiLvList != null ) {		
				// Slots 0 to 2 take level sprites from toshulevelSprTbl, the remaining slots from
				// yashulevelSprTbl.
				if(i<3){
					if(toshulevelSprTbl != null){
						lv = cGlobalData.kizaiData.GetKizaiLevel( i );
						// lvS is the offset from KIZAI_LEVEL_START clamped at 0 and indexes the
						// level, plate and icon tables; lv and lvS are refreshed only inside these
						// null checks.
						lvS = lv - cKizaiData.KIZAI_LEVEL_START;
						if(lvS<0){
							lvS = 0;
						}
						kizaiLvList[ i ].sprite = toshulevelSprTbl[ lvS ];
					}
				}else{
					if(yashulevelSprTbl != null){
						lv = cGlobalData.kizaiData.GetKizaiLevel( i );
						lvS = lv - cKizaiData.KIZAI_LEVEL_START;
						if(lvS<0){
							lvS = 0;
						}
						kizaiLvList[ i ].sprite = yashulevelSprTbl[ lvS ];
					}
				}
			}
			// At the start level, durability counts as 0, which empties every gauge.
			if(lv == cKizaiData.KIZAI_LEVEL_START){
				taiq = 0;
			}else{
				taiq = cGlobalData.kizaiData.GetKizaiTaikyu( i );
			}
			if ( kizaiGaugeListB != null ) {
				kizaiGaugeListB[ i ].fillAmount = ( 1.0f * taiq) / cKizaiData.KIZAI_TAIKYU_MAX;
			}
			if ( kizaiGaugeListY != null ) {
				kizaiGaugeListY[ i ].fillAmount = ( 1.0f * taiq) / cKizaiData.KIZAI_TAIKYU_MAX;
			}
			if ( kizaiGaugeListR != null ) {
				kizaiGaugeListR[ i ].fillAmount = ( 1.0f * taiq) / cKizaiData.KIZAI_TAIKYU_MAX;
			}
			// Blue shows only from 20 durability and yellow only from 12; with 15, blue is 0 while
			// yellow and red show 15 / KIZAI_TAIKYU_MAX.
			if(taiq<20){
				if ( kizaiGaugeListB != null ) {
					kizaiGaugeListB[ i ].fillAmount = 0;
				}
			}
			if(taiq<12){
				if ( kizaiGaugeListY != null ) {
					kizaiGaugeListY[ i ].fillAmount = 0;
				}
			}

			if(lv == cKizaiData.KIZAI_LEVEL_START){
				kizaiLvS = "---";
			}else{
				kizaiLvS = cGlobalData.kizaiData.GetKizaiName( i );
			}
			if ( kizaiNameList != null ) {
				kizaiNameList[ i ].text = kizaiLvS;
			}
			if (kizaiRarePlateList != null && kizaiRarePlateTbl != null) {
					kizaiRarePlateList[i].sprite = kizaiRarePlateTbl[lvS];
			}

			if(kizaiIconList != null && kizaiIconTbl != null){
				// Icons sit in blocks of five per slot, but slots 3 and 4 use blocks at 20 and 15;
				// slot 1 at lvS 2 gives 7, and index 30 is used at the start level.
				int pos = lvS + i*5;
				if( i == 3 ){
					pos = lvS + 20;
				}else if( i == 4 ){
					pos = lvS + 15;
				}
				if(lv == cKizaiData.KIZAI_LEVEL_START){
					kizaiIconList[i].sprite = kizaiIconTbl[30];
				}else{
					kizaiIconList[i].sprite = kizaiIconTbl[pos];
				}
			}
		}
	}
}
