/*
 * Serializable mirror of cTeamData for JsonUtility, which writes the private SerializeField fields
 * under their own names. It fills itself from a cTeamData, from an order-list response or from a
 * big-league opponent response; the two server paths share SetServerData, which appends converted
 * members and order rows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// cTeamData のセーブ・通信用の形(JsonUtility で読み書きする)
/// </summary>
[System.Serializable]
public class cTeamDataJson
{
	[SerializeField]
	private string								teamname;
	[SerializeField]
	private int									areaId;
	[SerializeField]
	private int									captainId;
	[SerializeField]
	private int									kiai;
	[SerializeField]
	private List<cCharactorDataJson.Parameta>	teammember;
	[SerializeField]
	private List<cOrderFormDataJson.Parameta>	order;

	public string Teamname { get { return teamname; } set { teamname = value; } }
	public int AreaId { get { return areaId; } set { areaId = value; } }
	public int CaptainId { get { return captainId; } set { captainId = value; } }
	public int Kiai { get { return kiai; } set { kiai = value; } }
	public List<cCharactorDataJson.Parameta> Teammember { get { return teammember; } set { teammember = value; } }
	public List<cOrderFormDataJson.Parameta> Order { get { return order; } set { order = value; } }

	public cTeamDataJson()
	{
		teamname	= string.Empty;
		teammember	= new List<cCharactorDataJson.Parameta>();
		order		= new List<cOrderFormDataJson.Parameta>();
	}

	// オーダー取得通信の結果から(チーム名は呼び出し側で設定する)
	public cTeamDataJson( cServerConnectManager.cReceiveOrderList.cResultInfo info ) : this()
	{
		// This relies on this() having created the empty lists, since SetServerData only appends
		// to them.
		SetServerData( info.teammember, info.order );
	}

	// ビッグリーグの対戦相手から
	public cTeamDataJson( cServerConnectManager.cBigLeagueOpponentInfo info ) : this()
	{
		teamname	= info.school_name;
		areaId		= info.prefecture;
		SetServerData( info.teammember, info.order );
	}

	/// <summary>
	/// cTeamData から設定
	/// </summary>
	public void SetTeamDataJson( cTeamData data )
	{
		teamname	= data.teamname;
		areaId		= data.areaId;
		captainId	= data.captainId;
		kiai		= data.kiai;

		// Both lists are cleared and refilled, so calling this again replaces the contents instead
		// of appending, and every order slot is written, empty ones included.
		teammember.Clear();
		for( int i = 0; i < data.teammember.Count; i++ )
		{
			teammember.Add( new cCharactorDataJson.Parameta( data.teammember[i] ) );
		}
		order.Clear();
		for( int i = 0; i < data.order.Length; i++ )
		{
			cOrderFormDataJson.Parameta para = new cOrderFormDataJson.Parameta();
			para.SetOrderFormData( data.order[i] );
			order.Add( para );
		}
	}

	void SetServerData( cServerConnectManager.cTeammemberInfo[] members, cServerConnectManager.cOrderInfo[] orders )
	{
		// A null array is skipped and leaves its list empty; unlike SetTeamDataJson, nothing is
		// cleared first.
		if( members != null )
		{
			for( int i = 0; i < members.Length; i++ )
			{
				teammember.Add( members[i].SetJsonParameta() );
			}
		}
		if( orders != null )
		{
			for( int i = 0; i < orders.Length; i++ )
			{
				order.Add( new cOrderFormDataJson.Parameta( orders[i].battingorder, orders[i].charactorid, orders[i].mainposition ) );
			}
		}
	}
}
