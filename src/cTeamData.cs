/*
 * Holds a team's roster and its 18-slot order and answers lookups over them. Order slots refer to
 * members by charactorid, which GetCheckID resolves against teammember, and slots with
 * battingorder below 9 count as starters. CreateOrder builds a fresh order from a member list by
 * picking a starter for each fielding position, sorting the batting order and filling the bench.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チームデータ。部員と18枠のオーダー(0～8番がスタメン、9番以降がベンチ)を持つ。
/// cTeamDataJson がセーブ用の形。
/// </summary>
public class cTeamData
{
	const int ORDER_MAX		= 18;		// オーダー枠数
	const int STARTING_MAX	= 9;		// スタメン人数(battingorder 0～8)

	public string							teamname;		// チーム名
	public int								areaId;			// 都道府県
	public int								captainId;		// キャプテンのキャラID
	public int								kiai;			// 気合ゲージ
	public List<cCharactorData.Parameta>	teammember;		// 部員
	public cOrderFormData.Parameta[]		order;			// オーダー

	public cTeamData()
	{
		teamname	= string.Empty;
		teammember	= new List<cCharactorData.Parameta>();
		order		= CreateEmptyOrder();
	}

	/// <summary>
	/// 試合用コピー。部員は同じものを指し(試合の成績がそのまま残る)、オーダーは複製する。
	/// </summary>
	public cTeamData( cTeamData src )
	{
		teamname	= src.teamname;
		areaId		= src.areaId;
		captainId	= src.captainId;
		kiai		= src.kiai;
		// The new list holds the same member objects, while each order slot is a new Parameta, so
		// changing a slot during the match leaves src.order untouched.
		teammember	= new List<cCharactorData.Parameta>( src.teammember );
		order		= new cOrderFormData.Parameta[ src.order.Length ];
		for( int i = 0; i < order.Length; i++ )
		{
			order[i] = new cOrderFormData.Parameta( src.order[i] );
		}
	}

	/// <summary>
	/// JSONから設定(オーダーの足りない枠は空にする)
	/// </summary>
	public void SetTeamDataJson( cTeamDataJson data )
	{
		teamname	= data.Teamname;
		areaId		= data.AreaId;
		captainId	= data.CaptainId;
		kiai		= data.Kiai;

		teammember.Clear();
		for( int i = 0; i < data.Teammember.Count; i++ )
		{
			teammember.Add( data.Teammember[i].CreateParam() );
		}

		// The order is reset first, so JSON with fewer than 18 entries leaves the rest empty and
		// entries past the 18th are ignored.
		order = CreateEmptyOrder();
		for( int i = 0; i < order.Length && i < data.Order.Count; i++ )
		{
			order[i].SetOrderFormDataJson( data.Order[i] );
		}
	}

	// 交代フラグを全て「交代可能」に戻す
	public void ChangeFlgdAllReset()
	{
		for( int i = 0; i < order.Length; i++ )
		{
			order[i].changeflg = true;
		}
	}

	// idの部員を返す(いなければ null)
	public cCharactorData.Parameta GetCheckID( int id )
	{
		return teammember.Find( x => x.id == id );
	}

	// オーダー配列 index 番目の部員
	public cCharactorData.Parameta GetOrderMember( int index )
	{
		if( index < 0 || index >= order.Length )
		{
			return null;
		}
		return GetCheckID( order[index].charactorid );
	}

	// 出場中の部員(キャラID→オーダー枠)
	public Hashtable GetOrderMemberTable()
	{
		Hashtable table = new Hashtable();
		for( int i = 0; i < order.Length; i++ )
		{
			// Slots with charactorid 0 or below count as empty; if one id sits in two slots, only
			// the first slot is kept.
			if( order[i].charactorid > 0 && !table.ContainsKey( order[i].charactorid ) )
			{
				table.Add( order[i].charactorid, order[i] );
			}
		}
		return table;
	}

	// 打順(0始まり)の部員
	public cCharactorData.Parameta GetOrderMemberToBatter( int batter )
	{
		cOrderFormData.Parameta data = GetOrderMemberToBatterFromOrder( batter );
		return ( data == null ) ? null : GetCheckID( data.charactorid );
	}

	// 打順(0始まり)のオーダー枠
	public cOrderFormData.Parameta GetOrderMemberToBatterFromOrder( int batter )
	{
		for( int i = 0; i < order.Length; i++ )
		{
			if( order[i].battingorder == batter && order[i].charactorid > 0 )
			{
				return order[i];
			}
		}
		return null;
	}

	// 守備位置(1:投手～9:右翼)についているスタメン
	public cCharactorData.Parameta GetOrderMemberToPosition( int position )
	{
		int no = SearchPositionNo( position );
		return ( no < 0 ) ? null : GetCheckID( order[no].charactorid );
	}

	public cCharactorData.Parameta SearchPosition( cOrderFormData.ePOSITION position )
	{
		return GetOrderMemberToPosition( (int)position );
	}

	public cCharactorData.Parameta SearchPicher()
	{
		return GetOrderMemberToPosition( (int)cOrderFormData.ePOSITION.PITCHER );
	}

	public cCharactorData.Parameta SearchCatcher()
	{
		return GetOrderMemberToPosition( (int)cOrderFormData.ePOSITION.CATCHER );
	}

	// 投手のオーダー枠番号(いなければ -1)
	public int SearchPicherNo()
	{
		return SearchPositionNo( (int)cOrderFormData.ePOSITION.PITCHER );
	}

	/// <summary>
	/// 実際に守っている位置を部員に記憶させる。スタメンはオーダーの守備位置、ベンチは本来の位置。
	/// </summary>
	public void SetRealPosition()
	{
		for( int i = 0; i < order.Length; i++ )
		{
			cCharactorData.Parameta member = GetCheckID( order[i].charactorid );
			if( member != null )
			{
				// Example: a member whose own mainposition is 6, placed in a slot with
				// battingorder 3 and mainposition 4, gets realposition 4; in a bench slot he gets
				// 6.
				member.realposition = ( order[i].battingorder < STARTING_MAX ) ? order[i].mainposition : member.mainposition;
			}
		}
	}

	/// <summary>
	/// 部員全員から自動でオーダーを組む
	/// </summary>
	public cOrderFormData.Parameta[] GetOrderRelySet()
	{
		return CreateOrder( teammember );
	}

	/// <summary>
	/// 渡されたオーダーに入っている部員だけで自動でオーダーを組み直す
	/// </summary>
	public cOrderFormData.Parameta[] GetOrderRelySetForOrderDataOnly( cOrderFormData.Parameta[] data )
	{
		List<cCharactorData.Parameta> list = new List<cCharactorData.Parameta>();
		for( int i = 0; i < data.Length; i++ )
		{
			// Ids are resolved against this team, so ids not in teammember and repeated members
			// are dropped before rebuilding.
			cCharactorData.Parameta member = ( data[i] == null ) ? null : GetCheckID( data[i].charactorid );
			if( member != null && !list.Contains( member ) )
			{
				list.Add( member );
			}
		}
		return CreateOrder( list );
	}

	int SearchPositionNo( int position )
	{
		for( int i = 0; i < order.Length; i++ )
		{
			// Only starters with a member count, and the first matching slot wins if two starters
			// share a position.
			if( order[i].battingorder < STARTING_MAX && order[i].mainposition == position && order[i].charactorid > 0 )
			{
				return i;
			}
		}
		return -1;
	}

	static cOrderFormData.Parameta[] CreateEmptyOrder()
	{
		cOrderFormData.Parameta[] ret = new cOrderFormData.Parameta[ ORDER_MAX ];
		for( int i = 0; i < ret.Length; i++ )
		{
			ret[i] = new cOrderFormData.Parameta();
		}
		return ret;
	}

	/// <summary>
	/// 守備位置1～9に、その位置が本職で怪我をしていない一番強い部員を入れる(いなければ投手以外で一番強い部員)。
	/// 打順は強い順で投手が9番。残りは強い順にベンチ。
	/// </summary>
	static cOrderFormData.Parameta[] CreateOrder( List<cCharactorData.Parameta> members )
	{
		List<cCharactorData.Parameta> rest = new List<cCharactorData.Parameta>();
		for( int i = 0; i < members.Count; i++ )
		{
			if( members[i] != null && members[i].id > 0 )
			{
				rest.Add( members[i] );
			}
		}
		// 怪我をしていない部員を先に、同じなら能力合計の高い順
		rest.Sort( ( a, b ) =>
		{
			if( a.injury != b.injury ) return a.injury ? 1 : -1;
			return b.GetAllStatusGoukeiNonInjury().CompareTo( a.GetAllStatusGoukeiNonInjury() );
		});

		cCharactorData.Parameta[] starter = new cCharactorData.Parameta[ STARTING_MAX ];
		for( int pos = 1; pos <= STARTING_MAX; pos++ )
		{
			// First pass: because rest is already sorted, Find gives the strongest uninjured
			// natural player for each position 1 to 9; Remove(null) changes nothing when no one
			// fits.
			starter[pos - 1] = rest.Find( x => x.mainposition == pos && !x.injury );
			rest.Remove( starter[pos - 1] );
		}
		for( int pos = 1; pos <= STARTING_MAX; pos++ )
		{
			if( starter[pos - 1] == null )
			{
				// Second pass fills the gaps: the pitcher slot takes anyone, other slots skip
				// natural pitchers, and if only pitchers remain the first one is used anyway; with
				// fewer than nine members some slots stay null.
				starter[pos - 1] = rest.Find( x => x.mainposition != (int)cOrderFormData.ePOSITION.PITCHER || pos == (int)cOrderFormData.ePOSITION.PITCHER );
				if( starter[pos - 1] == null && rest.Count > 0 )
				{
					starter[pos - 1] = rest[0];
				}
				rest.Remove( starter[pos - 1] );
			}
		}

		// 打順: 投手以外を強い順、投手は最後
		List<int> batting = new List<int>();
		for( int pos = 2; pos <= STARTING_MAX; pos++ )
		{
			batting.Add( pos );
		}
		// Positions 2 to 9 are ordered by their starter's strength, strongest first, and empty
		// positions score -1 and sink to the end; if the shortstop (6) is strongest, he bats
		// first.
		batting.Sort( ( a, b ) => Strength( starter[b - 1] ).CompareTo( Strength( starter[a - 1] ) ) );
		batting.Add( (int)cOrderFormData.ePOSITION.PITCHER );

		cOrderFormData.Parameta[] ret = CreateEmptyOrder();
		int no = 0;
		for( int i = 0; i < batting.Count; i++ )
		{
			cCharactorData.Parameta member = starter[ batting[i] - 1 ];
			if( member != null )
			{
				// no only advances for filled positions, so empty ones leave no gap, and each
				// starter's slot stores the fielding position as its mainposition.
				ret[no].SetParameta( no, member.id, batting[i] );
				no++;
			}
		}
		// The remaining members fill the bench in sorted order with their own mainposition until
		// all 18 slots are used; any beyond that are left out.
		for( int i = 0; i < rest.Count && no < ORDER_MAX; i++ )
		{
			ret[no].SetParameta( no, rest[i].id, rest[i].mainposition );
			no++;
		}
		return ret;
	}

	static int Strength( cCharactorData.Parameta member )
	{
		// Returns -1 for an empty position so it sorts below any member whose status total is not
		// negative.
		return ( member == null ) ? -1 : member.GetAllStatusGoukeiNonInjury();
	}
}
