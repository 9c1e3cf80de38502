/*
 * Fills one scroll row with several plates, one player each, from the slice its parent controller
 * passes to OnUpdateItem; plates with no player are hidden. Each cPlateInfo sets up its
 * cBuinPlateForOrder with a name, a face image, colors by position and a tap callback. A tap goes
 * from the plate to cPlateInfo.OnSelected, which adds the stored player, then to this row's
 * OnSelected. That method checks the player is shown on one of its plates and passes the tap to
 * the parent's SelectItem.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using System.Linq;

using Library.Common;

/// <summary>
/// 入れ替えリストの個々の要素
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Order/ChangeList Item")]
public sealed class cOrderChangeListItem : cMonoBehaviourEx
{
    //要素を構成する配列データ
    [SerializeField]
    private cPlateInfo[] m_Plates = null;

    /// <summary>
    /// One sprite per ePOSITION name minus one. It is indexed by mainposition - 1, so position
    /// value 1 uses element 0.
    /// </summary>
    [Header("画像関連")]
    [SerializeField]
    //守備位置画像
    private Sprite[] m_PositionNameSprite = new Sprite[Enum.GetNames(typeof(cCharactorData.ePOSITION)).Length - 1];

    /// <summary>
    /// The controller reads this from the template to find how many players a row holds.
    /// </summary>
    public int PlateCount
    {
        get
        {
            return m_Plates == null ? 0 : m_Plates.Length;
        }
    }

    /// <summary>
    /// The row index; the controller multiplies it by the plate count to find the row's first
    /// player.
    /// </summary>
    public int UniqueID { get; private set; }

    public cOrderChangeListController Parent
    {
        private get;
        set;
    }

    /// <summary>
    /// 対象をデータを受け取って初期化
    /// </summary>
    public void OnUpdateItem(int id, params cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo[] data)
    {
        // The id is stored before any early return, so even empty rows keep their index.
        this.UniqueID = id;

        if (m_Plates == null)
        {
            return;
        }

        // A null slice means the row lies past the end of the list, so every plate is hidden.
        if (data == null)
        {
            foreach (var i in m_Plates)
            {
                i.SetActivate(false);
            }
        }
        else
        {
            for (int i = 0; i < m_Plates.Length; i++)
            {
                if (m_Plates[i] == null)
                {
                    continue;
                }

                // In a short last row, plates past the data are hidden: one player on three plates
                // hides plates 1 and 2.
                if (i >= data.Length)
                {
                    m_Plates[i].SetActivate(false);
                }
                else
                {
                    m_Plates[i].SetActivate(true);
                    m_Plates[i].Parent = this;
                    m_Plates[i].OnUpdateItem(data[i], m_PositionNameSprite, this.OnSelected);
                }
            }
        }
    }

    private void OnValidate()
    {
        // Keeps the sprite array length in the editor matched to the enum count minus one.
        telvarenUtility.FixedArray(ref m_PositionNameSprite, Enum.GetNames(typeof(cCharactorData.ePOSITION)).Length - 1);
    }

    //選択したときのイベント
    private void OnSelected(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo call, cBuinPlateForOrder plate)
    {
        if (call == null || m_Plates == null)
        {
            return;
        }

        // Taps are ignored unless the player is shown on one of this row's plates; -1 marks a
        // plate with no player.
        if (!m_Plates.Any( x => x.CharacterID == call.id && x.CharacterID != -1 && call.id != -1))
        {
            return;
        }

        if (this.Parent)
        {
            this.Parent.SelectItem(call, plate);
        }
    }

    [Serializable]
    private sealed class cPlateInfo
    {
        [SerializeField]
        private cBuinPlateForOrder m_Data = null;

        public cOrderChangeListItem Parent { private get; set; }

        private cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo m_Info = null;

        private UnityAction<cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo , cBuinPlateForOrder> m_SelectedEvent = null;

        /// <summary>
        /// -1 when no player has been given to this plate.
        /// </summary>
        public int CharacterID
        {
            get
            {
                return m_Info == null ? -1 : m_Info.id;
            }
        }

        /// <summary>
        /// アクティブ状態を変更する
        /// </summary>
        public void SetActivate(bool flag)
        {
            m_Data.SafeSetActivate(flag, false);
        }

        /// <summary>
        /// 対象のデータを受け取って初期化を行う
        /// </summary>
        public void OnUpdateItem(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo data, Sprite[] position_name_data, UnityAction<cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo,cBuinPlateForOrder> on_selected_call)
        {
            // The player's appearance fields are copied into a Parameta, which SetFacePlateImg
            // uses to draw the face.
            var camera_param = new cCharactorData.Parameta()
            {
                body = data.body,
                skin = data.skin,
                hair = data.hair,
                ear = data.ear,
                eye = data.eye,
                eyebro = data.eyebro,
                mouth = data.mouth,
                nose = data.nose,
                lvunit = data.lvunit
            };

            // White stays for both colors when the position matches none of the cases below.
            var position_text_col = Color.white;//テキスト部のカラー
            var position_text_dark_col = Color.white;//テキスト部のカラー

            // The positions fall into four color groups (pitcher, catcher, infield, outfield),
            // each with a normal and a dark text color.
            switch ((cCharactorData.ePOSITION)data.mainposition)
            {
                case cCharactorData.ePOSITION.PITCHER:
                    position_text_col = new Color32(236, 59, 32, 255);
                    position_text_dark_col = new Color32(255, 211, 175, 255);
                    break;

                case cCharactorData.ePOSITION.CATCHER:
                    position_text_col = new Color32(90, 40, 148, 255);
                    position_text_dark_col = new Color32(234, 220, 254, 255);
                    break;

                case cCharactorData.ePOSITION.FIRST:
                case cCharactorData.ePOSITION.SECOND:
                case cCharactorData.ePOSITION.THIRD:
                case cCharactorData.ePOSITION.SHORT:
                    position_text_col = new Color32(198, 107, 0, 255);
                    position_text_dark_col = new Color32(255, 235, 185, 255);
                    break;

                case cCharactorData.ePOSITION.LEFT:
                case cCharactorData.ePOSITION.CENTER:
                case cCharactorData.ePOSITION.RIGHT:
                    position_text_col = new Color32(3, 108, 49, 255);
                    position_text_dark_col = new Color32(193, 253, 207, 255);
                    break;
            }


            m_Data.Init();
            m_Data.SetName(data.familyname);

            m_Data.SetCharId(data.id);

            m_Data.SetFacePlateImg(camera_param, data.rare);

            m_Data.SetPositionImg(position_text_col, Color.white, position_text_dark_col);

            // The plate reports taps to the private OnSelected, which adds the stored player
            // before calling the row's event.
            m_Data.SetCallBack(OnSelected);

            if (position_name_data != null)
            {
                // mainposition is 1-based against the sprite array, so position 1 reads element 0.
                m_Data.SetPositionNameImg(position_name_data[(int)data.mainposition - 1]);
            }
            // The event and the player are stored last. OnSelected reads m_Info, so a tap always
            // reports the player given most recently.
            m_SelectedEvent = on_selected_call;

            m_Info = data;
        }

        private void OnSelected(cBuinPlateForOrder call)
        {
            // Before the first OnUpdateItem no event is set, and a tap does nothing.
            if (this.m_SelectedEvent != null)
            {
                this.m_SelectedEvent(m_Info, call);
            }
        }
    }
}
