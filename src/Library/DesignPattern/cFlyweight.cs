/*
 * Keeps one shared object per key with a use count, on top of a singleton base. GetValue hands out
 * the stored object for a matching key and increments its count, or builds one with Creator and
 * stores it with a count of 1. Release decrements the count and, at zero or when forced, passes
 * the object to Deletor and drops the entry. RegisterValue stores an object made elsewhere, while
 * CreateValue builds one without storing it. Subclasses define creation, deletion, and how objects
 * (Checker) and keys (EqualKey) compare.
 */
namespace Library.DesignPattern
{
	using global::System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// 軽量化基底クラス
	/// </summary>
	/// <typeparam name="Base">Base</typeparam>
	/// <typeparam name="RTTI">RTTI</typeparam>
	/// <typeparam name="T">Type</typeparam>
	public abstract class cFlyweight<Base, RTTI, T> : Library.DesignPattern.cSingleton<T> where T : cMonoBehaviourEx
	{
		/// <param name="rtti">タイプ</param>
		protected abstract Base Creator( RTTI rtti );
		/// <param name="obj">削除するオブジェクト</param>
		protected abstract void Deletor( ref Base obj );
		/// <param name="obj">削除するオブジェクト</param>
		public abstract void Dispose( ref Base obj );
		public abstract void ForceDispose( ref Base obj );

		/// <param name="obj1">オブジェクトの１つ</param>
		/// <param name="obj2">オブジェクトの１つ</param>
		protected abstract bool Checker( ref Base obj1, ref Base obj2 );

		protected abstract bool EqualKey( RTTI rtti1, RTTI rtti2 );

		/// <summary>
		/// 情報
		/// </summary>
		protected class sInfo
		{
			/// <summary>
			/// オブジェクト
			/// </summary>
			public Base Object;

			/// <summary>
			/// 使用数
			/// </summary>
			public int Count;
		}

		/// <summary>
		/// 情報リスト
		/// </summary>
		protected Dictionary<RTTI, sInfo> mInfos = new Dictionary<RTTI, sInfo>();

		/// <summary>
		/// 数
		/// </summary>
		public int Count
		{
			get { return this.mInfos.Count; }
		}

		/// <summary>
		/// キー
		/// </summary>
		public RTTI[] Keys
		{
			get
			{
				// Copies the keys into a new array, so callers can change the cache while walking
				// the result.
				RTTI[] rtResult = new RTTI[ this.mInfos.Count ];
				int i = 0;
				foreach ( var info in this.mInfos )
				{
					rtResult[ i++ ] = info.Key;
				}
				return rtResult;
			}
		}


		/// <summary>
		/// 一致チェック
		/// </summary>
		protected Base IsMatching( ref Base obj )
		{
			// Returns the stored instance that Checker matches against obj, or obj itself when
			// none matches, so a caller can swap a duplicate for the shared one.
			foreach ( var info in this.mInfos)
			{
				if ( this.Checker( ref info.Value.Object, ref obj))
				{
					return info.Value.Object;
				}
			}
			return obj;
		}

		/// <summary>
		/// 一致チェック
		/// </summary>
		/// <param name="obj">Obj.</param>
		public bool IsMatch( ref Base obj )
		{
			foreach ( var info in this.mInfos)
			{
				if ( this.Checker( ref info.Value.Object, ref obj))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 所持チェック
		/// </summary>
		protected bool IsContains( ref Base obj )
		{
			// Compares with Equals rather than Checker, and skips entries whose object is null
			// after logging a warning.
			if ( obj == null ) { return false; }

			foreach ( var info in this.mInfos)
			{
				if ( info.Value.Object == null)
				{
					Debug.LogWarning( info.Key + " is null."); // このエラーは決められた位置さえ遵守していれば出ないハズ。
					continue;
				}
				if ( info.Value.Object.Equals( obj ))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// 所持チェック
		/// </summary>
		public bool IsContains( RTTI rtti )
		{
			foreach ( var info in this.mInfos )
			{
				if ( this.EqualKey( info.Key, rtti ))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 開放
		/// </summary>
		/// <param name="obj">開放したいオブジェクト</param>
		protected void Release( ref Base obj, bool bForceDelete = false )
		{
			foreach ( var info in this.mInfos )
			{
				if ( info.Value.Object == null )
				{ continue; }

				if ( info.Value.Object.Equals( obj ))
				{
					// Example: with a count of 2, the first Release leaves 1 and returns; the
					// second reaches 0, so Deletor runs and the entry is removed. With
					// bForceDelete the entry is deleted whatever the count.
					info.Value.Count--;
					if ( info.Value.Count > 0 && bForceDelete == false)
					{
						return;
					}
					Deletor( ref info.Value.Object);
					info.Value.Count = 0;
					this.mInfos.Remove( info.Key );
					// The loop ends right after Remove, so enumeration never continues over the
					// changed dictionary.
					break;
				}
			}
		}

		/// <summary>
		/// ALL 開放
		/// </summary>
		public virtual void DisposeAll()
		{
			foreach ( var info in this.mInfos)
			{
				this.Deletor( ref info.Value.Object );
				info.Value.Count = 0;
			}
			this.mInfos.Clear();
		}

		/// <summary>
		/// キーに対応したオブジェクトを取得
		/// </summary>
		public Base GetValue( RTTI rtti )
		{
			// Keys are matched with EqualKey in a linear scan. A hit counts as another user, so
			// each call needs a matching Release.
			foreach ( var info in this.mInfos )
			{
				if(!this.EqualKey( info.Key, rtti ))
				{ continue; }

				info.Value.Count++;
				return info.Value.Object;
			}
			// 無ければ新しく作成 
			this.mInfos[ rtti ] = new sInfo();
			this.mInfos[ rtti ].Count++;
			this.mInfos[ rtti ].Object = Creator( rtti );
			return this.mInfos[ rtti ].Object;
		}

		/// <summary>
		/// キーに対応したオブジェクトを取得
		/// </summary>
		public Base CreateValue( RTTI rtti )
		{
			// 新しく作成 
			sInfo info = new sInfo();
			info.Count++;
			// The new object is not stored in mInfos, so Release will not find or delete it unless
			// it is later passed to RegisterValue.
			info.Object = Creator( rtti );
			return info.Object;
		}

		public void RegisterValue( ref Base obj, RTTI rtti  )
		{
			foreach ( var info in this.mInfos )
			{
				if(!this.EqualKey( info.Key, rtti ))
				{ continue; }

				// An existing key keeps its object and count, and obj is not stored.
				return; // 登録済み
			}
			this.mInfos[ rtti ] = new sInfo();
			this.mInfos[ rtti ].Object = obj;
			this.mInfos[ rtti ].Count++;
		}
	}
}
