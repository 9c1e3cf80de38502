/*
 * Serializable counterpart of cBigReagUserData: the private SerializeField fields hold the values
 * Unity serializes, the properties expose them, and SetBigReagUserData copies a live entry in
 * field by field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cBigReagUserDataJson
{
	[SerializeField]
	private string username = null;
	public string Username { get { return username; } set { username = value; } }
	[SerializeField]
	private cTeamDataJson teamdata = null;
	public cTeamDataJson Teamdata { get { return teamdata; } set { teamdata = value; } }
	[SerializeField]
	private int wincount = 0;
	public int Wincount { get { return wincount; } set { wincount = value; } }
	[SerializeField]
	private int losecount = 0;
	public int Losecount { get { return losecount; } set { losecount = value; } }
	[SerializeField]
	private int rank = 0;
	public int Rank { get { return rank; } set { rank = value; } }

	public cBigReagUserDataJson()
	{
		username = string.Empty;
		teamdata = new cTeamDataJson();
		wincount = 0;
		losecount = 0;
		rank = 0;
	}

	public void SetBigReagUserData(cBigReagUserData data)
	{
		username = data.username;
		// Fills the cTeamDataJson created in the constructor from the live team instead of
		// assigning a new one, so the existing reference stays valid.
		teamdata.SetTeamDataJson(data.teamdata);
		wincount = data.wincount;
		losecount = data.losecount;
		rank = data.rank;
	}
}
