/*
 * Schedules Android local notifications. Each Reserve call attaches an alarm component to a child
 * GameObject of this singleton, stores the time and texts on it, and files it in m_AlarmItem under
 * a new integer ID. Nothing reaches the platform when an alarm is reserved. When the app is
 * paused, items whose time is still ahead are sent to a Java notification class through
 * AndroidJavaObject, and expired items are cancelled and removed. On resume, each item's pending
 * platform notification is cleared again so it can be re-sent at the next pause.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Library.Common;
using Library.DesignPattern;
using RuntimePlatform = UnityEngine.RuntimePlatform;

/// <summary>
/// 実機上の動作
/// ローカル通知を行うスクリプトです
/// </summary>
[AddComponentMenu("Scripts/Manager/AlarmManager")]
public sealed class cAlarmManager : cSingleton<cAlarmManager>
{
    /// <summary>
    /// Returned by the Reserve overloads when no alarm item could be created; real IDs start at 0
    /// and count up from m_IdCounter.
    /// </summary>
    public const int ID_NONE = -1;

    /// <summary>
    /// ローカル通知を行うか
    /// </summary>
    public bool IsLocalNotification { private get; set; }
    /// <summary>
    /// Next ID to hand out; it grows by one per created item and is never reset, so IDs are not
    /// reused after Cancel.
    /// </summary>
    private int m_IdCounter;
    /// <summary>
    /// Items by UniqueID, used by Cancel; OnApplicationPause finds items through the child
    /// hierarchy instead of this map.
    /// </summary>
    private Dictionary<int, cAlarmLocalItem> m_AlarmItem = new Dictionary<int, cAlarmLocalItem>();

	protected override void Awake()
	{
        base.Awake();

        // On by default, so OnApplicationPause registers and clears notifications unless a caller
        // switches this off.
        IsLocalNotification = true;
    }

    // ---------------------------------------------------------------

    private abstract class cAlarmLocalItem : cMonoBehaviourEx
    {
        //-------------------------------------------------
        public int UniqueID{ get; set; }
        /// <summary>
        /// Compared at pause time with GetUnixTimeStamp in milliseconds, which is also what the
        /// DateTime overloads store, so callers of the long overloads must pass milliseconds too.
        /// </summary>
        protected long Time { get; private set; }
        protected string Ticker { get; private set; }
        protected string Title { get; private set; }
        protected string Message { get; private set; }

        //-------------------------------------------------
        public virtual void Initialize(long unix_time, string text)
        {
            // The single text becomes the title, with an empty ticker and message, so Register
            // later uses the three-argument sendNotification with time, ID and title.
            this.Initialize(unix_time, string.Empty, text, string.Empty);
        }

        public virtual void Initialize(long unix_time, string ticker, string title, string text)
        {
            this.Time = unix_time;
            this.Ticker = ticker;
            this.Title = title;
            this.Message = text;
        }

        /// <summary>
        /// True while Time is still ahead: with Time 5000 and unix_time 4000 the difference 1000 is
        /// positive, so the item is registered at pause; at 5000 or later it is cancelled instead.
        /// </summary>
        public bool IsOverflowTime(double unix_time)
        {
            return ((this.Time - unix_time) > 0);
        }

        public abstract void Register();
        public abstract void Cancel();
    }

    // ------------------------------------------------------------------
    // ------------------------------------------------------------------

    private sealed class cAlarmLocal_Android : cAlarmLocalItem
    {
        /// <summary>
        /// Each access creates a new Java object; callers wrap it in using so the Java reference is
        /// released after the call.
        /// </summary>
        private AndroidJavaObject PlugIn
        {
            get
            {
                return new AndroidJavaObject("jp.co.soltanex.push.cLocalNotification");
            }
        }

        public override void Register()
        {
            using (AndroidJavaObject plugIn = this.PlugIn)
            {
                // Without a title nothing is sent; otherwise the message and ticker choose the
                // overload: title only, title and message, or ticker, title and message.
                if ((plugIn == null) || (string.IsNullOrEmpty(this.Title)))
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.Message))
                {
                    plugIn.Call("sendNotification", this.Time, this.UniqueID, this.Title);
                }
                else
                {
                    if (string.IsNullOrEmpty(this.Ticker))
                    {
                        plugIn.Call("sendNotification", this.Time, this.UniqueID, this.Title, this.Message);
                    }
                    else
                    {
                        plugIn.Call("sendNotification", this.Time, this.UniqueID, this.Ticker, this.Title, this.Message);
                    }
                }
            }
        }

        public override void Cancel()
        {
            using (AndroidJavaObject plugIn = this.PlugIn)
            {
                if (plugIn != null)
                {
                    // Clears the platform notification by the same UniqueID used when it was
                    // registered.
                    plugIn.Call("clearNotification", this.UniqueID);
                }
            }
        }
    }

    // ------------------------------------------------------------------
    // ------------------------------------------------------------------

    public void Cancel(int id)
    {
        // Unknown or already-cancelled IDs, including ID_NONE, are ignored.
        if (!m_AlarmItem.ContainsKey(id))
        {
            return;
        }
        m_AlarmItem[id].Cancel();
        // Only the component is destroyed; the child GameObject stays under the manager, and
        // CreateItem can reuse it once it no longer carries an alarm component.
        Destroy(m_AlarmItem[id]);
        m_AlarmItem.Remove(id);
    }

    public int Reserve(long unix_time, string ticker, string title, string msg)
    {
        cAlarmLocalItem item = this.CreateItem();
        if (item == null)
        {
            return ID_NONE;
        }
        item.Initialize(unix_time, ticker, title, msg);
        return item.UniqueID;
    }
    public int Reserve(DateTime time, string ticker, string title, string msg) { return this.Reserve((long)time.CompareTimeEpoch().TotalMilliseconds, ticker, title, msg); }
    public int ReserveInterval(float interval, string ticker, string title, string msg) { return this.Reserve(cUnixTimeUtility.GetDateUtcTimeNow().AddDateTime(Mathf.Max(0f, interval)), ticker, title, msg); }
    public int ReserveInterval(TimeSpan interval, string ticker, string title, string msg) { return this.Reserve(cUnixTimeUtility.GetDateUtcTimeNow() + interval, ticker, title, msg); }

    public int Reserve(long unix_time, string msg)
    {
		cAlarmLocalItem item = this.CreateItem();
        if (item == null)
        {
            return ID_NONE;
        }
        item.Initialize(unix_time, msg);
        return item.UniqueID;
    }
    public int Reserve(DateTime time, string msg) { return this.Reserve((long)time.CompareTimeEpoch().TotalMilliseconds, msg); }
    public int ReserveInterval(float interval, string msg) { return this.Reserve(cUnixTimeUtility.GetDateUtcTimeNow().AddDateTime(Mathf.Max(0f, interval)), msg); }
    public int ReserveInterval(TimeSpan interval, string msg) { return this.Reserve(cUnixTimeUtility.GetDateUtcTimeNow() + interval, msg); }

    private cAlarmLocalItem CreateItem()
    {
        // 使われていないオブジェクト取得
        Transform t = null;
        // Reuses the first child without an alarm component, skipping the m_pInfo transform; if
        // none is found, a new GameObject named AlarmItem is created.
        foreach (Transform obj in this.transform)
        {
            if (obj == this.m_pInfo.Transform)
            {
                continue;
            }
            
            cAlarmLocalItem c = obj.GetComponent<cAlarmLocalItem>();
            if (c)
            {
                continue;
            }
            t = obj;
            break;
        }

        GameObject parent = (t ? t.gameObject : new GameObject("AlarmItem"));
		parent.SafeSetParent(this);

        cAlarmLocalItem item;
		item	= parent.AddComponent<cAlarmLocal_Android>();

		// Post-increment, so the first item gets 0, the next 1, and so on.
		item.UniqueID = this.m_IdCounter++;
		// An existing entry with the same ID is overwritten instead of letting Dictionary.Add
		// throw.
		if (this.m_AlarmItem.ContainsKey(item.UniqueID))
		{
			this.m_AlarmItem[item.UniqueID] = item;
		}
		else
		{
			this.m_AlarmItem.Add(item.UniqueID, item);
		}
		return item;
    }

    public void OnApplicationPause(bool pause)
    {
        if (IsLocalNotification)
        {
			// 通知配列
			cAlarmLocalItem[] items = this.GetComponentsInChildren<cAlarmLocalItem>();
            // Items come from child components rather than m_AlarmItem, and the default
            // GetComponentsInChildren overload skips items on inactive GameObjects.
            if (pause)
            {
                // 時刻を取得
				long sec = (long)cUnixTimeUtility.GetUnixTimeStamp().TotalMilliseconds;

				if (items != null)
                {
                    // 使用済みの通知アイテムを削除
                    foreach (var o in items)
                    {
                        // Future alarms go to the platform; past ones go through Cancel, which
                        // also destroys their component and drops them from m_AlarmItem.
                        if (o.IsOverflowTime(sec))
                        {
                            o.Register();
                        }
                        else
                        {
                            this.Cancel(o.UniqueID);
                        }
                    }
                }
            }
            else
            {
                if (items != null)
                {
                    // 登録登録を解除
                    foreach (var o in items)
                    {
						if (o)
						{
							// On resume only the platform notification is cleared and the item is
							// kept, so it is registered again at the next pause if its time is
							// still ahead.
							o.Cancel();
						}
                    }
                }
            }
        }
    }

}
