/*
 * Drives a recycled scroll list of Big League ranking rows. It keeps the ranking array, gives the
 * base controller the row count and binds each pooled cBigLeagueRankingListItem to an entry.
 * SetListData stores the array and calls Reflesh, which rebinds every pooled row at once, while
 * OnUpdateItem handles a single row that the base controller reuses. Row indexes wrap around the
 * array length.
 */
#region


using Library.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

#endregion

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Ranking List")]
public class cBigLeagueRankingListController : cItemControllerLimited
{
    [SerializeField]
    private RectTransform m_Rect;

    private cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[] m_RankingData;

    private Scrollbar m_VerticalScrollbar;
    /// <summary>
    /// Looked up lazily from the parent ScrollRect and cached. The Unity null check (== false) also
    /// treats a destroyed scrollbar as missing, so it is looked up again.
    /// </summary>
    private Scrollbar VerticalScrollBar
    {
        get
        {
            if(m_VerticalScrollbar == false)
            {
                var scroll_rect = GetComponentInParent<ScrollRect>();
                if (scroll_rect)
                {
                    m_VerticalScrollbar = scroll_rect.verticalScrollbar;
                }
            }
            return m_VerticalScrollbar;
        }
    }


    public void SetInstantateItemCount()
    {
        if(m_Rect != null)
        {
            Vector2 scroll_rect_size = m_Rect.rect.size;
            // Number of rows that fit the visible height, plus three spares. For example, a
            // 600-high area with 100-high rows and 20 spacing gives 600 / 120 = 5, plus 3 = 8.
            InfiniteScroll.InstantateItemCount = (int)(scroll_rect_size.y / (InfiniteScroll.ItemBase.sizeDelta.y + InfiniteScroll.Spacing)) + 3;
        }
    }

    public void SetListData(cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[] data, bool reset_scroll)
    {
        m_RankingData = data;
        Reflesh(reset_scroll);
    }

    public void SetScrollValue(float value01)
    {
        if (VerticalScrollBar)
        {
            VerticalScrollBar.value = Mathf.Clamp01(value01);
        }
    }

    public int GetInstantetrItemCount()
    {
        return InfiniteScroll.InstantateItemCount;
    }

    public void Reflesh(bool reset_scroll_value)
    {
        var count = 0;
        if (reset_scroll_value)
        {
            // A value of 1 is the top of a vertical Unity scrollbar.
            SetScrollValue(1f);
        }

        // Row count for the base controller; null data gives 0 rows.
        m_Max = m_RankingData == null ? 0 : m_RankingData.Length;
        OnPostSetupItems();

        var items = GetComponentsInChildren<cBigLeagueRankingListItem>(true);
        var baseTransform = InfiniteScroll.ItemBase;
        if (items != null)
        {
            foreach (var item in items)
            {
                if (item)
                {
                    // Skips the template row that pooled rows are copied from.
                    if (item.gameObject == baseTransform.gameObject)
                    {
                        continue;
                    }

                    base.OnUpdateItem(item.UniqueID, item.gameObject);
                    if (m_RankingData != null && m_RankingData.Length > 0)
                    {
                        // After a reset, rows are numbered 0, 1, 2 and so on in child order.
                        // Without a reset each row keeps its own UniqueID, so the increment below
                        // has no effect. Mathf.Repeat wraps the index; for example, index 7 with 5
                        // entries reads entry 2.
                        count = reset_scroll_value ? count : item.UniqueID;
                        item.OnUpdateItem(count, m_RankingData[(int) Mathf.Repeat(count, m_RankingData.Length)]);
                        ++count;
                    }
                }
            }
        }
    }

    public override void OnUpdateItem(int itemCount, GameObject obj)
    {
        // Only active rows are bound. With no data the row receives null, records its id and keeps
        // its old visuals.
        base.OnUpdateItem(itemCount, obj);
        if (obj && obj.activeSelf)
        {
            var element = obj.GetComponent<cBigLeagueRankingListItem>();
            if (element != null)
            {
                element.OnUpdateItem(
                    itemCount,
                    m_RankingData == null
                        ? null
                        : m_RankingData[(int) Mathf.Repeat(itemCount, m_RankingData.Length)]);
            }
        }
    }

    [System.Serializable]
    private sealed class cUserInfoEvent : UnityEvent<int>
    {
    }
}
