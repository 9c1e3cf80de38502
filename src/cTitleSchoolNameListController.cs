/*
 * Drives a paged list of school-name buttons on top of cItemControllerLimited. SetListData stores
 * the full school array and the page size, and SetPage moves to another page. Both recompute the
 * inherited m_Max and then call Reflesh. Reflesh maps each child button's UniqueID to an index in
 * the full array and gives the button its school data, plus body and frame sprites chosen by rank.
 * The sprite slots stay null until SetFrameSpriteData fills them. SelectItem forwards a name, rank
 * and id to the listeners managed by the event methods.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.UI;

using Library.Common;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Title/School Name List")]
public class cTitleSchoolNameListController : cItemControllerLimited
{
    cSchollNameButton.cSchoolData[] m_SchoolList;
    int m_PageIndex;
    int m_PageCapacity = 0;
    cClickItemEvent m_ClickItemEvent = new cClickItemEvent();
    // sprite:section, item:value
    private Sprite[,] m_SpriteData = new Sprite[System.Enum.GetNames(typeof(eSpriteType)).Length, telvarenDefine.SCHOOL_RANK_MAX];

    [System.Serializable]
    sealed class cClickItemEvent : UnityEvent<string, int, int>
    {
    }

    public void SetListData(cSchollNameButton.cSchoolData[] data, int page_capacity, bool reset_school_value)
    {
        m_SchoolList = data;
        m_PageCapacity = page_capacity;
        m_PageIndex = 0;
        // m_Max is the item count of the first page. With capacity 10, 25 schools give 10, 4
        // schools give 4, and null data gives 0.
        m_Max = Mathf.Clamp(data == null ? 0 : data.Length, 0, page_capacity);
        Reflesh(reset_school_value);
    }

    public void SetFrameSpriteData(Sprite[] body, Sprite[] frame)
    {
        // Entries past SCHOOL_RANK_MAX are dropped, and a null array leaves that section's earlier
        // sprites in place.
        for (int sect = 0; sect < System.Enum.GetNames(typeof(eSpriteType)).Length; sect++)
        {
            Sprite[] sp = null;

            switch ((eSpriteType)sect)
            {
                case eSpriteType.Body: { sp = body; break; }
                case eSpriteType.Frame: { sp = frame; break; }
            }

            if (sp != null)
            {
                for (int val = 0; val < sp.Length; val++)
                {
                    if (val < m_SpriteData.GetLength(1))
                    {
                        m_SpriteData[sect, val] = sp[val];
                    }
                }
            }
        }
    }

    // 枠画像タイプ
    enum eSpriteType : int
    {
        Body,
        Frame,
    }

    public void SetPage(int page)
    {
        // Asking for the current page returns at once, so no refresh or scroll reset happens.
        if (page == m_PageIndex)
            return;
        m_PageIndex = Mathf.Clamp(page, 0, (m_SchoolList == null ? 0 : m_SchoolList.GetLength(0)));
        // Gives the item count of the requested page. With 25 schools and capacity 10, page 1
        // gives 25 / 20 = 1, which is a full page of 10. Page 2 gives 25 / 30 = 0, marking the
        // last partial page, so the count is 25 - 20 = 5.
        m_Max = (m_SchoolList == null ? 0 : ((m_SchoolList.Length / ((page + 1) * m_PageCapacity) <= 0) ? m_SchoolList.Length - page * m_PageCapacity : m_PageCapacity));
        Reflesh(true);
    }

    public void SelectItem(string name, int rank, int id)
    {
        if (m_ClickItemEvent != null)
            m_ClickItemEvent.Invoke(name, rank, id);
    }

    public void Reflesh(bool reset_scroll_value)
    {
        if (reset_scroll_value)
        {
            // A value of 1 puts the view at the top for a scrollbar in the default bottom-to-top
            // direction.
            ScrollRect srect = GetComponentInParent<ScrollRect>();
            if (srect && srect.verticalScrollbar)
            {
                srect.verticalScrollbar.value = 1f;
            }
        }
        if (m_SchoolList != null)
        {
            // OnPostSetupItems runs before the buttons are gathered; the true argument also
            // includes inactive buttons.
            this.OnPostSetupItems();
            cSchollNameButton[] buttons = this.GetComponentsInChildren<cSchollNameButton>(true);
            if (buttons != null)
            {
                foreach (var b in buttons)
                {
                    if (b)
                    {
                        // Maps the on-page slot to the full array. For example, UniqueID 3 on page
                        // 2 with capacity 10 is index 23. An index at or past the end gives null
                        // data and null sprites.
                        int idx = b.UniqueID + m_PageIndex * m_PageCapacity;
                        cSchollNameButton.cSchoolData data = ((m_SchoolList == null || m_SchoolList.Length <= idx) ? null : m_SchoolList[idx]);
                        base.OnUpdateItem(b.UniqueID, b.gameObject);
                        b.SetSchoolData(this, b.UniqueID, data,
                        m_SpriteData == null || data == null ? null : m_SpriteData[(int)eSpriteType.Body, data.Rank - 1],
                        m_SpriteData == null || data == null ? null : m_SpriteData[(int)eSpriteType.Frame, data.Rank - 1]
                        );
                    }
                }
            }
        }
    }

    public override void OnUpdateItem(int itemCount, GameObject obj)
    {
        base.OnUpdateItem(itemCount, obj);
        if (obj && obj.activeSelf)
        {
            var button = obj.GetComponent<cSchollNameButton>();
            if (button != null)
            {
                int idx = itemCount + m_PageIndex * m_PageCapacity;
                // Unlike Reflesh, this wraps the index with Mathf.Repeat, so with 25 schools,
                // index 27 shows school 2 rather than nothing.
                cSchollNameButton.cSchoolData data = m_SchoolList == null ? null : m_SchoolList[(int)Mathf.Repeat((float)idx, (float)m_SchoolList.Length)];
                button.SetSchoolData(this, itemCount, data,
                m_SpriteData == null || data == null ? null : m_SpriteData[(int)eSpriteType.Body, data.Rank - 1],
                m_SpriteData == null || data == null ? null : m_SpriteData[(int)eSpriteType.Frame, data.Rank - 1]
                );
            }
        }
    }

    public void AddSelectedEvent(UnityAction<string, int, int> act)
    {
        m_ClickItemEvent.AddListener(act);
    }

    /// <summary>
    /// Drops every existing listener, including those added through AddSelectedEvent, and leaves
    /// only the given action.
    /// </summary>
    public void SetSelectEvent(UnityAction<string, int, int> act)
    {
        this.ClearSelectedEvent();
        this.AddSelectedEvent(act);
    }

    public void RemoveSelectedEvent(UnityAction<string, int, int> act)
    {
        m_ClickItemEvent.RemoveListener(act);
    }

    public void ClearSelectedEvent()
    {
        m_ClickItemEvent.RemoveAllListeners();
    }
}
