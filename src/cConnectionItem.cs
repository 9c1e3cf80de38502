/*
 * Runs one Unity WWW request per component through a coroutine, and reports each stage to
 * observers as a subject message. Each Create method disposes any previous WWW, marks the state
 * Run and starts a new request. Action_Connect validates reachability, sends ConnectBegin and
 * waits for m_Www. It then polls until the request completes, the network is lost, the timeout
 * passes or the app resumes, and retries up to AutoRetryCount extra times. m_ConnectType is shared
 * by the coroutine, the Create methods and OnApplicationPause. The WWW is disposed and the state
 * reset to None before the optional callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Library.Common;

/// <summary>
/// 通信処理アイテム
/// </summary>
[AddComponentMenu ("Scripts/Unsetting/cConnectionItem")]
public sealed class cConnectionItem : cMonoBehaviourEx
{
//********************************
// 定数
//********************************
	public const float TIME_OUT_NONE		= -1f;

	/// <summary>
	/// Passed as the CRC argument only by the CreateLoadFromCacheOrDownloadClean methods, which
	/// also set m_CleanCache so that Action_Connect ends such a load with a CacheClear message and
	/// a retry.
	/// </summary>
	private static readonly uint CRC_CLEAN_ID		= 0xFFFFFFFF;
	
	/// <summary>
	/// Compared with StartsWith against m_Www.error; a match makes Action_Connect send CacheClear
	/// and retry without using up an attempt.
	/// </summary>
	private const string CLEAN_CACHE_ERROR_BODY_HEADER = "CRC Mismatch";

//********************************
// 内部状態
//********************************
	enum eConnectType
	{
		None,
		Init,
		Run,
		Pause,
		Resume,
	}

//********************************
// メンバ変数
//********************************
	[SerializeField]
	string			m_URL;
	WWW			m_Www;
	/// <summary>
	/// None while idle, Init once Action_Connect starts, Run after any Create call, and Pause or
	/// Resume only through OnApplicationPause; IsConnect is false only for None.
	/// </summary>
	eConnectType	m_ConnectType;
	/// <summary>
	/// True only for requests started by the Clean variants; it is checked after a download
	/// finishes without error.
	/// </summary>
	bool			m_CleanCache;
	
//********************************
// プロパティ
//********************************
	/// <summary>
	/// 通信が行われているか
	/// </summary>
	public bool IsConnect
	{
		get { return (m_ConnectType != eConnectType.None); }
	}

	/// <summary>
	/// 通信を行うタイムアウト時間
	/// </summary>
	public float TimeOutTime
	{
		// Seconds of real time one attempt may take; TIME_OUT_NONE (-1, set in Awake) disables the
		// timeout.
		private get;
		set;
	}
	
	public float Progress
	{
		// Reports 0 before any Create call and after Action_Connect has disposed the request.
		get { return (m_Www == null ? 0f : m_Www.progress); }
	}

	public string ConnectInfo {
		get;
		set;
	}

//********************************
// 派生メソッド
//********************************
	/*
	 *	アウェイク
	 */
	protected override void Awake()
	{
		base.Awake();

		this.m_ConnectType	= eConnectType.None;
		this.TimeOutTime	= TIME_OUT_NONE;
	}

//********************************
// 内部メソッド
//********************************
	/*
	 *	通知
	 */
	bool NotifyMessage(telvarenDefine.eSendType type, params object[] objs)
	{
		// Clears the shared subject data first so each message carries exactly this command and
		// its arguments; the SendSubject result is what gates the ConnectValidate check.
		this.m_pSubjectData.Clear();
        this.m_pSubjectData.Add(type, objs);

        return this.SendSubject();
	}
	
