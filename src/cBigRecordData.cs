/*
 * Live form of one match record, filled field by field from cBigRecordDataJson; Clone gives a copy
 * so list builders can reuse one scratch instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cBigRecordData : System.ICloneable
{
	public string username = null;
	public int winlosedrow = 0;
	public int score_p = 0;
	public int score_o = 0;
	public int year = 2015;
	public int month = 8;
	public int day = 10;
	public int rank = 0;
	public bool friendflg = false;

	public cBigRecordData()
	{
		username = string.Empty;
		winlosedrow = 0;
		score_p = 0;
		score_o = 0;
		// The constructor overrides the field initializers, so a new record starts at year 2000,
		// month 1, day 1.
		year = 2000;
		month = 1;
		day = 1;
		rank = 0;
		friendflg = false;
	}

	public void SetBigRecordDataJson(cBigRecordDataJson data)
	{
		username = data.Username;
		winlosedrow = data.Winlosedrow;
		score_p = data.Score_p;
		score_o = data.Score_o;
		year = data.Year;
		month = data.Month;
		day = data.Day;
		rank = data.Rank;
		friendflg = data.Friendflg;
	}

	public virtual object Clone()
	{
		// Every field is a value type or an immutable string, so the shallow copy shares nothing
		// that can change.
		cBigRecordData copy = (cBigRecordData)this.MemberwiseClone();
		return copy;
	}
}
