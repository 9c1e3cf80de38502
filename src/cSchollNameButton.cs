/*
 * Drives one school-name button in a list. cSchoolData holds a normal and a reversed name with a
 * rank and an ID, and CreateList builds these records from a prefecture name list that shares one
 * rank. SetSchoolData stores a record, picks the name variant from a global flag and fills the
 * name and level texts. A press plays the confirm sound and reports the name, rank and ID to the
 * selection controller or list controller the button was given. OnButton has nowhere to report
 * unless SetController or the five-argument SetSchoolData was called first.
 */
using CommonDefine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学校名ボタン
/// </summary>
public class cSchollNameButton : cActor
{
    //学校名データ
    public class cSchoolData
    {
        /// <summary>
        /// Has one slot per eReverseType member, indexed by the enum's int value.
        /// </summary>
        private string[] m_NameData = new string[System.Enum.GetValues(typeof(eReverseType)).Length];

        /// <summary>
        /// These values double as indices into m_NameData and into each source name array: Normal
        /// is 0 and Reverse is 1.
        /// </summary>
        public enum eReverseType
        {
            Normal,  //通常
            Reverse, //リバース
        }

        public cSchoolData(string normal_name, string reverse_name, int rank, int id)
        {
            m_NameData[(int)eReverseType.Normal] = normal_name;
            m_NameData[(int)eReverseType.Reverse] = reverse_name;

            Rank = rank;
            ID = id;
        }


        /// <summary>
        /// Returns the slot chosen by Type. Type starts as Normal, so the normal name is returned
        /// until Type is set.
        /// </summary>
        public string Name { get { return m_NameData[(int)Type]; } }
        public int Rank { get; private set; }
        public int ID { get; private set; }

        public eReverseType Type
        {
            // Outside code can set Type but not read it; inside the class it is read only through
            // Name.
            private get;
            set;
        }

        /// <summary>
        /// 学校名リストから学校名データを作成
        /// </summary>
        /// <param name="namelist"></param>
        /// <returns></returns>
        public static List<cSchoolData> CreateList(List<cPrefecturesSchoolName.cSchName> namelist, int _rank)
        {
            // A null list gives null rather than an empty list.
            if (namelist == null) return null;

            List<cSchoolData> ret = new List<cSchoolData>();

            for (int i = 0; i < namelist.Count; i++)
            {
                // Each source name array needs at least two entries, the normal name at index 0
                // and the reversed name at index 1.
                ret.Add(new cSchoolData(namelist[i].name[(int)eReverseType.Normal], namelist[i].name[(int)eReverseType.Reverse], _rank, namelist[i].id));
            }

            return ret;
        }
    }

    [SerializeField, Header("学校名オブジェクト")]
    Text m_NameText = null; //学校名テキスト

    [SerializeField, Header("ランクオブジェクト")]
    Text m_RankText = null; //ランクテキスト

    [SerializeField, Header("背景オブジェクト")]
    Image m_BaseImage = null; //背景画像

    [SerializeField, Header("学校名背景オブジェクト")]
    Image m_BaseNameImage = null; //学校名背景画像

    [SerializeField, Header("レベル背景オブジェクト")]
    Image m_BaseLevelImage = null; //ランク背景画像

    [SerializeField, Header("SEデータオブジェクト")]
    AudioSource m_SETitile = null;  //決定時SE
    
    cSchoolData m_School = null; //学校名データ
    cDistrictSelectController m_DistrictSelectController = null; //選択管理

    
    cTitleSchoolNameListController m_Ctrl = null;


    /// <summary>
    /// ユニークID
    /// </summary>
    public int UniqueID { get; private set; }



    public void InitData()
    {
    }
    
    /// <summary>
    /// 学校名情報を設定
    /// </summary>
    /// <param name="_schoolData"></param>
    public void SetSchoolData(cSchoolData _schoolData)
    {
        if (_schoolData == null) return;

        //タイトルに応じて名前表示を切り替える
        m_School = _schoolData;
        // The global flag is cast straight to the enum, so 1 selects Reverse; the flag must be 0
        // or 1 for Name to find a slot.
        m_School.Type = (cSchoolData.eReverseType)cGlobalData.schoolnameReverseUseFlg;
        
        m_NameText.text = m_School.Name;
        // A rank of 3 shows as "lv.3".
        m_RankText.text = "lv." + m_School.Rank;        
    }

    
    /// <summary>
    /// Stores the list controller and ID first, then fills the texts and sprites.
    /// </summary>
    public void SetSchoolData(
        cTitleSchoolNameListController controller,
        int id,
        cSchoolData _schoolData,
        Sprite body,
        Sprite frame
    )
    {
        m_Ctrl = controller;
        UniqueID = id;
        // A null record leaves the texts unchanged, but the sprites are still applied.
        SetSchoolData(_schoolData);
        ChangeBaseSprite(body, frame);
    }

    /// <summary>
    /// 選択管理クラスを設定
    /// </summary>
    /// <param name="controller"></param>
    public void SetController(cDistrictSelectController controller)
    {
        m_DistrictSelectController = controller;
    }

    /// <summary>
    ///　押下時の処理 
    /// </summary>
    public void OnButton()
    {
        // If both controllers are set, one press runs both branches, so the sound plays twice and
        // two selections are reported.
        if (m_DistrictSelectController != null)
        {
            cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0.0f);
            cSystem.AudioMgr.ActiveListener(true);
            cSystem.AudioMgr.RegisterValue(m_SETitile);
            cSystem.AudioMgr.Play(m_SETitile.name, cAudioManager.eSoundType.SE, 0.0f, null);
            m_DistrictSelectController.OnSelectName(m_School.Name, m_School.Rank, m_School.ID);
        }

        if (m_Ctrl)
        {
            cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0.0f);
            cSystem.AudioMgr.ActiveListener(true);
            cSystem.AudioMgr.RegisterValue(m_SETitile);
            cSystem.AudioMgr.Play(m_SETitile.name, cAudioManager.eSoundType.SE, 0.0f, null);
            m_Ctrl.SelectItem(m_School.Name, m_School.Rank, m_School.ID);
        }
    }
    
    /// <summary>
    /// 背景画像を変更
    /// </summary>
    /// <param name="sprite"></param>
    public void ChangeBaseSprite(Sprite sprite, Sprite frame)
    {
        // Each image is optional, and the frame sprite goes to both the name and level
        // backgrounds.
        if (m_BaseImage != null)
        {
            m_BaseImage.sprite = sprite;
        }

        if (m_BaseNameImage != null)
        {
            m_BaseNameImage.sprite = frame;
        }

        if (m_BaseLevelImage != null)
        {
            m_BaseLevelImage.sprite = frame;
        }
    }
}
