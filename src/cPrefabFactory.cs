using UnityEngine;
using System;
using Library.DesignPattern;

#region クラス定義
/// <summary>
/// ゲームオブジェクトを、生成する専用Factory
/// </summary>
[AddComponentMenu("Scripts/Manager/PrefabFactory")]
public class cPrefabFactory : IFactory<GameObject, GameObject>
{
	/// <summary>
	/// オブジェクトを生成
	/// </summary>
	public GameObject Create(GameObject rtti)
	{
		return (rtti != null) ? UnityEngine.Object.Instantiate(rtti) : null;
	}

	/// <summary>
	/// オブジェクトを生成
	/// </summary>
	public GameObject Create(GameObject rtti, Vector3 pos, Quaternion rotate)
	{
		// The rotation is passed as a Quaternion.
		return (rtti != null) ? UnityEngine.Object.Instantiate(rtti, pos, rotate) as GameObject : null;
	}


	/// <summary>
	/// オブジェクトを生成し、生成して一定時間後に消滅
	/// </summary>
	public GameObject Create(GameObject rtti, float remainTime)
	{
		GameObject obj = Create(rtti);
		if (obj == null) { return null; }
		// UnityEngine.Object.Destroy is called directly, so obj is not cleared.
		// The caller still receives the instance, and Unity destroys it after
		// remainTime seconds.
		UnityEngine.Object.Destroy(obj, remainTime);
		return obj;
	}

	/// <summary>
	/// オブジェクトを生成し、生成して一定時間後に消滅
	/// </summary>
	public GameObject Create(GameObject rtti, Vector3 pos, Quaternion rotate, float remainTime)
	{
		GameObject obj = Create(rtti, pos, rotate);
		if (obj == null) { return null; }
		UnityEngine.Object.Destroy(obj, remainTime);
		return obj;
	}


	/// <summary>
	/// オブジェクトを生成する
	/// </summary>
	public T Create<T>(T comp) where T : Component
	{
		// A null comp, or a failed Create, throws here. The timed overloads check for null first.
		return Create(comp.gameObject).GetComponent<T>();
	}

	/// <summary>
	/// オブジェクトを生成する
	/// </summary>
	public T Create<T>(T comp, Vector3 pos, Quaternion rotate) where T : Component
	{
		return Create(comp.gameObject, pos, rotate).GetComponent<T>();
	}


	/// <summary>
	/// オブジェクトを生成し、生成して一定時間後に消滅
	/// </summary>
	public T Create<T>(T comp, float remainTime) where T : Component
	{
		GameObject obj = Create(comp.gameObject, remainTime);
		return (obj) ? obj.GetComponent<T>() : null;
	}

	/// <summary>
	/// オブジェクトを生成し、生成して一定時間後に消滅
	/// </summary>
	public T Create<T>(T comp, Vector3 pos, Quaternion rotate, float remainTime) where T : Component
	{
		GameObject obj = Create(comp.gameObject, pos, rotate, remainTime);
		return (obj) ? obj.GetComponent<T>() : null;
	}


	/// <summary>
	/// シーン上に存在しているゲームオブジェクトを削除
	/// </summary>
	public void Destroy(ref GameObject rtti, float remainTime)
	{
		if (rtti != null) { UnityEngine.Object.Destroy(rtti, remainTime); }
		rtti = null;
	}

	/// <summary>
	/// シーン上に存在しているゲームオブジェクトを削除(Destoryコールは無し)
	/// </summary>
	public void Destroy(ref GameObject rtti)
	{
		if (rtti != null) { UnityEngine.Object.Destroy(rtti); }
		rtti = null;
	}

	/// <summary>
	/// シーン上に存在しているゲームオブジェクトを削除
	/// </summary>
	public void Destroy<T>(Component comp, float remainTime) where T : Component
	{
		if (comp != null) { UnityEngine.Object.Destroy(comp.gameObject, remainTime); }
		// comp is passed by value, so clearing it has no effect on the caller.
		comp = null;
	}

	/// <summary>
	/// シーン上に存在しているゲームオブジェクトを削除(Destoryコールは無し)
	/// </summary>
	public void Destroy<T>(Component comp) where T : Component
	{
		if (comp != null) { UnityEngine.Object.Destroy(comp.gameObject); }
		comp = null;
	}


	/// <summary>
	/// ゲームオブジェクトを即座に削除
	/// </summary>
	public void DestroyImmediate(ref GameObject rtti, bool allow_destroying_assets = false)
	{
		if (rtti != null) { UnityEngine.Object.DestroyImmediate(rtti, allow_destroying_assets); }
		rtti = null;
	}

	/// <summary>
	/// ゲームオブジェクトを即座に削除
	/// </summary>
	public void DestroyImmediate<T>(Component comp, bool allow_destroying_assets = false) where T : Component
	{
		if (comp != null) { UnityEngine.Object.DestroyImmediate(comp.gameObject, allow_destroying_assets); }
		comp = null;
	}
}
#endregion
