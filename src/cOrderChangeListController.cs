/*
 * Drives a scrolling list of candidate players for a lineup swap, shown as rows that each hold
 * several plates. SetList stores the candidates and calls Reflesh. Reflesh works out how many rows
 * are needed and gives each cOrderChangeListItem child its slice of players through
 * GetListOffsetData. A tap on a plate comes back from the row into SelectItem, which moves the
 * highlight and fills the detail panels. m_ItemCount (plates per row) is shared by the row count
 * and the slice offsets, and it stays 1 until Reflesh reads it from the scroll item template.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Library.Common;

/// <summary>
/// 入れ替えリストコントローラー
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Order/ChangeList Controller")]
public sealed class cOrderChangeListController : cItemControllerLimited
{
    /// <summary>
    /// Panels for the selected candidate, or for DefaultItem when nothing is selected; only one of
    /// the pair is active, depending on whether the player is a pitcher.
    /// </summary>
    [Header("詳細")]
    [SerializeField]
    private cOrderDetail_Fielder m_Fielder = null;
    [SerializeField]
    private cOrderDetail_Pitcher m_Pitcher = null;
    /// <summary>
    /// Panels for the selected candidate only; SelectItem leaves them untouched when the selection
    /// is cleared.
    /// </summary>
    [Header("入れ替え")]
    [SerializeField]
    private cOrderDetail_Fielder m_ChangeFielder = null;
    [SerializeField]
    private cOrderDetail_Pitcher m_ChangePitcher = null;
    [Header("ボタン")]
    [SerializeField]
    private GameObject m_DetailButton = null;
    [SerializeField]
    private GameObject m_DecideButton = null;

    //表示させる選手データリスト
    private cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo[] m_RemainingMemberData = null;

    /// <summary>
    /// The plate that is highlighted now, so that its highlight can be removed when another plate
    /// is tapped.
    /// </summary>
    private cBuinPlateForOrder m_SelectedPlate = null;

    /// <summary>
    /// Number of plates per row. It is read from the template's PlateCount and kept at least 1, so
    /// the row-count division in Reflesh never divides by zero.
    /// </summary>
    private int m_ItemCount = 1;

    /// 選択した選手情報
    public cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo SelectedItem { get; private set; }

    /// 入れ替え対象選手の詳細情報
    public cOrderItem DefaultItem { get; set; }

    /// <summary>
    /// リストのデータを設定
    /// </summary>
    public void SetList(params cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo[] data)
    {
        m_RemainingMemberData = data;

        // Passing true scrolls back to the top, so a new list does not open at the old scroll
        // position.
        this.Reflesh(true);

        // Calling SetList() with no arguments gives an empty array, and the selection reset below
        // is skipped in that case.
        if (data != null && data.Length > 0)
        {
            // Selecting with both arguments null clears any old highlight and shows DefaultItem in
            // the detail panels.
            this.SelectItem(null, null);
        }
    }

    /// <summary>
    /// Returns up to m_ItemCount players starting at start_idx, or null past the end. For example,
    /// with 7 players and 3 per row, start_idx 6 gives a one-element array, and the row hides its
    /// other two plates.
    /// </summary>
    private cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo[] GetListOffsetData(int start_idx)
    {
        if (m_RemainingMemberData == null || start_idx >= m_RemainingMemberData.Length)
        {
            return null;
        }

        List<cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo> pRes = new List<cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo>();

        for (int i = start_idx; i < start_idx + m_ItemCount; ++i)
        {
            if (i >= m_RemainingMemberData.Length)
            {
                continue;
            }

            pRes.Add(m_RemainingMemberData[i]);
        }

        return pRes.ToArray();
    }

    /// <summary>
    /// A tap on the plate that is already selected deselects it and forces data to null, so the
    /// panels fall back to DefaultItem. A tap on another plate moves the highlight to it. A null
    /// plate only removes the current highlight.
    /// </summary>
    public void SelectItem(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo data, cBuinPlateForOrder plate)
    {
        if (plate != null)
        {
            if (plate.CheckSelect())
            {
                plate.SetDarkImgActive(false);
                plate.SetSelectIconActive(false);
                plate.SetSelectFlg(false);
                data = null;
                m_SelectedPlate = null;
            }
            else
            {
                if (m_SelectedPlate != null)
                {
                    m_SelectedPlate.SetDarkImgActive(false);
                    m_SelectedPlate.SetSelectIconActive(false);
                    m_SelectedPlate.SetSelectFlg(false);
                }

                plate.SetDarkImgActive(true);
                plate.SetSelectIconActive(true);
                plate.SetSelectFlg(true);
                m_SelectedPlate = plate;
            }
        }
        else if(m_SelectedPlate != null)
        {
            m_SelectedPlate.SetDarkImgActive(false);
            m_SelectedPlate.SetSelectIconActive(false);
            m_SelectedPlate.SetSelectFlg(false);
        }

        if (data == null)
        {
            if (this.DefaultItem != null)
            {
                // The pitcher panel is shown for DefaultItem when its defence position is PITCHER;
                // any other position uses the fielder panel.
                if (this.DefaultItem.MemberInfo.DefencePosition == cCharactorData.ePOSITION.PITCHER)
                {
                    m_Pitcher.SafeSetActivate(true, false);
                    m_Fielder.SafeSetActivate(false, false);
                }
                else
                {
                    m_Pitcher.SafeSetActivate(false, false);
                    m_Fielder.SafeSetActivate(true, false);
                }

                // Both panels get the info, the hidden one included. The as cast gives null if
                // MemberInfo is not a cAccessStatusSetInfo.
                m_Pitcher.SetInformation(this.DefaultItem.MemberInfo as cOrderController.cAccessStatusSetInfo);
                m_Fielder.SetInformation(this.DefaultItem.MemberInfo as cOrderController.cAccessStatusSetInfo);
            }
            m_DetailButton.SafeSetActivate(false, false);
            m_DecideButton.SafeSetActivate(false, false);
        }
        else
        {
            // Here the candidate's position is compared with telvarenDefine.eDefenceType, not with
            // the ePOSITION enum used for DefaultItem.
            if (data.mainposition == telvarenDefine.eDefenceType.Pitcher)
            {
                m_Pitcher.SafeSetActivate(true, false);
                m_Fielder.SafeSetActivate(false, false);
                m_ChangePitcher.SafeSetActivate(true, false);
                m_ChangeFielder.SafeSetActivate(false, false);
            }
            else
            {
                m_Pitcher.SafeSetActivate(false, false);
                m_Fielder.SafeSetActivate(true, false);
                m_ChangePitcher.SafeSetActivate(false, false);
                m_ChangeFielder.SafeSetActivate(true, false);
            }

            // All four panels get their own newly created info object, so the hidden panels are
            // also up to date.
            m_Pitcher.SetInformation(cOrderController.cAccessStatusSetInfo.Create(data));
            m_ChangePitcher.SetInformation(cOrderController.cAccessStatusSetInfo.Create(data));
            m_Fielder.SetInformation(cOrderController.cAccessStatusSetInfo.Create(data));
            m_ChangeFielder.SetInformation(cOrderController.cAccessStatusSetInfo.Create(data));

            m_DetailButton.SafeSetActivate(true, false);
            m_DecideButton.SafeSetActivate(true, false);
        }

        // This is null after a deselect, so callers can tell that no candidate is chosen.
        this.SelectedItem = data;
    }

    /// <summary>
    /// リストの以下項目を更新する
    /// </summary>
    public void Reflesh(bool reset_scroll_value)
    {
        if (reset_scroll_value)
        {
            var scroll_rect = this.GetComponentInParent<ScrollRect>();
            if (scroll_rect && scroll_rect.verticalScrollbar)
            {
                // With the default bottom-to-top direction, a vertical scrollbar value of 1 is the
                // top of the list.
                scroll_rect.verticalScrollbar.value = 1f;
            }
        }

        // With no data set, the rows are left as they are.
        if (m_RemainingMemberData != null)
        {
            m_ItemCount = 1;
            if (this.InfiniteScroll && this.InfiniteScroll.ItemBase)
            {
                var item_list = this.InfiniteScroll.ItemBase.GetComponent<cOrderChangeListItem>();

                m_ItemCount = Mathf.Max(1, item_list.PlateCount);
            }

            // Rows are found by ceiling division: 7 players at 3 per row gives (6/3)+1 = 3 rows,
            // and 6 players gives (5/3)+1 = 2.
            m_Max = m_RemainingMemberData == null || m_RemainingMemberData.Length <= 0 ? 0 : ((m_RemainingMemberData.Length - 1) / m_ItemCount) + 1;

            this.OnPostSetupItems();

            // Rows that already exist are refreshed here at once. Each one's UniqueID is its row
            // index, so row 2 at 3 per row starts at player 6.
            var results = this.GetComponentsInChildren<cOrderChangeListItem>();
            if (results != null)
            {
                foreach (var r in results)
                {
                    if (r)
                    {
                        base.OnUpdateItem(r.UniqueID, r.gameObject);
                        // Parent is set so that plate taps in this row can reach SelectItem.
                        r.Parent = this;
                        r.OnUpdateItem(r.UniqueID, this.GetListOffsetData(r.UniqueID * m_ItemCount));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 対象のオブジェクトを更新する
    /// </summary>
    public override void OnUpdateItem(int itemCount, GameObject obj)
    {
        // The base handling runs first; the row's own content is filled only if its object is
        // active.
        base.OnUpdateItem(itemCount, obj);

        if (obj && obj.activeSelf)
        {
            var info = obj.GetComponent<cOrderChangeListItem>();

            if (info)
            {
                info.Parent = this;
                // itemCount is the row index here, so multiplying by m_ItemCount gives the index
                // of the row's first player.
                info.OnUpdateItem(itemCount, this.GetListOffsetData(itemCount * m_ItemCount));
            }
        }
    }
}
