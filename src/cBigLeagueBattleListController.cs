/*
 * Feeds an array of big-league battle users into a limited item list: SetListData stores it and
 * rebuilds from the start, and DecideFriend edits friend flags and rebuilds in place. Reflesh sets
 * m_Max, lets the base set up items, then binds every cBigLeagueBattleListItem child except the
 * scroll template. OnUpdateItem maps each item number onto an array entry by wrapping.
 */
#region


using System.Linq;
using UnityEngine;
using UnityEngine.UI;

#endregion

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Battle List")]
public class cBigLeagueBattleListController : cItemControllerLimited
{
    private cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[] m_BattleUserData;

    public void SetListData(cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[] data)
    {
        m_BattleUserData = data;
        Reflesh(true);
    }

    /// <summary>
    /// Every entry of the user gets the new friend state, then the rows are bound again in place.
    /// </summary>
    public void DecideFriend(int user_id, bool is_friend)
    {
        if (m_BattleUserData == null)
        {
            return;
        }

        foreach (var data in m_BattleUserData)
        {
            if (data != null && data.user_id == user_id)
            {
                data.IsFriend = is_friend;
            }
        }
        Reflesh(false);
    }

    public void Reflesh(bool reset_scroll_value)
    {
        if (reset_scroll_value)
        {
            var scroll_rect = GetComponentInParent<ScrollRect>();
            if (scroll_rect && scroll_rect.verticalScrollbar)
            {
                // The scrollbar is moved only when a reset is asked for; DecideFriend keeps the
                // current position.
                scroll_rect.verticalScrollbar.value = 1.0f;
            }
        }

        if (m_BattleUserData != null)
        {
            // m_Max is set before OnPostSetupItems so the base setup sees the new row count.
            m_Max = m_BattleUserData.Length;
            OnPostSetupItems();
            var items = GetComponentsInChildren<cBigLeagueBattleListItem>(true)
                .Where(x => x.transform != InfiniteScroll.ItemBase)
                .ToArray();

            var count = 0;
            foreach (var item in items)
            {
                if (item)
                {
                    // On reset, rows are numbered 0, 1, 2 in child order; otherwise each row keeps
                    // its UniqueID, so it stays bound to the same entry.
                    count = reset_scroll_value ? count : item.UniqueID;
                    OnUpdateItem(count, item.gameObject);
                    ++count;
                }
            }
        }
    }

    public override void OnUpdateItem(int itemCount, GameObject obj)
    {
        base.OnUpdateItem(itemCount, obj);
        // Inactive rows get the base update but no data binding.
        if (obj && obj.activeSelf)
        {
            var element = obj.GetComponent<cBigLeagueBattleListItem>();
            if (element != null)
            {
                // Mathf.Repeat wraps the number, so with 5 users item 7 shows entry 2 and item -1
                // shows entry 4; a null or empty array passes null data.
                var data = (m_BattleUserData == null || m_BattleUserData.Length == 0) ? null : m_BattleUserData[(int)Mathf.Repeat(itemCount, m_BattleUserData.Length)];
                element.OnUpdateItem(this, itemCount, data);
            }
        }
    }
}
