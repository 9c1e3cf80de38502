/*
 * Builds a random 18-member NPC team and returns it as a JSON string. It feeds a fixed name table
 * and per-rank ability ranges into the cCharactorCreator helpers, generates each member at the
 * clamped rank, then passes the team through cTeamData so GetOrderRelySet can assign the order
 * before JsonUtility serializes it.
 */
using UnityEngine;

/// <summary>
/// 対戦相手用のチームを乱数で作る(チュートリアルの相手、テスト用シーン)。
/// 結果は cTeamDataJson の JSON 文字列。
/// </summary>
public class cTeamDataCreator
{
	const int MEMBER_MAX	= 18;		// 部員数
	const int RANK_MAX		= 10;		// チームランク 1～10

	// 姓, 姓よみ, 名, 名よみ
	static readonly string[,] NAME_LIST = {
		{ "佐藤", "さとう", "翔太", "しょうた" },	{ "鈴木", "すずき", "大輝", "だいき" },
		{ "高橋", "たかはし", "健太", "けんた" },	{ "田中", "たなか", "拓也", "たくや" },
		{ "伊藤", "いとう", "翼", "つばさ" },		{ "渡辺", "わたなべ", "亮", "りょう" },
		{ "山本", "やまもと", "直樹", "なおき" },	{ "中村", "なかむら", "誠", "まこと" },
		{ "小林", "こばやし", "悠斗", "ゆうと" },	{ "加藤", "かとう", "蓮", "れん" },
		{ "吉田", "よしだ", "大地", "だいち" },		{ "山田", "やまだ", "隼人", "はやと" },
		{ "佐々木", "ささき", "陸", "りく" },		{ "山口", "やまぐち", "颯太", "そうた" },
		{ "松本", "まつもと", "海斗", "かいと" },	{ "井上", "いのうえ", "優斗", "ゆうと" },
		{ "木村", "きむら", "航", "わたる" },		{ "林", "はやし", "駿", "しゅん" },
	};

	/// <summary>
	/// rank(1～10、範囲外は丸める)の強さで18人のチームを作り、オーダーも自動で組む
	/// </summary>
	public string CreateTeamDataRandom( int rank, string teamname )
	{
		cCharactorCreator.NameParameta			names		= new cCharactorCreator.NameParameta();
		cCharactorCreator.LooksParameta			looks		= new cCharactorCreator.LooksParameta();
		cCharactorCreator.PositionParameta		positions	= new cCharactorCreator.PositionParameta();
		cCharactorCreator.CharacterParameta		chara		= new cCharactorCreator.CharacterParameta();
		for( int i = 0; i < NAME_LIST.GetLength( 0 ); i++ )
		{
			names.AddNameData( NAME_LIST[i, 0], NAME_LIST[i, 1], NAME_LIST[i, 2], NAME_LIST[i, 3] );
		}
		for( int r = 1; r <= RANK_MAX; r++ )
		{
			// One range row is added for each rank from 1 to 10, in order.
			chara.AddRangeData( CreateRangeRow( r ), 0, 24 );
		}

		cTeamDataJson team = new cTeamDataJson();
		team.Teamname = teamname;
		for( int i = 0; i < MEMBER_MAX; i++ )
		{
			int position	= positions.GetPosition( i );
			// hand is 0 or 1, since the int upper bound of Random.Range is exclusive, and it sets
			// both the throwing and the batting side.
			int hand		= Random.Range( 0, 2 );
			// The rank is clamped for each member, so rank 0 behaves as 1 and rank 15 as 10.
			chara.SetTeamRank( Mathf.Clamp( rank, 1, RANK_MAX ), position, hand );

			cCharactorCreator.cNameData family	= names.GetFamilyName();
			cCharactorCreator.cNameData name	= names.GetName();
			int[] look = looks.GetLooks();

			cCharactorDataJson.Parameta p = new cCharactorDataJson.Parameta();
			p.Id				= i + 1;
			p.Familyname		= ( family == null ) ? "選手" : family.name;
			p.FamilynameY		= ( family == null ) ? "せんしゅ" : family.yomi;
			p.Name				= ( name == null ) ? ( i + 1 ).ToString() : name.name;
			p.NameY				= ( name == null ) ? ( i + 1 ).ToString() : name.yomi;
			p.Rare				= "N";
			p.Number			= i + 1;
			// Year cycles 1, 2, 3 by index: members 0, 3, 6 and so on are year 1.
			p.Year				= 1 + i % 3;
			p.Pittingdominant	= hand;
			p.Battingdominant	= hand;
			p.Pitchingmotion	= new int[]{ 1000, 1000, 1000, 1000 };
			p.Battingmotion		= new int[]{ 2000, 2000, 2000 };
			p.Mainposition		= position;
			p.Basepow = chara.basepow;	p.Maxpow = chara.maxpow;	p.Lvpow = 1;
			p.Basetec = chara.basetec;	p.Maxtec = chara.maxtec;	p.Lvtec = 1;
			p.Baserun = chara.baserun;	p.Maxrun = chara.maxrun;	p.Lvrun = 1;
			p.Basefst = chara.basefst;	p.Maxfst = chara.maxfst;	p.Lvfst = 1;
			p.Basebrk = chara.basebrk;	p.Maxbrk = chara.maxbrk;	p.Lvbrk = 1;
			p.Basesta = chara.basesta;	p.Maxsta = chara.maxsta;	p.Lvsta = 1;
			p.Typeblk1 = chara.typeblk1;	p.Lvblk1 = chara.lvblk1;
			p.Typeblk2 = chara.typeblk2;	p.Lvblk2 = chara.lvblk2;
			p.Typeblk3 = chara.typeblk3;	p.Lvblk3 = chara.lvblk3;
			p.SetBodyParts( look[0], look[1], look[2], look[3], look[4], look[5], look[6], look[7] );
			p.Npc				= true;
			team.Teammember.Add( p );
		}

		// オーダーは部員から自動で組む
		cTeamData data = new cTeamData();
		data.SetTeamDataJson( team );
		data.order = data.GetOrderRelySet();
		// Copying back also rebuilds the member list from the cTeamData form and replaces the
		// order with all 18 slots.
		team.SetTeamDataJson( data );

		return JsonUtility.ToJson( team );
	}

	/// <summary>
	/// ランク1行分の能力幅(投手 POW,TEC,RUN,FST,BRK,STA の下限/上限、続いて野手の同じ並び)。
	/// 投手は FST/BRK/STA、野手は POW/TEC/RUN が高い。
	/// </summary>
	static string[] CreateRangeRow( int rank )
	{
		// Example for rank 3: main is 2600 and sub is 900; each upper bound is the lower bound
		// plus a quarter, so 2600 gives 3250 and 900 gives 1125 (integer division).
		int main	= 800 + rank * 600;
		int sub		= 300 + rank * 200;
		int[] low	= { sub, sub, sub, main, main, main,		main, main, main, sub, sub, sub };
		string[] row = new string[24];
		for( int i = 0; i < low.Length; i++ )
		{
			// Even indices hold lower bounds and odd indices upper bounds, so the twelve values
			// fill all 24 strings.
			row[i * 2]		= low[i].ToString();
			row[i * 2 + 1]	= ( low[i] + low[i] / 4 ).ToString();
		}
		return row;
	}
}
