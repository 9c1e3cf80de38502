/*
 * Runs IEnumerator jobs as background tasks through CielaSpike's StartCoroutineAsync. Play queues
 * a job under a sequential ID, and the Scheduler coroutine, started in Start, starts queued jobs
 * each frame and removes finished, cancelled or failed ones after calling their finish callback.
 * Stop and Wait look a job up by that ID, while GetThreadName and GetTaskState take a list
 * position instead. Jobs queued before Start wait until the Scheduler's first pass.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;

using System;

/// <summary>
/// スレッド実行する管理クラス
/// </summary>
[AddComponentMenu("Scripts/Manager/ThreadManager")]
public sealed class cThreadManager : Library.DesignPattern.cSingleton<cThreadManager>
{
    /// <summary> Used In Constant/Define.
    #region Constant
    public const int THREAD_ID_NONE  = -1;
    #endregion
    /// <summary> Create Thread Class.
    #region Thread
    private class cThreadObject
    {
        #region Member
        public  int                UniqueID       { get; private set; }
        public  IEnumerator        Data           { get; private set; }
        /// <summary>
        /// Stays null until the Scheduler starts the job, and Stop uses that null to recognise a
        /// job that has not started.
        /// </summary>
        public  Task               Task           { get; set; }
        public  bool               IsWait         { get; set; }
        /// <summary>
        /// Invoked when the entry leaves the list, whether it finished, was cancelled, failed, or
        /// was dropped by Stop before starting.
        /// </summary>
        public  Action             OnFinishEvent  { get; private set; }
        public  bool               IsOutputLog    { get; private set; }
        #endregion

        #region Event
        public cThreadObject(int id , IEnumerator obj , bool is_output_log=false , Action call = null)
        {
            UniqueID       = id;
            Data           = obj;
            Task           = null;
            IsWait         = false;
            OnFinishEvent  = call;
            IsOutputLog    = is_output_log;
        }
        #endregion
    }
    /// <summary>
    /// Holds the next ID to hand out and is never decremented, so IDs are not reused within this
    /// instance.
    /// </summary>
    private int m_IdCounter = 0;

    /// <summary> 現在格納されているスレッドの数 </summary>
    public int Count { get { return m_ObjectList.Count; } }

    private List<cThreadObject> m_ObjectList = new List<cThreadObject>();
    #endregion


    #region Function
    protected override void Start()
    {
        base.Start();

        StartCoroutine(Scheduler());
    }

    /// <summary>
    /// スレッドを開始する
    /// </summary>
    public int Play( IEnumerator function , Action call = null , bool is_output_log=false)
    {
        m_ObjectList.Add(new cThreadObject(m_IdCounter , function , is_output_log , call));
        // Post-increment returns the current value. Example: the first Play returns 0 and leaves
        // the counter at 1.
        return m_IdCounter++;
    }

    /// <summary>
    /// 引数で指定したスレッドを停止する
    /// </summary>
    /// <param name="id"> 停止するスレッドのID </param>
    public void Stop( int id )
    {
        // Example: after two Play calls the counter is 2, so Stop(5) returns here, while Stop(2)
        // passes and then matches no entry.
        if (id > m_IdCounter)
        {
            return;
        }

        for (int i = 0; i < m_ObjectList.Count; ++i)
        {
            if (m_ObjectList[i].UniqueID != id)
            {
                continue;
            }

            // Before the Scheduler's first pass Task is still null, so the job is dropped before
            // it starts.
            var task = m_ObjectList[i].Task;
            // The Scheduler never sees this job, so it is removed and its callback invoked right
            // here.
            if (task == null)
            {
                var obj = m_ObjectList[i];
                m_ObjectList.RemoveAt(i);
                if (obj.OnFinishEvent != null)
                {
                    obj.OnFinishEvent.Invoke();
                }
                break;
            }
            // Only requests cancellation; the Scheduler removes the entry and calls the callback
            // on a later pass, once the state reads Cancelled.
            task.Cancel();
            m_ObjectList[i].Task = task;
            break;
        }
    }

    public void Wait( int id )
    {
        if (id > m_IdCounter)
        {
            return;
        }

        for (int i = 0; i < m_ObjectList.Count; ++i)
        {
            if (m_ObjectList[i].UniqueID != id)
            {
                continue;
            }

            // Read only by the Scheduler, and only while the task is neither unstarted nor
            // finished.
            m_ObjectList[i].IsWait = true;
            break;
        }
    }

    /// <summary>
    /// array_index is a list position, not an ID, and positions shift whenever the Scheduler
    /// removes entries.
    /// </summary>
    public string GetThreadName(int array_index)
    {
        if (array_index < 0 || 
            array_index >= m_ObjectList.Count ||
            m_ObjectList[array_index].Data == null)
        {
            return string.Empty;
        }

        return m_ObjectList[array_index].Data.ToString();
    }

    public TaskState GetTaskState(int array_index)
    {
        if (array_index < 0 || 
            array_index >= m_ObjectList.Count ||
            m_ObjectList[array_index].Task == null)
        {
            // An out-of-range index or an unstarted job also gives Error, the same value a failed
            // task reports.
            return TaskState.Error;
        }

        return m_ObjectList[array_index].Task.State;
    }
    #endregion


    #region Function_Static
    /// <summary>
    /// 毎フレーム、未開始のスレッドを開始し終了したスレッドを破棄する
    /// </summary>
    private IEnumerator Scheduler()
    {
        while (true)
        {
            // Walks from the end so RemoveAt does not shift entries that this pass has not visited
            // yet.
            int count = m_ObjectList.Count - 1;
            while (count >= 0)
            {
                if (m_ObjectList[count] == null)
                {
                    Debug.LogWarning("cThreadManager ⇒ スレッドが意図せぬタイミングで削除されています。");
                    m_ObjectList.RemoveAt(count);
                    --count;
                    continue;
                }

                var task = m_ObjectList[count].Task;
                // A task still in Init is started again as well as one that was never created.
                if (task == null || task.State == TaskState.Init)
                {
                    // StartCoroutineAsync hands the new task back through out, and storing it lets
                    // later passes read its state.
                    this.StartCoroutineAsync( m_ObjectList[count].Data, out task);
                    m_ObjectList[count].Task = task;
                    if (m_ObjectList[count].IsOutputLog)
                    {
                        Debug.Log("cThreadManager ⇒ " + m_ObjectList[count].Data + "のスレッド開始");
                    }
                    
                }
                else if (task.State == TaskState.Cancelled || task.State == TaskState.Done)
                {
                    if (m_ObjectList[count].IsOutputLog)
                    {
                        Debug.Log("cThreadManager ⇒ " + m_ObjectList[count].Data + "のスレッドを破棄");
                    }
                    if (m_ObjectList[count].OnFinishEvent != null)
                    {
                        m_ObjectList[count].OnFinishEvent.Invoke();
                    }
                    m_ObjectList.RemoveAt(count);
                }
                else if(task.State == TaskState.Error)
                {
                    // The message pairs the exception text with the job's ToString so the failing
                    // job can be identified.
                    Debug.LogError("cThreadManager ⇒ "+task.Exception.Message+"(" + m_ObjectList[count].Data + ")");
                    if (m_ObjectList[count].OnFinishEvent != null)
                    {
                        m_ObjectList[count].OnFinishEvent.Invoke();
                    }
                    m_ObjectList.RemoveAt(count);
                }else
                {
                    if (m_ObjectList[count].IsWait)
                    {
                        StartCoroutine(task.Wait());
                    }
                }

                --count;
            }

            // One pass per frame, so a job starts or is removed at most one frame after its state
            // changes.
            yield return null;
        }
    }
    #endregion
} // end class cThreadManager
/// -------------------------------------------------------
/// End of File
/// -------------------------------------------------------
