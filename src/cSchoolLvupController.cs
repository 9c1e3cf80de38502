/*
 * Shows a level-up popup for the school. SchoolLvupData keeps the last acknowledged level, KP and
 * trust values next to the newest ones. SetData feeds in new values, and CheckLvUp compares the
 * two levels. PlayAnime fills three bars and opens the popup with ButtonOk as its OK action.
 * ButtonOk hides the panel and promotes the new values to old, so the same level-up isn't reported
 * twice.
 */
using UnityEngine;

using System;

using UnityEngine.UI;

public class cSchoolLvupController : MonoBehaviour
{
    [SerializeField] private GameObject[] barList;
    [SerializeField]
    private Text[] barTextOldPoint;
    [SerializeField]
    private Text[] barTextNewPoint;

    [SerializeField]
    private cPopupController popupCtrl;

    // LvP,KP,信頼値
    public class SchoolLvupData {
        public int oldScoolLv;
        public int oldKp;
        public int oldFriend;

        public int newScoolLv;
        public int newKp;
        public int newFriend;

        public SchoolLvupData() {
            Init();
        }

        public void Init() {
            oldScoolLv = 0;
            oldKp = 0;
            oldFriend = 0;

            newScoolLv = 0;
            newKp      = 0;
            newFriend  = 0;
        }

        /// <summary>
        /// Only a rise in level counts; gains in KP or trust alone return false.
        /// </summary>
        public bool checkLvup() {
            if (( this.oldScoolLv < this.newScoolLv )) {
                return true;
            }
            return false;
        }

        public void SetData(int old_lv,int old_kp,int old_friend,int new_lv,int new_kp,int new_friend) {
            oldScoolLv = old_lv;
            oldKp      = old_kp;
            oldFriend  = old_friend;

            newScoolLv = new_lv;
            newKp = new_kp;
            newFriend = new_friend;
        }

        public void SetData(int new_lv,int new_kp,int new_friend) {
            // The first report only sets a baseline: with old level 0, SetData(3, 10, 5) copies
            // the values into both old and new, so checkLvup stays false.
            if (this.oldScoolLv == 0) {
                this.newScoolLv = new_lv;
                this.newKp      = new_kp;
                this.newFriend  = new_friend;
                this.NextUpdate();
            }
            else {
                // Later values are taken only when the level changes, and the previous new values
                // become old first: after a baseline of 3, SetData(4, 12, 5) gives old 3 and new
                // 4; reports at the same level are ignored.
                if (this.newScoolLv != new_lv) {
                    this.NextUpdate();
                    this.newScoolLv = new_lv;
                    this.newKp      = new_kp;
                    this.newFriend  = new_friend;
                }
            }
        }

        public void NextUpdate() {
            this.oldScoolLv = this.newScoolLv;
            this.oldKp = this.newKp;
            this.oldFriend = this.newFriend;
        }
    }


    private SchoolLvupData scoolData;
    private bool playFlg;

    void Awake() {

    }

    void Update() {

    }

	public void Init(){
		if( this.scoolData == null ){
			scoolData = new SchoolLvupData();
		}
        // Also resets playFlg; SetData calls Init when no data exists yet.
        playFlg = false;
	}

    public bool CheckLvUp() {
        if (this.scoolData != null) {
            return this.scoolData.checkLvup();
        }
        return false;
    }

    /// <summary>
    /// Needs scoolData from Init or SetData and three entries in each bar text array; without
    /// popupCtrl nothing happens and playFlg stays unchanged.
    /// </summary>
    public void PlayAnime() {
        if(popupCtrl != null) {
            playFlg = true;

            if(barList != null) {
                this.barTextOldPoint[0].text = String.Empty + this.scoolData.oldScoolLv;
                this.barTextNewPoint[0].text = String.Empty + this.scoolData.newScoolLv;
                barList[0].SetActive(true);
                // The level bar is always shown, while the KP and trust bars appear only when
                // their value went up.
                if ( this.scoolData.oldKp < this.scoolData.newKp) {
                    this.barTextOldPoint[1].text = String.Empty + this.scoolData.oldKp;
                    this.barTextNewPoint[1].text = String.Empty + this.scoolData.newKp;
                    barList[1].SetActive(true);
                }
                else {
                    barList[1].SetActive(false);
                }
                if (this.scoolData.oldFriend < this.scoolData.newFriend) {
                    this.barTextOldPoint[2].text = String.Empty + this.scoolData.oldFriend;
                    this.barTextNewPoint[2].text = String.Empty + this.scoolData.newFriend;
                    barList[2].SetActive(true);
                }
                else {
                    barList[2].SetActive(false);
                }
            }

            this.popupCtrl.OnPopupOpenOK( String.Empty , ButtonOk);
            this.gameObject.SetActive(true);

            cSystem.AudioMgr.Play( "Sound/Prefab/JIN_025",cAudioManager.eSoundType.SE );
        }
    }

    public void ButtonOk() {
        // Promoting new to old keeps CheckLvUp false until a later SetData raises the level again.
        playFlg = false;
        this.gameObject.SetActive(false);
        if (this.scoolData != null) {
            this.scoolData.NextUpdate();
        }
    }

    public bool GetPlayFlg() {
        return this.playFlg;
    }

    public void SetData(int new_lv,int new_kp,int new_friend) {
        if (this.scoolData == null) {
            this.Init();
        }
        if (this.scoolData != null) {
            this.scoolData.SetData(new_lv,new_kp,new_friend);
        }
    }

}
