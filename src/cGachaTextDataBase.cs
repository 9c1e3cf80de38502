/*
 * Stores a title and two text strings, readable through getters and printed by Log.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cGachaTextDataBase
{
	[SerializeField]
	private string title = null;
	[SerializeField]
	private string text1 = null;
	[SerializeField]
	private string text2 = null;

	public cGachaTextDataBase()
	{
		Init();
	}

	public void Init()
	{
		title = string.Empty;
		text1 = string.Empty;
		text2 = string.Empty;
	}
	/// <summary>
	/// Stores the arguments as given, null included, whereas the parameterless Init sets all three
	/// to empty strings.
	/// </summary>
	public void Init(string _title, string _text1, string _text2)
	{
		title = _title;
		text1 = _text1;
		text2 = _text2;
	}
	public string GetTitle()
	{
		return title;
	}
	public string GetText1()
	{
		return text1;
	}
	public string GetText2()
	{
		return text2;
	}
	public void Log()
	{
		Debug.Log("title:" + title );
		Debug.Log("text1:" + text1 );
		Debug.Log("text2:" + text2 );
	}
}