//********************************
// メソッド
//********************************
	public void CreateWWW(string url)
	{
		// Every Create overload follows the same steps: dispose the old request, mark Run, clear
		// m_CleanCache, then start the new WWW that Action_Connect waits for.
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= new WWW(url);
	}
	
	public void CreateWWW(string url, byte [] post_data)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= new WWW(url, post_data);
	}
	
	public void CreateWWW(string url, WWWForm form)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= new WWW(url, form);
	}
	
	public void CreateWWW(string url, byte [] post_data, Dictionary<string, string> headers)
	{
		if( m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= new WWW(url, post_data, headers);
	}
	
	public void CreateLoadFromCacheOrDownload(string url, Hash128 hash)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= WWW.LoadFromCacheOrDownload(url, hash);
	}
	
	public void CreateLoadFromCacheOrDownload(string url, int version)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= WWW.LoadFromCacheOrDownload(url, version);
	}
	
	public void CreateLoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= WWW.LoadFromCacheOrDownload(url, hash, crc);
	}
	
	public void CreateLoadFromCacheOrDownload(string url, int version, uint crc)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= false;
		m_Www			= WWW.LoadFromCacheOrDownload(url, version, crc);
	}
	
	public void CreateLoadFromCacheOrDownloadClean(string url, Hash128 hash)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= true;
		m_Www			= WWW.LoadFromCacheOrDownload(url, hash, CRC_CLEAN_ID);
	}
	
	public void CreateLoadFromCacheOrDownloadClean(string url, int version)
	{
		if (m_Www != null)
			m_Www.Dispose();
		
		m_ConnectType	= eConnectType.Run;
		m_CleanCache	= true;
		m_Www			= WWW.LoadFromCacheOrDownload(url, version, CRC_CLEAN_ID);
	}
	
	/*
	 *	接続処理
	 */
	public IEnumerator Action_Connect(UnityAction call = null)
	{
		// Init makes IsConnect true at once, before any WWW exists.
		this.m_ConnectType = eConnectType.Init;

		int retryCount = 0;

		// Connecting starts only when the network is reachable and the ConnectValidate message
		// returns true; otherwise the else branch reports ConnectTimeOut straight away.
		if (cSystem.GetInternetRechability() != NetworkReachability.NotReachable &&
             this.NotifyMessage(telvarenDefine.eSendType.ConnectValidate))
		{
			// Allows at most AutoRetryCount + 1 attempts: with AutoRetryCount 2, the body runs
			// with retryCount 1, 2 and 3, and the next test (3 < 3) fails.
			while (retryCount++ < cSystem.ConnectMgr.AutoRetryCount + 1)
			{
				// 容量確保が済むまでは待機
				while(!Caching.ready)
					yield return null;

				this.NotifyMessage (telvarenDefine.eSendType.ConnectBegin);

				// Only the Create methods make m_Www non-null, so the attempt waits here until one
				// of them has been called.
				while (m_Www == null)
					yield return null;

				m_URL = m_Www.url;

				if (retryCount == 1)
				{
					Debug.Log( "[NETWORK] 通信を開始 (" + m_URL + ") 残:"+ (cSystem.ConnectMgr.RequestCount - 1) );
					cGlobalData.AddDebugStr ("[NETWORK] 通信を開始 (" + m_URL + ") 残:"+ (cSystem.ConnectMgr.RequestCount - 1));
				}
				else
					Debug.LogWarning( "[NETWORK] 再通信 (" + m_URL + ")  " + (retryCount - 1) + "回目" );

				float timeOutDelta = 0.0f;
				
				while (true)
				{
					if (m_Www.isDone ||	// 通信完了の場合
						cSystem.GetInternetRechability() == NetworkReachability.NotReachable ||	// 通信していないにも関わらず通信中の場合
						(timeOutDelta >= TimeOutTime && TimeOutTime != TIME_OUT_NONE) ||		// タイムオーバー時
						m_ConnectType == eConnectType.Resume)								// 一時中断し終わった時
						break;

					// Time accumulates only when a timeout is set; cRealTime.DeltaTime is added
					// each frame, so a TimeOutTime of 5 ends the attempt after about 5 seconds.
					if (TimeOutTime != TIME_OUT_NONE)
						timeOutDelta += cRealTime.DeltaTime;

					yield return null;
				}
				
				// Lost network and an app resume are handled the same way: wait AutoRetryInterval,
				// then retry while attempts remain. On the last attempt (retryCount equal to
				// AutoRetryCount + 1) they report ConnectTimeOut instead.
				if (cSystem.GetInternetRechability() == NetworkReachability.NotReachable || m_ConnectType == eConnectType.Resume)
				{
					yield return new WaitForSeconds(cSystem.ConnectMgr.AutoRetryInterval);
					
					if (retryCount < cSystem.ConnectMgr.AutoRetryCount + 1)
						continue;

					// 容量確保が済むまでは待機
					while(!Caching.ready)
						yield return null;

					this.NotifyMessage(telvarenDefine.eSendType.ConnectTimeOut);
					break;
				}

				// The timeOutDelta > 0 test means a TimeOutTime of 0 leaves the polling loop at
				// once with delta 0 but is not treated as a timeout, so the request falls through
				// to the error checks.
				if (timeOutDelta >= TimeOutTime && TimeOutTime != TIME_OUT_NONE && timeOutDelta > 0.0f)
				{
					this.NotifyMessage(telvarenDefine.eSendType.ConnectTimeOut);
					break;
				}

				if (!string.IsNullOrEmpty(m_Www.error))
				{
					if (m_Www.error.StartsWith(CLEAN_CACHE_ERROR_BODY_HEADER))
					{
						// キャッシュのCRCエラー対策
						this.NotifyMessage(telvarenDefine.eSendType.CacheClear);
						// Decrementing cancels the loop's increment, so a CRC mismatch retry does
						// not count toward AutoRetryCount.
						--retryCount;
						continue;
					}
					else
					{
						this.NotifyMessage(telvarenDefine.eSendType.ConnectError, m_Www.error);
                        if (m_Www != null)
                            cGlobalData.AddDebugStr("通信エラー m_Www.error:" + m_Www.error);
						break;
					}
				}
					
				// A Clean download that succeeds is not reported as finished; it sends CacheClear
				// and retries without using up an attempt.
				if (m_CleanCache)
				{
					this.NotifyMessage(telvarenDefine.eSendType.CacheClear);
					--retryCount;
					continue;
				}

				// Observers receive the live WWW, which is disposed as soon as the notification
				// returns, so they must read its data during the call.
				this.NotifyMessage(telvarenDefine.eSendType.ConnectFinished, m_Www);
				break;
			}
		}
		else
		{
			this.NotifyMessage(telvarenDefine.eSendType.ConnectTimeOut);
		}
			
		// Reached after every exit from the retry loop and after a failed precondition, so the
		// callback always runs with IsConnect false.
		if (m_Www != null)
		{
			m_Www.Dispose();
			m_Www = null;
		}
		m_ConnectType	= eConnectType.None;

		// コールバックの呼び出し
		if (call != null)
			call();
	}

	/*
	 *	アプリサスペンド
	 */
	void OnApplicationPause(bool pause_state)
	{
		// Only a running request becomes Pause, and only a paused one becomes Resume; Resume is
		// what makes the polling loop break and retry.
		if (pause_state && m_ConnectType == eConnectType.Run)
			m_ConnectType	= eConnectType.Pause;
		else if (!pause_state && m_ConnectType == eConnectType.Pause)
			m_ConnectType	= eConnectType.Resume;
	}
}
