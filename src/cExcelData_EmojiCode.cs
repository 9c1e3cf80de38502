/*
 * Emoji code table in which each row gives the same code as unicode, UTF-8 and UTF-16 strings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 絵文字コード表(16進の文字列).
/// </summary>
public class cExcelData_EmojiCode : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public string	unicode;		// unicode
		public string	utf8;		// utf8
		public string	utf16;		// utf16
	}
}
