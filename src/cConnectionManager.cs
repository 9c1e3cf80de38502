/*
 * Queues cConnectionItem components, one per reservation, and runs them one at a time from a
 * scheduler coroutine started in Start. The head of the list is the active item, and m_MoveNext
 * gates the scheduler so the next item starts only after the previous item's completion callback
 * removes it. Interrupt reservations are inserted before the first item that is not connecting.
 * Device sleep is disabled while items run and restored when the queue drains or is cleared. A
 * finished item loses its component but keeps its GameObject, which a later reservation reuses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Manager/ConnectionManager")]
public class cConnectionManager : Library.DesignPattern.cSingleton<cConnectionManager>
{
#region Structure

	/// <summary>
	/// 接続コンフィグ.
	/// </summary>
	public struct tagConnectConfig
	{
		public bool IsInterruptRequest;
		public float TimeoutTime;
		public string ConnectInfo;
        /// <summary>
        /// 初期化.
        /// </summary>
        public static tagConnectConfig Create()
        {
            return(new tagConnectConfig() { IsInterruptRequest = false, 
											  TimeoutTime = -1f,
											  ConnectInfo = null, });
        }   // Create()
	}	// tagConnectConfig
#endregion	

	/// <summary>
	/// True when the scheduler may start the head item; false from that start until the item's
	/// callback runs or ClearRequest resets it.
	/// </summary>
	private bool					m_MoveNext = true;
	private List<cConnectionItem>	m_ConnectInfo = new List<cConnectionItem>();
	
	// ネットワークを通信させるか.
	public bool PauseNetwork { private get; set; }
	// 接続のタイムアウトを超えた場合の自動リトライの試行回数.
	public int AutoRetryCount { get; set; }
	// 接続のタイムアウトを超えた場合の自動リトライをする経過時間.
	public float AutoRetryInterval { get; set; }
	
	// リクエスト件数.
	public int RequestCount { get { return(m_ConnectInfo == null ? 0 : m_ConnectInfo.Count); } }
	// 進捗率(現在接続中のもの).
	public float CurrentProgress { get { return(m_ConnectInfo == null || m_ConnectInfo.Count <= 0 ? 0f : m_ConnectInfo[0].Progress); } }

    protected override void Start()
    {
        base.Start();
    	StartCoroutine(this.Action_Scheduler());
    }   // Start()

	/// <summary>
    /// 予約する(通常).
    /// </summary>
    [System.Obsolete("将来的に削除される可能性があります。")]
    public void ReserveRequest(cMonoBehaviourEx obj, bool is_interrupt_request=false, float time_out=-1.0f)
    {
    	var conn_info = cConnectionManager.tagConnectConfig.Create();
    		conn_info.IsInterruptRequest = is_interrupt_request;
    		conn_info.TimeoutTime = time_out;
    	this.ReserveRequest(obj, conn_info);
    }   // ReserveRequest()
    
	/// <summary>
    /// 予約する.
    /// </summary>
    public void ReserveRequest(cMonoBehaviourEx obj, cConnectionManager.tagConnectConfig config)
    {
    	// The observer and config go onto the item before it is queued.
    	cConnectionItem conn_info = GetConnectItemObject().GetComponent<cConnectionItem>();
    	if(conn_info)
		{
    		conn_info.AttachObserver(obj);
			// コンフィグ反映.
    		conn_info.TimeOutTime = config.TimeoutTime;
    		conn_info.ConnectInfo = config.ConnectInfo;
		}	// if
    	AddReserveList(conn_info, config.IsInterruptRequest);
    }   // ReserveRequest()


    /// <summary>
    /// リクエストをクリアする.
    /// </summary>
    public void ClearRequest()
    {
		// 通信予約クリア.
		for(int i = m_ConnectInfo.Count-1;i >= 0; i--)
		{
			// Destroys whole item GameObjects; an Action_Connect already running on this manager
			// keeps going, but its callback finds the list empty or headed by another item and
			// returns.
			if(m_ConnectInfo[i] != null)
				GameObject.Destroy(m_ConnectInfo[i].gameObject);
		}	// for
    	m_ConnectInfo.Clear();
		
		// 接続を終えたらディフォルト状態に戻す.
		m_MoveNext = true;
    	cSystem.RestoreSleepTimeout();
    }   // ClearRequest()
    
	/// <summary>
    /// 予約リストの追加.
    /// </summary>
    private void AddReserveList(cConnectionItem info, bool is_interrupt_request)
    {
    	// 簡単な場合は末尾に追加.
    	if(!is_interrupt_request || m_ConnectInfo.Count <= 0)
			m_ConnectInfo.Add(info);
		else
		{
			// [A connecting, B, C] plus X gives [A, X, B, C]; [A connecting] plus X appends,
			// giving [A, X].
			for(int i = 0;i < m_ConnectInfo.Count;i++)
			{
				// 通信中の場合は一つ先に追加する.
				if(m_ConnectInfo[i].IsConnect)
				{
					if(i == m_ConnectInfo.Count-1)
					{
						m_ConnectInfo.Add(info);
						break;
					}	// if
				}	// if
				else
				{
					m_ConnectInfo.Insert(i, info);
					break;
				}	// else
			}	// for
		}	// else
    }   // AddReserveList()
    
	/// <summary>
    /// 通信アイテムオブジェクトの取得.
    /// </summary>
    private GameObject GetConnectItemObject()
    {
    	if(m_pInfo.Transform.childCount > 0)
    	{
	    	// A child that still carries a cConnectionItem is in use; the first child without one,
	    	// left when a finished item's component was destroyed, is reused.
	    	for(int i = 0;i < m_pInfo.Transform.childCount;i++)
	    	{
	    		Transform child = m_pInfo.Transform.GetChild(i);
				cConnectionItem comp = child.GetComponent<cConnectionItem>();
				if(comp)
					continue;
					
				// ConnectionItemコンポーネントを持っていないので付与する.
		    	child.gameObject.AddComponent<cConnectionItem>();
		    	return(child.gameObject);
	    	}	// for
	    }	// if

    	GameObject create_object = new GameObject("ConnectionItem");
    	create_object.AddComponent<cConnectionItem>();
    	create_object.SafeSetParent(this);
		return(create_object);
    }   // GetConnectItemObject()
    
    public string[] GetAllConnectInfo()
    {
    	List<string> list = new List<string>();
		if(m_pInfo.Transform.childCount > 0)
		{
			// Results come in child order, which can differ from queue order.
			for(int i = 0;i < m_pInfo.Transform.childCount;i++)
			{
				Transform child = m_pInfo.Transform.GetChild(i);
				cConnectionItem comp = child.GetComponent<cConnectionItem>();
				if(comp)
				{
					list.Add(comp.ConnectInfo);
				}	// if
			}	// for
		}	// if
    	return(list.ToArray());
    }   // GetAllConnectInfo()
    
	/// <summary>
    /// 現在のコネクションの接続先を取得.
    /// </summary>
    public string GetCurrentConnectInfo()
    {
    	return(m_ConnectInfo == null || m_ConnectInfo.Count <= 0 ? string.Empty : m_ConnectInfo[0].ConnectInfo);
    }   // GetCurrentConnectInfo()

	/// <summary>
    /// 接続のスケジューラ.
    /// </summary>
    private IEnumerator Action_Scheduler()
    {
    	// Pausing only stops new items from starting; an item already running continues.
    	while(true)
    	{
			// 通信予約がなければ処理を行わない.
			if(m_ConnectInfo == null || m_ConnectInfo.Count == 0 || m_MoveNext == false || this.PauseNetwork)
			{
				yield return null;
				continue;
			}	// if

			// 通信中はスリープしないようにしておく.
			m_MoveNext = false;
			cSystem.NeverSleepTimeout();
			
			// Destroyed items are dropped from the head. If the queue is then empty, the default
			// state is restored and the scheduler waits again.
			while(m_ConnectInfo.Count > 0 && m_ConnectInfo[0] == null)
			{
        		m_ConnectInfo.RemoveAt(0);
			}	// while
			if(m_ConnectInfo.Count == 0)
			{
				m_MoveNext = true;
				cSystem.RestoreSleepTimeout();
				continue;
			}	// if

			// 通信開始.
			cConnectionItem current = m_ConnectInfo[0];
			// The callback runs from the item's coroutine, which this manager hosts.
			this.StartCoroutine(current.Action_Connect(()=>
			{
				// 既にクリアされたリクエストの場合は何もしない.
				if(m_ConnectInfo == null || m_ConnectInfo.Count <= 0 || !object.ReferenceEquals(m_ConnectInfo[0], current))
					return;

				// リストが空じゃない場合、ディフォルト状態に戻さない.
				if(m_ConnectInfo == null || m_ConnectInfo.Count <= 1)
    				cSystem.RestoreSleepTimeout();

				if(m_ConnectInfo.Count > 0)
				{
					// Destroys only the component, leaving its GameObject for GetConnectItemObject
					// to reuse.
					DestroyImmediate(m_ConnectInfo[0]);
        			m_ConnectInfo.RemoveAt(0);
				}	// if
				// Reopening the gate lets the scheduler start the new head item on its next pass.
				m_MoveNext = true;
			}));
			yield return null;
		}	// while
    }   // Action_Scheduler()


}   // cConnectionManager
