/*
 * Feeds an array of friend user records into a scrolling list whose items are plate objects.
 * SetUserData stores the records and a button mode, then calls Reflesh, which sets the item count
 * on the base list and binds every plate under it through OnUpdateItem. OnUpdateItem hands each
 * active plate the record at its item number, wrapped to the array length, together with the mode.
 * A separate selection event holds listeners for picking a user, and SetSelectEvent replaces them
 * all with one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// フレンドリストはプレートのアタッチされたGameObjectと組にしてください
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Friend/FriendListController")]
public class cFriendListController : cItemControllerLimited
{
	// コールバック[Callback]
	[System.Serializable]
	sealed class cUserInfoEvent : UnityEvent<cServerConnectManager.cFriendUserInfo>{}

	//--------------------------------------------------------------------------------
	// Member Field(s)
	//--------------------------------------------------------------------------------
    [SerializeField]
    cFriendMainController       m_FriendMainController;
    /// <summary>
    /// Mode passed unchanged to every plate in OnUpdateItem; it is set only through SetUserData.
    /// </summary>
    cFriendPlate.eButtonType    m_ButtonType;
    public cFriendMainController pFriendMainController{
        get{return m_FriendMainController;}
    }

    /// <summary>
    /// Null until SetUserData runs; while null, Reflesh binds nothing and OnUpdateItem gives plates
    /// a null record.
    /// </summary>
    cServerConnectManager.cFriendUserInfo[]   m_FriendUserData;

	// コールバック[Callback]
	private cUserInfoEvent m_OnSelectedUser = new cUserInfoEvent();


    //--------------------------------------------------------------------------------
    // Public Method(s)
    //--------------------------------------------------------------------------------
    public void SetUserData( cServerConnectManager.cFriendUserInfo[] data , cFriendPlate.eButtonType mode )
    {
        m_ButtonType = mode;
        m_FriendUserData = data;
        Reflesh(true);
    }

    public void Reflesh(bool reset_scroll_value)
    {
		// 一度リストの表示をリセットしておく
		if(reset_scroll_value){
			// With a reset requested, the vertical scrollbar of the enclosing ScrollRect is set to
			// 1.0 before rebinding; the check skips this when no ScrollRect or scrollbar is found.
			ScrollRect scroll_rect = GetComponentInParent<ScrollRect>();
			if(scroll_rect && scroll_rect.verticalScrollbar){
				scroll_rect.verticalScrollbar.value = 1.0f;
			}
		}
	
		if( m_FriendUserData != null )
		{
            // データの個数
            m_Max = m_FriendUserData == null ? 0 : m_FriendUserData.Length;
            // m_Max is assigned just before this call and holds the record count, e.g. 12 for
            // twelve friends.
            base.OnPostSetupItems();

			// Inactive plates are included, and the plate on InfiniteScroll.ItemBase is filtered
			// out so it is never bound to a record.
			cFriendPlate[] plate_list = base.GetComponentsInChildren<cFriendPlate>(true)
				.Where(x=>x.transform != InfiniteScroll.ItemBase)
				.ToArray();
			
			if( plate_list != null )
			{
				// 配置されているFriendPlateの数だけ初期化してあげる
				int index = 0;
				for( int i = 0 ; i < plate_list.Length ; ++i )
				{
                    cFriendPlate plate = plate_list[i];
                    if (plate) //なぜか配列にnullが詰められていることがあるので対応
                    {
                        // On reset, plates are numbered 0, 1, 2 in child order, skipping null
                        // entries; otherwise each plate keeps its own UniqueID and the running
                        // index is overwritten before use.
                        index = reset_scroll_value ? index : plate.UniqueID;

                        OnUpdateItem(index, plate.gameObject);
                        ++index;
                    }
				}
			}
		}
    }

    public override void OnUpdateItem(int itemCount, GameObject obj)
    {
        base.OnUpdateItem(itemCount, obj);
        // Inactive plates get only the base update and no record.
        if (obj && obj.activeSelf)
        {
            cFriendPlate plate = obj.GetComponent<cFriendPlate>();
            if (plate != null)
            {
                // Mathf.Repeat wraps the item number into the array: with 5 records, item 7 reads
                // record 2 and item -1 reads record 4.
                cServerConnectManager.cFriendUserInfo data =
                    (m_FriendUserData == null) ?
                        null
                        :
                        m_FriendUserData[(int)Mathf.Repeat(itemCount, (float)m_FriendUserData.Length)];

                plate.OnUpdateItem(this, itemCount, data, m_ButtonType);
            }
        }
    }

    /// <summary>
    /// 選択イベントを追加
    /// </summary>
    /// <param name="act"></param>
    public void AddSelectedEvent(UnityAction<cServerConnectManager.cFriendUserInfo> act)
    {
        m_OnSelectedUser.AddListener(act);
    }
    /// <summary>
    /// 選択したときのイベントをセット
    /// </summary>
    /// <param name="act"></param>
    public void SetSelectEvent(UnityAction<cServerConnectManager.cFriendUserInfo> act)
    {
        // Clearing first leaves act as the only listener.
        ClearSelectedEvent();
        AddSelectedEvent(act);
    }
    /// <summary>
    /// 選択イベントを削除
    /// </summary>
    /// <param name="act"></param>
    public void RemoveSelectedEvent( UnityAction<cServerConnectManager.cFriendUserInfo> act)
    {
        m_OnSelectedUser.RemoveListener(act);
    }
    /// <summary>
    /// 選択イベントを全部削除
    /// </summary>
    public void ClearSelectedEvent()
    {
        m_OnSelectedUser.RemoveAllListeners();
    }
}
