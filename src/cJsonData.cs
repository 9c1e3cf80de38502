/*
 * Builds a random test opponent as JSON, generating its team from a rank of 1 to 10 and random win
 * and loss counts of 0 to 29.
 */
using UnityEngine;

/// <summary>
/// 試しに使うJSONデータを作る
/// </summary>
public static class cJsonData
{
	/// <summary>
	/// ビッグリーグの対戦相手(cBigReagUserDataJson)を乱数で作り、JSON文字列で返す
	/// </summary>
	public static string TestUserDataCreate( string username )
	{
		int rank = Random.Range( 1, 11 );
		cBigReagUserDataJson user = new cBigReagUserDataJson();
		user.Username	= username;
		user.Teamdata	= JsonUtility.FromJson<cTeamDataJson>( new cTeamDataCreator().CreateTeamDataRandom( rank, username + "高校" ) );
		user.Wincount	= Random.Range( 0, 30 );
		user.Losecount	= Random.Range( 0, 30 );
		// Integer division halves the rank, so a roll of 7 is stored as 3 and stored ranks run 0
		// to 5.
		user.Rank		= rank / 2;
		return JsonUtility.ToJson( user );
	}
}
