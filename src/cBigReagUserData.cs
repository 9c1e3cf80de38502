/*
 * Holds one user's league entry in live form and fills it from the serialized cBigReagUserDataJson
 * counterpart through SetBigReagUserDataJson.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cBigReagUserData
{
	public string username = string.Empty;
	public cTeamData teamdata = null;
	public int wincount = 0;
	public int losecount = 0;
	public int rank = 0;

	public cBigReagUserData()
	{
		username = string.Empty;
		teamdata = new cTeamData();
		wincount = 0;
		losecount = 0;
		rank = 0;
	}

	public void SetBigReagUserDataJson(cBigReagUserDataJson data)
	{
		username = data.Username;
		// Writes into the teamdata object the constructor made, so the reference itself is kept.
		teamdata.SetTeamDataJson(data.Teamdata);
		wincount = data.Wincount;
		losecount = data.Losecount;
		rank = data.Rank;
	}
}
