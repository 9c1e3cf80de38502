/*
 * Manages the Lobi SDK: sign-up and user name changes, video recording and sharing through
 * cLobiRecord, and opening the community page through cLobiCommunity. Native calls report back by
 * sending a named method to this GameObject (this.name), so callback methods such as
 * OnSignUpWithBaseName are passed as strings. Follow-up work is queued in three UnityEvents
 * selected by eEventType flags, and each callback fires its event once and then clears it. Sign-up
 * checks binding first. A bound account fires SignedIn directly; otherwise the queued Bind action
 * signs up with the base name, and SignedIn fires from that reply.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

using Kayac.Lobi.SDK;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// Lobi + レコード管理
/// </summary>
[AddComponentMenu ("Scripts/Manager/LobiManager")]
public class cLobiManager : cSingleton<cLobiManager>
{
	/// <summary>
	/// Each public action first checks device support and then runs either at once or after
	/// sign-in, through ExecInvokeOrSignIn.
	/// </summary>
	public sealed class cLobiRecord
	{
		[Serializable]
		sealed class cPostedVideoEvent : UnityEvent<string> { }

		/// <summary>
		/// Listeners receive the message passed to OnDismissingPostVideoView when the post screen
		/// closes.
		/// </summary>
		private cPostedVideoEvent m_PostedVideoEvent = new cPostedVideoEvent();
		
		/*
		 * コンストラクタ
		 */
		public cLobiRecord(string go_name)
		{
			// Sets a default capture rate of 3, applied when recording starts; dismissal notices
			// go to the named GameObject's OnDismissingPostVideoView, which the manager forwards
			// back to this object.
			this.CaptureFrame	= 3;
			LobiRecBridge.RegisterDismissingPostVideoViewNotification(go_name, "OnDismissingPostVideoView");
		}

		// イベント登録数を取得
		public int PostedVideoEventCount
		{
			get { return (this.m_PostedVideoEvent == null ? 0 : this.m_PostedVideoEvent.GetPersistentEventCount()); }
		}
		
		public bool EnableMic
		{
			private get;
			set;
		}
		
		public int CaptureFrame
		{
			private get;
			set;
		}
		
		// 現在録画中か
		public bool IsCaptuaring
		{
			get { return LobiRecBridge.IsCapturing(); }
		}
		
		public bool CanRecording
		{
			get { return LobiRecBridge.IsSupported (); }
		}
		
		/*
		 * ローカル関数
		 */
		void ExecInvokeOrSignIn(UnityAction act)
		{
			// Requires both an SDK session and this manager's IsSignUp. IsSignUp is set only in
			// the sign-up callbacks, so the first call in a run goes through SignUp even when the
			// SDK already reports a session.
			if (LobiCoreBridge.IsSignedIn() && cSystem.LobiMgr.IsSignUp)
			{
				act();
			}
			else
			{
				cSystem.LobiMgr.AddEvent(cLobiManager.eEventType.SignedIn, act);
				// Uses the name saved in preferences; the queued action runs once OnSignUpWithBaseName,
				// or OnBoundWithLobiAccount for an account already bound, is called back.
				cSystem.LobiMgr.SignUp(cSystem.PrefMgr.SaveData.LobiUserName);
			}
		}
		
		/*
		 * 開始
		 */
		public void StartCapturing()
		{
			if (!this.CanRecording)
				return;
			
			ExecInvokeOrSignIn( () =>
			{
				// The mic setting and capture rate are reapplied on every start, so changes to
				// EnableMic or CaptureFrame take effect at the next StartCapturing; both volumes
				// are fixed at 1.
				LobiRecBridge.SetMicEnable(EnableMic);
				LobiRecBridge.SetMicVolume(1f);
				LobiRecBridge.SetGameSoundVolume(1f);
				LobiRecBridge.SetCapturePerFrame(CaptureFrame);
				LobiRecBridge.StartCapturing();

				Debug.Log ("[INFO] cLobiManager.cLobiRecord => 録画開始");
			});
		}
		
		/*
		 * 終了
		 */
		public void StopCapturing()
		{
			if (!this.CanRecording)
				return;
			
			ExecInvokeOrSignIn( () =>
			{
				LobiRecBridge.StopCapturing();

				Debug.Log ("[INFO] cLobiManager.cLobiRecord => 録画停止");
			});
		}
		
		/*
		 * シェア
		 */
		public void Share(telvarenDefine.eLobiRecCategory category, string title = "", string detail = "")
		{
			if (!this.CanRecording)
				return;
			
			ExecInvokeOrSignIn( () =>
			{
				// The category is sent as the label its enum value carries through
				// LabeledEnumAttribute.
				LobiRecBridge.PresentLobiPost(title, detail, 0, LabeledEnumAttribute.GetLabel(category));

				Debug.Log ("[INFO] cLobiManager.cLobiRecord => シェア\nタイトル: "+title+"\n詳細: "+detail);
			});
		}
		
		/*
		 * Lobi　ホーム
		 */
		public void ShowHome()
		{
			if (!this.CanRecording)
				return;
			
			ExecInvokeOrSignIn( () =>
			{
				LobiRecBridge.PresentLobiPlay();

				Debug.Log ("[INFO] cLobiManager.cLobiRecord => 動画一覧画面表示");
			});
		}


		
		/*
		 * ローカル関数
		 */
		public void OnDismissingPostVideoView(string message)
		{
			Debug.Log ("[INFO] cLobiManager.cLobiRecord => 投稿画面終了 ("+ message +")");

			if (this.m_PostedVideoEvent != null)
				this.m_PostedVideoEvent.Invoke(message);
		}
		
		void CallUnityAction_Sub(UnityAction<UnityAction<string>> act, params UnityAction<string>[] calls)
		{
			// Applies act, such as AddListener or RemoveListener passed as a method group, to each
			// non-null listener; a null act or null array does nothing.
			if (act == null || calls == null)
				return;
			
			foreach (var call in calls)
			{
				if (call != null)
					act(call);
			}
		}

		/*
		 * コールバック処理登録解除
		 */
		/// <summary>
		/// すべてのコールバック処理を登録解除.
		/// </summary>
		public void ClearEventPostedVideoView()
		{
			if (this.m_PostedVideoEvent != null)
				this.m_PostedVideoEvent.RemoveAllListeners();
		}
		
		/// <summary>
		/// コールバック処理を登録解除.
		/// </summary>
		public void RemoveEventPostedVideoView(params UnityAction<string>[] calls)
		{
			if (this.m_PostedVideoEvent != null)
				this.CallUnityAction_Sub(this.m_PostedVideoEvent.RemoveListener, calls);
		}

		/*
		 * コールバック処理登録
		 */
		/// <summary>
		/// コールバック処理を登録.
		/// </summary>
		public void AddEventPostedVideoView(params UnityAction<string>[] calls)
		{
			if (this.m_PostedVideoEvent != null)
				this.CallUnityAction_Sub(this.m_PostedVideoEvent.AddListener, calls);
		}
		
		/*
		 * 上書き登録
		 */
		public void SetEventPostedVideoView(params UnityAction<string>[] calls)
		{
			// Clearing first replaces every listener, so repeated calls do not stack duplicates.
			ClearEventPostedVideoView();
			AddEventPostedVideoView(calls);
		}
		
		// 指定のイベントが存在するか
		public bool ExistEventPostedVideoView(int index)
		{
			// True only when index lies between 0 and PostedVideoEventCount - 1.
			return (this.m_PostedVideoEvent != null && index >= 0 && index < this.PostedVideoEventCount);
		}
	}

	/// <summary>
	/// Opens the game's official community, natively when the Lobi app is installed and in the
	/// browser otherwise; GamePageID and URLScheme must both be set first.
	/// </summary>
	public sealed class cLobiCommunity
	{
		/*
		 * コンストラクタ
		 */
		public cLobiCommunity()
		{
		}

		public string GamePageID
		{
			private get;
			set;
		}
		
		public string URLScheme
		{
			private get;
			set;
		}

		void OpenOfficialCommunity_android(string url, string scheme)
		{
			using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
			{
				// Lobiがインストールされているかどうか
				AndroidJavaObject intentObj = null;
				try
				{
					// Any exception from the lookup leaves intentObj null, which is treated the
					// same as the app not being installed.
					intentObj = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
				}
				catch (Exception) { }
				
				if (intentObj == null)
				{
					// インストール無し::ブラウザで開く
					Application.OpenURL(url+"?backScheme=" + URLScheme);
				}
				else
				{
					// インストール済み::ネイティブで開く
					intentObj.Dispose();
					
					// The scheme already carries a gameId query, so backScheme is appended with &,
					// while the web address in the browser branch starts its query with ?.
					using (var intent = new AndroidJavaObject("android.content.Intent"))
					using (var Uri = new AndroidJavaClass("android.net.Uri"))
					{
						// ゲームコミュニティを開くプロトコルを作成して起動
						intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
						// Appリンクもどき
						intent.Call<AndroidJavaObject>("setData", Uri.CallStatic<AndroidJavaObject>("parse", scheme+"&backScheme=" + URLScheme));
						currentActivity.Call("startActivity", intent);
					}
				}
			}
		}

		/*
		 * 公式コミュニティを開く
		 */
		public void Open()
		{
			// Returns silently when either value is missing, because both are built into the
			// address and the scheme.
			if (string.IsNullOrEmpty(this.GamePageID) || string.IsNullOrEmpty(this.URLScheme))
				return;

			var url		= "https://web.lobi.co/special/community-lp/" + GamePageID;
			var scheme	= "lobi://game_community?gameId=" + GamePageID;
			this.OpenOfficialCommunity_android(url, scheme);
		}
	}

	// 入力イベントの種類
	[FlagsAttribute]
	public enum eEventType
	{
		/// <summary>
		/// Bit flags 1, 2 and 4; one call with combined flags acts on each matching event.
		/// </summary>
		SignedIn = (1<<0),	// ライフサイクル周り
		NameChanged	= (1<<1),
		Bind = (1<<2),
	}

	/// <summary>
	/// Holds one UnityEvent per enum name (3), which GetCallbackEvent indexes as 0 SignedIn, 1
	/// NameChanged, 2 Bind.
	/// </summary>
	UnityEvent[] m_CallEvent = new UnityEvent[System.Enum.GetNames(typeof(eEventType)).Length];

	public cLobiRecord Record
	{
		get;
		private set;
	}
	
	public cLobiCommunity Community
	{
		get;
		private set;
	}

	public string UserName {
		get;
		private set;
	}

	public bool IsSignUp {
		get;
		private set;
	}

	/*
	 * 初期化
	 */
	protected override void Awake ()
	{
		base.Awake();

		// The events are created before Record so AddEvent works as soon as Awake ends; Record
		// gets this.name so native dismissal notices reach this GameObject.
		for (int i = 0; i < System.Enum.GetNames(typeof(eEventType)).Length; ++i)
			m_CallEvent[i] = new UnityEvent();

		this.IsSignUp	= false;
		this.Record		= new cLobiRecord(this.name);
		this.Community	= new cLobiCommunity();
	}

	/*
	 * サインアップ
	 */
	public void SignUp (string user_name)
	{
		Debug.Log ("user_name" + user_name);
		// Stored so the Bind action queued by SignUp() can read it when that action later runs.
		UserName = user_name;
		SignUp ();
	}

	/*
	 * サインアップ
	 */
	public void SignUp ()
	{
		// サインイン終了後の処理登録
		this.AddEvent(eEventType.Bind, ()=>
		{
			// The name and network check runs when the Bind event fires, not when SignUp is
			// called; if it fails, no sign-up request is sent and OnSignUpWithBaseName is not
			// called back for it.
			if (!this.CanSignUpAndChangeName(UserName))
				return;

			LobiCoreAPIBridge.SignupWithBaseName(this.name, "OnSignUpWithBaseName", UserName);
		});
		
		// サインイン無しでBind済みの場合の処理
		LobiEventReceiver.Instance.IsBoundWithLobiAccountAction	= this.OnBoundWithLobiAccount;
		LobiCoreAPIBridge.IsBoundWithLobiAccount ();
	}

	/*
	 * ユーザー名変更
	 */
	public void ChangeName(string user_name)
	{
		if (!this.CanSignUpAndChangeName(user_name))
			return;
	 	
		// UserName changes before the server replies; NameChanged listeners run once, from
		// OnUpdateChangeName.
		this.UserName	= user_name;

		LobiCoreAPIBridge.UpdateUserName (this.name, "OnUpdateChangeName", user_name);
	}

	/*
	 * サインアップ|ユーザー名変更可能か
	 */
	public bool CanSignUpAndChangeName(string user_name)
	{
		// Requires a non-empty name and some network reachability; the same check serves sign-up
		// and renaming.
		if (string.IsNullOrEmpty(user_name))
			return false;

		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;

		return true;
	}



	/*
	 * ローカル関数
	 */
	void OnSignUpWithBaseName(string message)
	{
		Debug.Log ("[NETWORK] cLobiManager => サインアップ ("+ message +")");
		// Marks sign-up done, runs the queued SignedIn actions (such as deferred recording calls)
		// once, then drops them so they do not run again on a later sign-up.
		this.IsSignUp	= true;

		this.InvokeEvent (cLobiManager.eEventType.SignedIn);
		this.ClearEvent (cLobiManager.eEventType.SignedIn);
	}
	
	void OnUpdateChangeName(string message)
	{
		Debug.Log ("[NETWORK] cLobiManager => ユーザー名変更 ("+ message +")");

		this.InvokeEvent (cLobiManager.eEventType.NameChanged);
		this.ClearEvent (cLobiManager.eEventType.NameChanged);
	}
	
	void OnBoundWithLobiAccount(bool value)
	{
		// True means the account is already bound, so sign-in completes here without
		// SignupWithBaseName. False runs the Bind listeners, which send the sign-up request. The
		// Bind listeners are cleared in both cases.
		if (value)
		{
			LobiCoreBridge.BindToLobiAccount ();
			this.IsSignUp	= true;
			this.InvokeEvent (cLobiManager.eEventType.SignedIn);
			this.ClearEvent (cLobiManager.eEventType.SignedIn);
		}
		else
			this.InvokeEvent (cLobiManager.eEventType.Bind);

		this.ClearEvent (cLobiManager.eEventType.Bind);
	}
	
	void OnDismissingPostVideoView(string message)
	{
		// Receives the notification registered in the cLobiRecord constructor and forwards it to
		// that object's listeners.
		if (this.Record != null)
			this.Record.OnDismissingPostVideoView(message);
	}

	void CallUnityAction_Sub(UnityAction<UnityAction> act, params UnityAction[] calls)
	{
		if (act == null || calls == null)
			return;
		
		foreach (var call in calls)
		{
			if (call != null)
				act(call);
		}
	}

	/// <summary>
	/// Collects the event for each flag set in type, in enum order; SignedIn | Bind (5) returns the
	/// events at indexes 0 and 2. A value with none of the three bits returns null, and the callers
	/// then do nothing.
	/// </summary>
	UnityEvent[] GetCallbackEvent(cLobiManager.eEventType type)
	{
		if (this.m_CallEvent == null)
			return null;

		List<UnityEvent> set = new List<UnityEvent>();
		foreach (cLobiManager.eEventType t in System.Enum.GetValues(typeof(cLobiManager.eEventType))) {
			if (type.HasFlag (t)) {
				switch (t) {
				case cLobiManager.eEventType.SignedIn:
					set.Add (this.m_CallEvent [0]);
					break;
				case cLobiManager.eEventType.NameChanged:
					set.Add (this.m_CallEvent [1]);
					break;
				case cLobiManager.eEventType.Bind:
					set.Add (this.m_CallEvent [2]);
					break;
				}
			}
		}

		return (set.Count > 0 ? set.ToArray() : null);
	}

	void InvokeEvent(cLobiManager.eEventType type)
	{
		var set = this.GetCallbackEvent(type);
		if (set == null)
			return;

		foreach (var evt in set) {
			if (evt != null)
				evt.Invoke();
		}
	}

	/*
	 * 登録されたコールバック処理のクリア
	 */
	public void ClearEvent(cLobiManager.eEventType type)
	{
		var set = this.GetCallbackEvent(type);
		if (set == null)
			return;

		foreach (var evt in set) {
			if (evt != null)
				evt.RemoveAllListeners ();
		}
	}

	/*
	 * 登録したコールバック処理を登録解除
	 */
	public void RemoveEvent(cLobiManager.eEventType type, params UnityAction[] calls)
	{
		var set = this.GetCallbackEvent(type);
		if (set == null)
			return;

		foreach (var evt in set) {
			if (evt != null)
				this.CallUnityAction_Sub(evt.RemoveListener, calls);
		}
	}

	/*
	 * コールバック処理を登録
	 */
	public void AddEvent(cLobiManager.eEventType type, params UnityAction[] calls)
	{
		// Adds every listener to each event selected by type, so one call with combined flags
		// registers the same action on several events.
		var set = this.GetCallbackEvent(type);
		if (set == null)
			return;
		
		foreach (var evt in set) {
			if (evt != null)
				this.CallUnityAction_Sub(evt.AddListener, calls);
		}
	}

	/*
	 *	コールバック処理を再登録
	 */
	public void SetEvent(cLobiManager.eEventType type, params UnityAction[] calls)
	{
		// Clears and then adds, replacing all listeners on the selected events.
		this.ClearEvent(type);
		this.AddEvent(type, calls);
	}
}
