/*
 * Base component that gives each derived object a cached object-info helper and a simple observer
 * pattern. Awake builds the cObjectInfo for its own GameObject, so a derived class that overrides
 * Awake has to call the base version before it uses _pInfo. A subject fills its own subject data,
 * and SendSubject then passes itself to each registered observer's virtual Notify, where observers
 * read SubjectData. The combined result is false if any observer returns false. OnDestroy drops
 * all observers.
 */
using System.Collections.Generic;
using UnityEngine;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// MonoBehaviour拡張基底クラス(観察者パターンの通知元/通知先)
/// </summary>
public class cMonoBehaviourEx : MonoBehaviour
{
	/// <summary>
	/// FSMイベント名
	/// </summary>
	public sealed class eEvent
	{
		/// <summary>
		/// Each event is one shared instance. Events are compared by reference, and ToString yields
		/// the name.
		/// </summary>
		public static readonly eEvent TRANSITION	= new eEvent( "TRANSITION" );
		public static readonly eEvent BACK			= new eEvent( "BACK" );
		public static readonly eEvent HEADER_BACK	= new eEvent( "HEADER_BACK" );
		public static readonly eEvent SWITCH_1		= new eEvent( "SWITCH_1" );
		public static readonly eEvent SWITCH_2		= new eEvent( "SWITCH_2" );

		public string Name { get; private set; }

		/// <summary>
		/// The private constructor limits the events to the five static instances above.
		/// </summary>
		eEvent( string name ) { Name = name; }

		public override string ToString() { return Name; }
	}

	/// <summary>
	/// シーン名
	/// </summary>
	public enum eScene
	{
		Title,
	}

	/// <summary>
	/// オブジェクト情報
	/// </summary>
	protected cObjectInfo m_pInfo;

	/// <summary>
	/// 通知データ
	/// </summary>
	protected cSubjectData m_pSubjectData = new cSubjectData();

	/// <summary>
	/// 観察者リスト
	/// </summary>
	List<cMonoBehaviourEx> m_Observers = new List<cMonoBehaviourEx>();

	/// <summary>
	/// プロパティー：オブジェクト情報
	/// </summary>
	public cObjectInfo _pInfo { get { return m_pInfo; } }

	/// <summary>
	/// プロパティー：通知データ
	/// </summary>
	public cSubjectData SubjectData { get { return m_pSubjectData; } }

	protected virtual void Awake()
	{
		m_pInfo = new cObjectInfo();
		m_pInfo.Initialize( gameObject );
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void LateUpdate()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	protected virtual void OnDestroy()
	{
		ClearObserver();
	}

	/// <summary>
	/// 観察者の登録(同じ観察者は一度だけ)
	/// </summary>
	public void AttachObserver( cMonoBehaviourEx observer )
	{
		// A null observer or one already registered is ignored, so each observer is notified at
		// most once per send.
		if( observer == null || m_Observers.Contains( observer ) ) { return; }
		m_Observers.Add( observer );
	}

	/// <summary>
	/// 観察者の全解除
	/// </summary>
	public void ClearObserver()
	{
		m_Observers.Clear();
	}

	/// <summary>
	/// 通知データを観察者全員へ送る
	/// </summary>
	/// <returns>全員がtrueを返したか</returns>
	public bool SendSubject()
	{
		m_pSubjectData.MarkSent();
		bool result = true;
		// 通知中に登録が変わっても送り先は送信開始時の観察者
		foreach( cMonoBehaviourEx observer in m_Observers.ToArray() )
		{
			// Unity's overloaded equality also makes destroyed observers count as null here, so
			// they are skipped rather than called.
			if( observer == null ) { continue; }
			// A refusal does not stop the loop: every later observer is still notified, and only
			// the overall result records it.
			if( !observer.Notify( this ) ) { result = false; }
		}
		return result;
	}

	/// <summary>
	/// 観察対象からの通知
	/// </summary>
	/// <returns>true:処理を続けてよい/false:止める</returns>
	public virtual bool Notify( cMonoBehaviourEx subject )
	{
		return true;
	}

	/// <summary>
	/// 子オブジェクトを全て破棄
	/// </summary>
	public void DestroyChild()
	{
		// Counting down from the last child keeps every index valid; Destroy is deferred to the
		// end of the frame, so the children disappear after the loop.
		for( int i = transform.childCount - 1; i >= 0; --i )
		{
			Destroy( transform.GetChild( i ).gameObject );
		}
	}
}
