/*
 * Caches a GameObject, its Transform and components looked up by type. Initialize binds the object
 * and empties the cache. GetScript checks the cache first, then falls back to GetComponent and
 * stores any hit. RegisterScript reuses GetScript and adds the component only when none exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オブジェクト情報(GameObject/Transform/スクリプトのキャッシュ)
/// </summary>
public class cObjectInfo
{
	/// <summary>
	/// キャッシュ済みスクリプト
	/// </summary>
	Dictionary<Type, Component> m_Scripts = new Dictionary<Type, Component>();

	public GameObject GameObject { get; private set; }
	public Transform Transform { get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize( GameObject obj )
	{
		GameObject	= obj;
		Transform	= ( obj != null ) ? obj.transform : null;
		m_Scripts.Clear();
	}

	/// <summary>
	/// スクリプトの登録(無ければ追加する)
	/// </summary>
	public T RegisterScript<T>() where T : Component
	{
		T script = GetScript<T>();
		if( script == null && GameObject != null )
		{
			script = GameObject.AddComponent<T>();
			m_Scripts[ typeof( T ) ] = script;
		}
		return script;
	}

	/// <summary>
	/// スクリプトの取得
	/// </summary>
	public T GetScript<T>() where T : Component
	{
		Component script;
		// The script != null test uses Unity's equality, so a destroyed cached component falls
		// through to a fresh GetComponent.
		if( m_Scripts.TryGetValue( typeof( T ), out script ) && script != null )
		{
			return (T)script;
		}
		// Before Initialize, or after binding null, every lookup returns null and RegisterScript
		// adds nothing.
		if( GameObject == null ) { return null; }
		T found = GameObject.GetComponent<T>();
		if( found != null ) { m_Scripts[ typeof( T ) ] = found; }
		return found;
	}

	/// <summary>
	/// 親の設定
	/// </summary>
	public void SafeSetParent( GameObject parent )
	{
		if( Transform == null ) { return; }
		// Passing false keeps the local position, rotation and scale, so the object moves with its
		// new parent; a null parent detaches it to the scene root.
		Transform.SetParent( ( parent != null ) ? parent.transform : null, false );
	}
}
