/*
 * Keeps one static instance per T. Awake registers the first component to wake, Instance adds T to
 * a new GameObject when none is registered, and OnDestroy clears the slot only for the registered
 * component.
 */
using UnityEngine;

namespace Library.DesignPattern
{
	/// <summary>
	/// シングルトン基底クラス(コンポーネントを１つだけ持つ)
	/// </summary>
	public class cSingleton<T> : cMonoBehaviourEx where T : cMonoBehaviourEx
	{
		static T m_Instance;

		/// <summary>
		/// インスタンス。起きているもの(Awakeで登録)があればそれを、無ければ新しいGameObjectに付けて返す。
		/// </summary>
		public static T Instance
		{
			get
			{
				if( m_Instance == null )
				{
					T instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
					// AddComponentのAwakeで登録済みだが、Awakeを上書きして登録しない派生もあるため
					m_Instance = instance;
				}
				return m_Instance;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// シーンに置かれたものが先に起きた場合はそれをインスタンスとする
			if( m_Instance == null )
			{
				// A later duplicate keeps running but is never registered.
				m_Instance = this as T;
			}
		}

		protected override void OnDestroy()
		{
			if( m_Instance == this ) { m_Instance = null; }
			base.OnDestroy();
		}
	}
}
