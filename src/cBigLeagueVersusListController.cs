/*
 * Drives a recycled scroll list of Big League opponents in which one opponent can be selected.
 * SetUserData stores the array, rebinds every row from the top and clears the selection.
 * SelectItem marks the matching row and passes the chosen record to listeners registered through
 * AddSelectedEvent or SetSelectEvent. OnUpdateItem binds a reused row to the entry at its wrapped
 * index and tells the row whether that entry is the current selection.
 */
#region


using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Versus List")]
public class cBigLeagueVersusListController : cItemControllerLimited
{
    private cServerConnectManager.cBigLeagueOpponentInfo m_SelectedData;

    private cUserInfoEvent m_OnSelectedUser = new cUserInfoEvent();
    private cServerConnectManager.cBigLeagueOpponentInfo[] m_VersusUserData;

    public void SetUserData(cServerConnectManager.cBigLeagueOpponentInfo[] data)
    {
        m_VersusUserData = data;
        Reflesh(true);

        // Clears any previous selection; listeners are invoked with null.
        SelectItem(-1, null);
    }

    public void SelectItem(int id, cServerConnectManager.cBigLeagueOpponentInfo data)
    {
        // Only active rows are found here, so inactive pooled rows keep their previous select
        // state.
        var items = GetComponentsInChildren<cBigLeagueVersusListItem>();
        if (items != null)
        {
            foreach (var item in items)
            {
                if (item)
                {
                    // A row is selected only when both ids are real (not -1) and equal, so an id
                    // of -1 deselects every row.
                    item.SetSelect(id != -1 && item.UniqueID != -1 && item.UniqueID == id);
                }
            }
        }

        m_SelectedData = data;
        if (m_OnSelectedUser != null)
        {
            m_OnSelectedUser.Invoke(data);
        }
    }

    public void Reflesh(bool reset_scroll_value)
    {
        if (reset_scroll_value)
        {
            var scroll_rect = GetComponentInParent<ScrollRect>();
            if (scroll_rect && scroll_rect.verticalScrollbar)
            {
                scroll_rect.verticalScrollbar.value = 1.0f;
            }
        }

        // Nothing is rebound before data has been set, but the scroll reset above still happens.
        if (m_VersusUserData != null)
        {
            m_Max = m_VersusUserData == null ? 0 : m_VersusUserData.Length;
            OnPostSetupItems();
            var items = GetComponentsInChildren<cBigLeagueVersusListItem>(true)
                .Where(x => x.transform != InfiniteScroll.ItemBase)
                .ToArray();

            if (items != null)
            {
                var count = 0;
                foreach (var item in items)
                {
                    if (item)
                    {
                        // After a reset, rows are numbered in child order; otherwise each row
                        // keeps its own UniqueID.
                        count = reset_scroll_value ? count : item.UniqueID;
                        OnUpdateItem(count, item.gameObject);
                        ++count;
                    }
                }
            }
        }
    }

    public override void OnUpdateItem(int itemCount, UnityEngine.GameObject obj)
    {
        base.OnUpdateItem(itemCount, obj);
        if (obj && obj.activeSelf)
		{
		    var element = obj.GetComponent<cBigLeagueVersusListItem>();
		    if (element != null)
			{
                // Mathf.Repeat wraps the index into the array. The row is drawn as selected when
                // its entry is == to m_SelectedData.
                var data = m_VersusUserData == null ? null : m_VersusUserData[(int)UnityEngine.Mathf.Repeat(itemCount, m_VersusUserData.Length)];
                element.OnUpdateItem(this, itemCount, data, m_SelectedData == data);
			}
		}
    }

    public void AddSelectedEvent(UnityAction<cServerConnectManager.cBigLeagueOpponentInfo> act)
    {
        m_OnSelectedUser.AddListener(act);
    }

    /// <summary>
    /// Replaces every existing listener with act.
    /// </summary>
    public void SetSelectEvent(UnityAction<cServerConnectManager.cBigLeagueOpponentInfo> act)
    {
        ClearSelectedEvent();
        AddSelectedEvent(act);
    }

    public void RemoveSelectedEvent(UnityAction<cServerConnectManager.cBigLeagueOpponentInfo> act)
    {
        m_OnSelectedUser.RemoveListener(act);
    }

    public void ClearSelectedEvent()
    {
        m_OnSelectedUser.RemoveAllListeners();
    }

    [System.Serializable]
    private sealed class cUserInfoEvent : UnityEvent<cServerConnectManager.cBigLeagueOpponentInfo>
    {
    }
}
