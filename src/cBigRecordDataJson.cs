/*
 * Serializable counterpart of cBigRecordData: SerializeField private fields carry the values Unity
 * serializes and the properties expose them. SetBigRecordData copies a live record in field by
 * field, and Clone lets cBigRecordDataListJson reuse one instance while adding independent copies
 * to its list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cBigRecordDataJson : System.ICloneable
{
	[SerializeField]
	private string username = null;
	public string Username { get { return username; } set { username = value; } }
	[SerializeField]
	private int winlosedrow = 0;
	public int Winlosedrow { get { return winlosedrow; } set { winlosedrow = value; } }
	[SerializeField]
	private int score_p = 0;
	public int Score_p { get { return score_p; } set { score_p = value; } }
	[SerializeField]
	private int score_o = 0;
	public int Score_o { get { return score_o; } set { score_o = value; } }
	[SerializeField]
	private int year = 0;
	public int Year { get { return year; } set { year = value; } }
	[SerializeField]
	private int month = 0;
	public int Month { get { return month; } set { month = value; } }
	[SerializeField]
	private int day = 0;
	public int Day { get { return day; } set { day = value; } }
	[SerializeField]
	private int rank = 0;
	public int Rank { get { return rank; } set { rank = value; } }
	[SerializeField]
	private bool friendflg = false;
	public bool Friendflg { get { return friendflg; } set { friendflg = value; } }

	/// <summary>
	/// Constructor values replace the initializers, so year, month and day start at 2000, 1 and 1
	/// here rather than 0, matching a new cBigRecordData.
	/// </summary>
	public cBigRecordDataJson()
	{
		username = string.Empty;
		winlosedrow = 0;
		score_p = 0;
		score_o = 0;
		year = 2000;
		month = 1;
		day = 1;
		rank = 0;
		friendflg = false;
	}

	public void SetBigRecordData(cBigRecordData data)
	{
		username = data.username;
		winlosedrow = data.winlosedrow;
		score_p = data.score_p;
		score_o = data.score_o;
		year = data.year;
		month = data.month;
		day = data.day;
		rank = data.rank;
		friendflg = data.friendflg;
	}

	public virtual object Clone()
	{
		// A shallow copy is enough because all fields are ints, a bool or an immutable string.
		cBigRecordDataJson copy = (cBigRecordDataJson)this.MemberwiseClone();
		return copy;
	}
}
