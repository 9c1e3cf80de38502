/*
 * Serialized list holder; Value returns the stored list itself, so changes made through it
 * persist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// インスペクターで並べ替えできるリスト(派生クラスで型を決めて使う)
/// </summary>
[System.Serializable]
public class cReorderableList<T>
{
	[SerializeField]
	List<T> m_List = new List<T>();

	public List<T> Value { get { return m_List; } }
}
