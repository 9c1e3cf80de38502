using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Charactor creator script.
/// </summary>
public static class cCharactorCreator
{
	/// <summary>
	/// Name data.
	/// </summary>
	public class cNameData
	{
		/// <summary>
		/// The name.
		/// </summary>
		public string name;

		/// <summary>
		/// The yomi.
		/// </summary>
		public string yomi;

		/// <summary>
		/// Init instance.
		/// </summary>
		public cNameData ()
		{
			Init (string.Empty, string.Empty);
		}

		/// <summary>
		/// Init instance.
		/// </summary>
		/// <param name="_name">Name.</param>
		/// <param name="_yomi">Yomi.</param>
		public cNameData (string _name, string _yomi)
		{
			Init (_name, _yomi);
		}

		/// <summary>
		/// Init the specified _name and _yomi.
		/// </summary>
		/// <param name="_name">Name.</param>
		/// <param name="_yomi">Yomi.</param>
		public void Init (string _name, string _yomi)
		{
			name = _name;
			yomi = _yomi;
		}


	}

	/// <summary>
	/// Name parameta.
	/// </summary>
	public class NameParameta
	{
		/// <summary>
		/// The familyname.
		/// </summary>
		private List<cNameData>	m_Familyname;

		/// <summary>
		/// The name.
		/// </summary>
		private List<cNameData>	m_Name;

		/// <summary>
		/// Initializes a new instance of the <see cref="cCharactorCreator.NameParameta"/> class.
		/// </summary>
		public NameParameta ()
		{
			m_Familyname = new List<cNameData>();
			m_Name = new List<cNameData>();
		}

		/// <summary>
		/// Adds the name data.
		/// </summary>
		/// <param name="family">Family.</param>
		/// <param name="family_yomi">Family yomi.</param>
		/// <param name="name">Name.</param>
		/// <param name="name_yomi">Name yomi.</param>
		public void AddNameData(string family , string family_yomi , string name , string name_yomi)
		{
			// Family and given names go into separate lists and are drawn independently, so a pair
			// added together is not kept together.
			m_Familyname.Add( new cNameData( family , family_yomi ));
			m_Name.Add( new cNameData( name , name_yomi ));
		}

		/// <summary>
		/// Gets the name of the family.
		/// </summary>
		/// <returns>The family name.</returns>
		public cNameData	GetFamilyName()
		{
			// Draws without replacement. Once all names are used this returns null, so callers
			// must handle null.
			if ( m_Familyname.Count > 0 )
			{
				int		index = UnityEngine.Random.Range( 0 , m_Familyname.Count );
				cNameData	data = m_Familyname[index];
				m_Familyname.RemoveAt( index );
				return data;
			}
			return null;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public cNameData	GetName()
		{
			// Same rule as GetFamilyName: each given name is returned at most once, then null.
			if ( m_Name.Count > 0 )
			{
				int		index = UnityEngine.Random.Range( 0 , m_Name.Count );
				cNameData	data = m_Name[index];
				m_Name.RemoveAt( index );
				return data;
			}
			return null;
		}
	}

	/// <summary>
	/// Looks parameta.
	/// </summary>
	public class LooksParameta
	{
		/// <summary>
		/// The looks.
		/// </summary>
		private List<LooksData>	m_Looks;

		/// <summary>
		/// Initializes a new instance of the <see cref="cCharactorCreator.LooksParameta"/> class.
		/// </summary>
		public LooksParameta ()
		{
			m_Looks = new List<LooksData>();
		}

		/// <summary>
		/// Adds the data
		/// </summary>
		/// <param name="dataStr">Data string.</param>
		/// <param name="target">Target.</param>
		/// <param name="length">Length.</param>
		public void AddLooksData(string[] dataStr , int target , int length)
		{
			LooksData data = new LooksData();

			// Eight consecutive integer fields from target, in the order GetLooks returns them.
			// int.Parse throws on text that is not a number.
			data.body = int.Parse(dataStr[target]);
			data.eye = int.Parse(dataStr[target+1]);
			data.eyebro = int.Parse(dataStr[target+2]);
			data.nose = int.Parse(dataStr[target+3]);
			data.mouth = int.Parse(dataStr[target+4]);
			data.ear = int.Parse(dataStr[target+5]);
			data.hair = int.Parse(dataStr[target+6]);
			data.skin = int.Parse(dataStr[target+7]);

			m_Looks.Add(data);
		}

		/// <summary>
		/// Gets the looks.
		/// </summary>
		/// <returns>The looks.</returns>
		public int[] GetLooks()
		{
			// Each looks entry is handed out once and then removed.
			int[]	looks = new int[8];
			if ( m_Looks.Count > 0 )
			{
				int		index = UnityEngine.Random.Range( 0 , m_Looks.Count );
				LooksData	data = m_Looks[index];
				looks[0] = data.body;
				looks[1] = data.eye;
				looks[2] = data.eyebro;
				looks[3] = data.nose;
				looks[4] = data.mouth;
				looks[5] = data.ear;
				looks[6] = data.hair;
				looks[7] = data.skin;
				m_Looks.RemoveAt( index );
			}
			else
			{
				// When the list is empty or used up, every call returns this same fixed set.
				looks[0] = 0;
				looks[1] = 2;
				looks[2] = 0;
				looks[3] = 3;
				looks[4] = 4;
				looks[5] = 0;
				looks[6] = 0;
				looks[7] = 0;
			}
			return looks;
		}

		/// <summary>
		/// Looks data.
		/// </summary>
		protected class LooksData
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="cCharactorCreator.LooksParameta+LooksData"/> class.
			/// </summary>
			public LooksData()
			{}

			/// <summary>
			/// Gets or sets the body.
			/// </summary>
			/// <value>The body.</value>
			public int	body{ get; set; }

			/// <summary>
			/// Gets or sets the eye.
			/// </summary>
			/// <value>The eye.</value>
			public int	eye{ get; set; }

			/// <summary>
			/// Gets or sets the eyebro.
			/// </summary>
			/// <value>The eyebro.</value>
			public int	eyebro{ get; set; }

			/// <summary>
			/// Gets or sets the nose.
			/// </summary>
			/// <value>The nose.</value>
			public int	nose{ get; set; }

			/// <summary>
			/// Gets or sets the mouth.
			/// </summary>
			/// <value>The mouth.</value>
			public int	mouth{ get; set; }

			/// <summary>
			/// Gets or sets the ear.
			/// </summary>
			/// <value>The ear.</value>
			public int	ear{ get; set; }

			/// <summary>
			/// Gets or sets the hair.
			/// </summary>
			/// <value>The hair.</value>
			public int	hair{ get; set; }

			/// <summary>
			/// Gets or sets the skin.
			/// </summary>
			/// <value>The skin.</value>
			public int	skin{ get; set; }
		}
	}
	//! @name ポジション生成
	//! @{
	//! @brief ポジション生成クラス
	public class PositionParameta
	{
		/// <summary>	ポジション. </summary>
		List<int>		m_Position;

		/// <summary>
		/// Instantiates the <see cref="cCharactorCreator.PositionParameta"/> class.
		/// </summary>
		public PositionParameta()
		{
			m_Position = new List<int>();
			CreateRandomPosition();
		}

		/// <summary>
		/// Creates the random position.
		/// </summary>
		void CreateRandomPosition()
		{
			// Eighteen slots: each position 1 to 9 appears once, and the nine zeros become random
			// positions, which may repeat.
			int[]	playerid= new int[]{ 1, 2, 3, 4, 5 , 6, 7, 8, 9, 0 , 0 , 0 , 0 , 0 , 0 , 0 , 0 , 0 };
			//シャッフル
			for(int i = 0;i < playerid.Length;i ++)
			{
				// Each slot swaps with any index, not only later ones.
				int	idx = UnityEngine.Random.Range( 0 , playerid.Length );
				int	a = playerid[i];
				playerid[i] = playerid[idx];
				playerid[idx] = a;
			}
			//ポジション決定
			for( int i=0; i<playerid.Length; i++ )
			{
				int	pos = playerid[i];
				if( pos == 0 )
				{
					// Random.Range with ints excludes the upper bound, so this yields 1 to 9.
					pos = UnityEngine.Random.Range( 1 , 10 );
				}
				AddPosition( pos );
			}
		}
		/// <summary>
		/// Creates the random position.
		/// </summary>
		/// <param name="posi">Posi.</param>
		/// <param name="shaffle">If set to <c>true</c> shaffle.</param>
		public void CreateRandomPosition( int[] posi , bool shaffle = true )
		{
			// Shuffling swaps entries in the caller's array in place.
			m_Position.Clear ();
			if( shaffle )
			{
				//シャッフル
				for(int i = 0;i < posi.Length;i ++)
				{
					int	idx = UnityEngine.Random.Range( 0 , posi.Length );
					int	a = posi[i];
					posi[i] = posi[idx];
					posi[idx] = a;
				}
			}
			//ポジション決定
			for( int i=0; i<posi.Length; i++ )
			{
				int	pos = posi[i];
				if( pos == 0 )
				{
					pos = UnityEngine.Random.Range( 1 , 10 );
				}
				// Values above 9 are clamped to 9. Negative values pass through unchanged.
				if( pos > 9 )
				{
					pos = 9;
				}
				AddPosition( pos );
			}
		}
		//! @brief ポジション設定
		void AddPosition( int position )
		{
			m_Position.Add( position );
		}
		//! @brief ポジション取得
		public int GetPosition( int no )
		{
			// no must be below the count of generated positions, 18 from the constructor, or this
			// throws.
			return m_Position[ no ];
		}

	}
	//! @}
	//! @name キャラパラ生成
	//! @{
	/// <summary>
	/// Character parameta.
	/// </summary>
	public class CharacterParameta
	{
		/// <summary>
		/// Range data.
		/// </summary>
		private List<RangeData>	m_Range;

		/// <summary>
		/// Range data2.
		/// </summary>
		private List<RangeData2> m_Range2;

		/// <summary>
		/// Initializes a new instance of the <see cref="cCharactorCreator.CharacterParameta"/> class.
		/// </summary>
		public CharacterParameta()
		{
			m_Range = new List<RangeData>();
			m_Range2 = new List<RangeData2>();
		}

		/// <summary>
		///	base POW
		/// </summary>
		/// <value>The basepow.</value>
		public int	basepow{ get; set; }

		/// <summary>
		///	base TEC
		/// </summary>
		/// <value>The basetec.</value>
		public int	basetec{ get; set; }

		/// <summary>
		///	base RUN
		/// </summary>
		/// <value>The baserun.</value>
		public int	baserun{ get; set; }

		/// <summary>
		///	max POW
		/// </summary>
		/// <value>The maxpow.</value>
		public int	maxpow{ get; set; }

		/// <summary>
		///	max TEC
		/// </summary>
		/// <value>The maxtec.</value>
		public int	maxtec{ get; set; }

		/// <summary>
		///	max RUN
		/// </summary>
		/// <value>The maxrun.</value>
		public int	maxrun{ get; set; }

		/// <summary>
		///	base FST
		/// </summary>
		/// <value>The basefst.</value>
		public int	basefst{ get; set; }

		/// <summary>
		///	base BRK
		/// </summary>
		/// <value>The basebrk.</value>
		public int	basebrk{ get; set; }

		/// <summary>
		///	base STA
		/// </summary>
		/// <value>The basesta.</value>
		public int	basesta{ get; set; }

		/// <summary>
		///	max FST
		/// </summary>
		/// <value>The maxfst.</value>
		public int	maxfst{ get; set; }

		/// <summary>
		///	max BRK
		/// </summary>
		/// <value>The maxbrk.</value>
		public int	maxbrk{ get; set; }

		/// <summary>
		///	max STA
		/// </summary>
		/// <value>The maxsta.</value>
		public int	maxsta{ get; set; }

		/// <summary>
		///	Break1 type
		/// </summary>
		/// <value>The typeblk1.</value>
		public int typeblk1{ get; set; }

		/// <summary>
		///	Break2 type
		/// </summary>
		/// <value>The typeblk2.</value>
		public int typeblk2{ get; set; }

		/// <summary>
		///	Break3 type
		/// </summary>
		/// <value>The typeblk3.</value>
		public int typeblk3{ get; set; }

		/// <summary>
		///Break1 plus points
		/// </summary>
		/// <value>The lvblk1.</value>
		public int lvblk1{ get; set; }

		/// <summary>
		///Break2 plus points
		/// </summary>
		/// <value>The lvblk2.</value>
		public int lvblk2{ get; set; }

		/// <summary>
		///Break3 plus points
		/// </summary>
		/// <value>The lvblk3.</value>
		public int lvblk3{ get; set; }

		/// <summary>
		///Maximum plus points
		/// </summary>
		/// <value>The lvblk.</value>
		public int lvblk{ get; set; }

		/// <summary>
		/// Max Break lv
		/// </summary>
		/// <value>The maximum lvblk.</value>
		public int maxlvblk{ get; set; }


		//! @brief チーム順位設定
		public void	SetTeamRank( int rank , int mainposition , int pitchhand )
		{
			// Ranks are 1-based here while the range table is 0-based, so rank 1 reads the first
			// row; a rank of 0 or below is clamped to that row too. A rank past the loaded rows
			// throws on indexing.
			int idx = rank-1;
			if( idx < 0 )
			{
				idx = 0;
			}
			// Position 1 uses the pitcher columns (mode 0); any other position uses the batter
			// columns.
			if( mainposition == 1 )
			{
				basepow = GetPow( idx , 0 );
				basetec = GetTec( idx , 0 );
				baserun = GetRun( idx , 0 );
				basefst = GetFst( idx , 0 );
				basebrk = GetBrk( idx , 0 );
				basesta = GetSta( idx , 0 );
			}
			else
			{
				basepow = GetPow( idx , 1 );
				basetec = GetTec( idx , 1 );
				baserun = GetRun( idx , 1 );
				basefst = GetFst( idx , 1 );
				basebrk = GetBrk( idx , 1 );
				basesta = GetSta( idx , 1 );
			}
			
			// The maxima copy the bases, and with lvblk equal to maxlvblk the break roll in
			// SetRandomBreak scales to zero growth. Pitches then depend on basebrk alone.
			maxpow = basepow;
			maxtec = basetec;
			maxrun = baserun;
			maxfst = basefst;
			maxbrk = basebrk;
			maxsta = basesta;
			
			typeblk1= 0;
			typeblk2= 0;
			typeblk3= 0;
			lvblk1 = 0;
			lvblk2 = 0;
			lvblk3 = 0;
			lvblk  = 100;
			maxlvblk = 100;
			SetRandomBreak( pitchhand );
		}
		/// <summary>
		/// Sets the team rank2.
		/// </summary>
		/// <param name="rank">Rank.</param>
		/// <param name="mainposition">Mainposition.</param>
		/// <param name="pitchhand">Pitchhand.</param>
		/// <param name="lv">Lv.</param>
		/// <param name="maxlv">Maxlv.</param>
		public void	SetTeamRank2( int rank , int mainposition , int pitchhand , int lv , int maxlv )
		{
			// Unlike SetTeamRank, rank is used directly as a 0-based index into the second table,
			// with no clamping.
			if( mainposition == 1 )
			{
				basepow = GetPow2( rank , 0 );
				basetec = GetTec2( rank , 0 );
				baserun = GetRun2( rank , 0 );
				basefst = GetFst2( rank , 0 );
				basebrk = GetBrk2( rank , 0 );
				basesta = GetSta2( rank , 0 );

				// Each maximum is rolled independently of its base. Nothing here forces max to be
				// at least base.
				maxpow = GetPow2( rank , 0 , true );
				maxtec = GetTec2( rank , 0 , true );
				maxrun = GetRun2( rank , 0 , true );
				maxfst = GetFst2( rank , 0 , true );
				maxbrk = GetBrk2( rank , 0 , true );
				maxsta = GetSta2( rank , 0 , true );
			}
			else
			{
				basepow = GetPow2( rank , 1 );
				basetec = GetTec2( rank , 1 );
				baserun = GetRun2( rank , 1 );
				basefst = GetFst2( rank , 1 );
				basebrk = GetBrk2( rank , 1 );
				basesta = GetSta2( rank , 1 );

				maxpow = GetPow2( rank , 1 , true );
				maxtec = GetTec2( rank , 1 , true );
				maxrun = GetRun2( rank , 1 , true );
				maxfst = GetFst2( rank , 1 , true );
				maxbrk = GetBrk2( rank , 1 , true );
				maxsta = GetSta2( rank , 1 , true );
			}

			typeblk1 = 0;
			typeblk2 = 0;
			typeblk3 = 0;
			lvblk1 = 0;
			lvblk2 = 0;
			lvblk3 = 0;
			// lv and maxlv set how far break moves from basebrk toward maxbrk before pitch types
			// are rolled, so they must be assigned before SetRandomBreak.
			lvblk = lv;
			maxlvblk = maxlv; 
			SetRandomBreak( pitchhand );
		}

		/// <summary>
		/// Adds the range data.
		/// </summary>
		/// <param name="dataStr">Data str.</param>
		/// <param name="target">Target.</param>
		/// <param name="length">Length.</param>
		public void	AddRangeData(string[] dataStr , int target , int length)
		{
			RangeData	data = new RangeData();

			// Reads 24 consecutive fields from target: six low/high pairs for pitchers, then six
			// for batters, in POW, TEC, RUN, FST, BRK, STA order. Too few fields throws, and
			// non-numeric text makes int.Parse throw.
			data.pitcher_low[0] = int.Parse( dataStr[target] );
			data.pitcher_high[0] = int.Parse( dataStr[target+1] );
			data.pitcher_low[1] = int.Parse( dataStr[target+2] );
			data.pitcher_high[1] = int.Parse( dataStr[target+3] );
			data.pitcher_low[2] = int.Parse( dataStr[target+4] );
			data.pitcher_high[2] = int.Parse( dataStr[target+5] );
			data.pitcher_low[3] = int.Parse( dataStr[target+6] );
			data.pitcher_high[3] = int.Parse( dataStr[target+7] );
			data.pitcher_low[4] = int.Parse( dataStr[target+8] );
			data.pitcher_high[4] = int.Parse( dataStr[target+9] );
			data.pitcher_low[5] = int.Parse( dataStr[target+10] );
			data.pitcher_high[5] = int.Parse( dataStr[target+11] );
			data.batter_low[0] = int.Parse( dataStr[target+12] );
			data.batter_high[0] = int.Parse( dataStr[target+13] );
			data.batter_low[1] = int.Parse( dataStr[target+14] );
			data.batter_high[1] = int.Parse( dataStr[target+15] );
			data.batter_low[2] = int.Parse( dataStr[target+16] );
			data.batter_high[2] = int.Parse( dataStr[target+17] );
			data.batter_low[3] = int.Parse( dataStr[target+18] );
			data.batter_high[3] = int.Parse( dataStr[target+19] );
			data.batter_low[4] = int.Parse( dataStr[target+20] );
			data.batter_high[4] = int.Parse( dataStr[target+21] );
			data.batter_low[5] = int.Parse( dataStr[target+22] );
			data.batter_high[5] = int.Parse( dataStr[target+23] );

			m_Range.Add( data );
		}
		/// <summary>
		/// Adds the range data2.
		/// </summary>
		/// <param name="dataStr">Data str.</param>
		/// <param name="target">Target.</param>
		/// <param name="length">Length.</param>
		public void	AddRangeData2(string[] dataStr , int target , int length)
		{
			RangeData2	data = new RangeData2();

			// Reads 48 consecutive fields from target: twelve low/high pairs for pitchers, then
			// twelve for batters. Each stat takes a base pair then a max pair.
			data.pitcher_low[0] = int.Parse( dataStr[target] );
			data.pitcher_high[0] = int.Parse( dataStr[target+1] );
			data.pitcher_low[1] = int.Parse( dataStr[target+2] );
			data.pitcher_high[1] = int.Parse( dataStr[target+3] );
			data.pitcher_low[2] = int.Parse( dataStr[target+4] );
			data.pitcher_high[2] = int.Parse( dataStr[target+5] );
			data.pitcher_low[3] = int.Parse( dataStr[target+6] );
			data.pitcher_high[3] = int.Parse( dataStr[target+7] );
			data.pitcher_low[4] = int.Parse( dataStr[target+8] );
			data.pitcher_high[4] = int.Parse( dataStr[target+9] );
			data.pitcher_low[5] = int.Parse( dataStr[target+10] );
			data.pitcher_high[5] = int.Parse( dataStr[target+11] );
			data.pitcher_low[6] = int.Parse( dataStr[target+12] );
			data.pitcher_high[6] = int.Parse( dataStr[target+13] );
			data.pitcher_low[7] = int.Parse( dataStr[target+14] );
			data.pitcher_high[7] = int.Parse( dataStr[target+15] );
			data.pitcher_low[8] = int.Parse( dataStr[target+16] );
			data.pitcher_high[8] = int.Parse( dataStr[target+17] );
			data.pitcher_low[9] = int.Parse( dataStr[target+18] );
			data.pitcher_high[9] = int.Parse( dataStr[target+19] );
			data.pitcher_low[10] = int.Parse( dataStr[target+20] );
			data.pitcher_high[10] = int.Parse( dataStr[target+21] );
			data.pitcher_low[11] = int.Parse( dataStr[target+22] );
			data.pitcher_high[11] = int.Parse( dataStr[target+23] );
			data.batter_low[0] = int.Parse( dataStr[target+24] );
			data.batter_high[0] = int.Parse( dataStr[target+25] );
			data.batter_low[1] = int.Parse( dataStr[target+26] );
			data.batter_high[1] = int.Parse( dataStr[target+27] );
			data.batter_low[2] = int.Parse( dataStr[target+28] );
			data.batter_high[2] = int.Parse( dataStr[target+29] );
			data.batter_low[3] = int.Parse( dataStr[target+30] );
			data.batter_high[3] = int.Parse( dataStr[target+31] );
			data.batter_low[4] = int.Parse( dataStr[target+32] );
			data.batter_high[4] = int.Parse( dataStr[target+33] );
			data.batter_low[5] = int.Parse( dataStr[target+34] );
			data.batter_high[5] = int.Parse( dataStr[target+35] );
			data.batter_low[6] = int.Parse( dataStr[target+36] );
			data.batter_high[6] = int.Parse( dataStr[target+37] );
			data.batter_low[7] = int.Parse( dataStr[target+38] );
			data.batter_high[7] = int.Parse( dataStr[target+39] );
			data.batter_low[8] = int.Parse( dataStr[target+40] );
			data.batter_high[8] = int.Parse( dataStr[target+41] );
			data.batter_low[9] = int.Parse( dataStr[target+42] );
			data.batter_high[9] = int.Parse( dataStr[target+43] );
			data.batter_low[10] = int.Parse( dataStr[target+44] );
			data.batter_high[10] = int.Parse( dataStr[target+45] );
			data.batter_low[11] = int.Parse( dataStr[target+46] );
			data.batter_high[11] = int.Parse( dataStr[target+47] );

			m_Range2.Add( data );

		}
		/// <summary>
		/// Gets the POW.
		/// </summary>
		/// <returns>The POW.</returns>
		/// <param name="rank">Rank.</param>
		/// <param name="mode">0:投手 その他:野手</param>
		private int GetPow( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				// The result ranges from low to high inclusive. The same pattern repeats for every
				// stat getter below.
				ret = (m_Range[ rank ].pitcher_low[0]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 0) ));
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[0]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 0) ));
			}
			return ret;
		}
		//! @brief TEC設定
		private int GetTec( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				ret = (m_Range[ rank ].pitcher_low[1]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 1) ));
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[1]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 1) ));
			}
			return ret;
		}
		//! @brief RUN設定
		private int GetRun( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				ret = (m_Range[ rank ].pitcher_low[2]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 2) ));
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[2]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 2) ));
			}
			return ret;
		}
		//! @brief FST設定
		private int GetFst( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				ret = (m_Range[ rank ].pitcher_low[3]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 3) ));
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[3]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 3) ));
			}
			return ret;
		}
		//! @brief BRK設定
		private int GetBrk( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				ret = (m_Range[ rank ].pitcher_low[4]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 4) ));
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[4]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 4) ));
			}
			return ret;
		}
		//! @brief STA設定
		private int GetSta( int rank , int mode ) 
		{
			int	ret = 0;
			if( mode == 0 )
			{
				ret = (m_Range[ rank ].pitcher_low[5]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 5) ));	
			}
			else
			{
				ret = (m_Range[ rank ].batter_low[5]  + UnityEngine.Random.Range( 0 , m_Range[ rank ].GetRange(mode , 5) ));	
			}
			return ret;
		}
		/// <summary>
		/// Gets the POW.
		/// </summary>
		/// <returns>The POW.</returns>
		/// <param name="rank">Rank.</param>
		/// <param name="mode">Mode.</param>
		private int GetPow2( int rank , int mode , bool max = false ) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[1]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 1) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[1]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 1) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[0]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 0) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[0]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 0) ));
				}
			}
			return ret;
		}
		//! @brief TEC設定
		private int GetTec2( int rank , int mode , bool max = false ) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[3]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 3) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[3]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 3) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[2]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 2) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[2]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 2) ));
				}
			}
			return ret;
		}
		//! @brief RUN設定
		private int GetRun2( int rank , int mode , bool max = false ) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[5]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 5) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[5]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 5) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[4]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 4) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[4]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 4) ));
				}
			}
			return ret;
		}
		//! @brief FST設定
		private int GetFst2( int rank , int mode , bool max = false) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[7]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 7) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[7]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 7) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[6]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 6) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[6]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 6) ));
				}
			}
			return ret;
		}
		//! @brief BRK設定
		private int GetBrk2( int rank , int mode , bool max = false) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[9]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 9) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[9]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 9) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[8]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 8) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[8]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 8) ));
				}
			}
			return ret;
		}
		//! @brief STA設定
		private int GetSta2( int rank , int mode , bool max = false ) 
		{
			int	ret = 0;
			if( max )
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[11]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 11) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[11]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 11) ));
				}
			}
			else
			{
				if( mode == 0 )
				{
					ret = (m_Range2[ rank ].pitcher_low[10]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 10) ));
				}
				else
				{
					ret = (m_Range2[ rank ].batter_low[10]  + UnityEngine.Random.Range( 0 , m_Range2[ rank ].GetRange(mode , 10) ));
				}
			}
			return ret;
		}
		//! @brief ブレーキ設定
		private void	SetRandomBreak( int pitchhand ) 
		{
			//MAXブレーキ状態
			float	maxvalue = maxbrk - basebrk;
			maxvalue *= lvblk-1;
			// A maxlvblk of 1 or less would divide by zero or a negative, so growth is dropped and
			// only basebrk counts.
			if( maxlvblk-1 > 0 )
			{
				maxvalue /= maxlvblk-1;
			}
			else
			{
				maxvalue = 0;
			}
			// The cast truncates toward zero, so a fractional gain never adds a point.
			int checkvalue = basebrk + (int)maxvalue;
			// Only break above 1000 grants any pitch type; at exactly 1000 or below all three
			// types and levels stay 0.
			if( checkvalue > 1000  )
			{
				int	value = checkvalue;
				// The first pitch type always comes from the hand lottery. Each further full 1000
				// raises its level.
				typeblk1 = GetBreakLottery( pitchhand );
				lvblk1 = 1;
				value -= 1000;
				// The first slot stops climbing in this loop at level 4. Example: checkvalue 2500
				// gives lvblk1 2, value 500, and the method returns.
				while( value >= 1000 )
				{
					value -= 1000;
					lvblk1++;
					if( lvblk1 >= 4 )
					{
						break;
					}
				}
				// After the loop value is under 1000 unless it stopped at level 4. Only that case
				// goes on to the second and third slots.
				if( value < 1000 )
				{
					return;
				}
				int[] typecheck = new int[3];
				while( value >= 1000 )
				{
					// The other branch feeds only slots 1 and 2. Once the three levels plus one
					// reach 10, this branch chooses among slots still below 9, so slot 3 becomes
					// reachable.
					if( (lvblk1+lvblk2+lvblk3+1) >= 10 )
					{

						typecheck[0] = 0;
						typecheck[1] = 0;
						typecheck[2] = 0;
						int	num = 0;
						if( lvblk1 < 9 )
						{
							typecheck[num] = 1;
							num++;
						}
						if( lvblk2 < 9 )
						{
							typecheck[num] = 2;
							num++;
						}
						if( lvblk3 < 9 )
						{
							typecheck[num] = 3;
							num++;
						}
						int answer = 0;
						if( num > 1 )
						{
							answer = UnityEngine.Random.Range( 0 , num );
							// If the draw lands on slot 3 while slot 2 has no type yet, it is
							// moved to slot 2. A third type is never assigned before a second.
							if( typecheck[answer] == 3 )
							{
								if( typeblk2 == 0 )
								{
									for( int i=0; i<typecheck.Length; i++ )
									{
										if( typecheck[i] == 2 )
										{
											answer = i;
											break;
										}
									}
								}
							}
						}
						else
						{
							// With one candidate it is index 0. With none, typecheck[0] stays 0
							// and no level rises on this pass.
							answer = 0;
						}
						if( typecheck[answer] == 1 )
						{
							lvblk1++;
						}
						if( typecheck[answer] == 2 )
						{
							if( typeblk2 == 0 )
							{
								BreakTypeSet( 1 , pitchhand );
							}
							lvblk2++;
						}
						if( typecheck[answer] == 3 )
						{
							if( typeblk3 == 0 )
							{
								BreakTypeSet( 2 , pitchhand );
							}
							lvblk3++;
						}

					}
					else
					{
						// Slot 1 at level 9 or more sends all gain to slot 2. Otherwise a coin
						// flip splits it between slots 1 and 2.
						if( lvblk1 >= 9 )
						{
							if( typeblk2 == 0 )
							{
								BreakTypeSet( 1 , pitchhand );
							}
							lvblk2++;
						}
						else
						{
							if( UnityEngine.Random.Range( 0 , 2 ) == 0 )
							{
								if( typeblk2 == 0 )
								{
									BreakTypeSet( 1 , pitchhand );
								}
								lvblk2++;
							}
							else
							{
								lvblk1++;
							}
						}
					}
					value -= 1000;
					// The loop also ends when value drops under 1000. This check stops it once
					// every slot reaches 9.
					if( lvblk1 >= 9 && lvblk2 >= 9 && lvblk3 >= 9 )
					{
						break;
					}
				}
			}
		}


		//! @brief ブレーキ抽選
		private int	GetBreakLottery( int pitchhand )
		{
			// A pitchhand of 0 uses the right-hand table and anything else the left. 1 and 2 each
			// come up 3 times in 10 and 3 comes up 2 in 10. The right table never yields 5 and the
			// left never yields 4.
			int[] check;
			if( pitchhand == 0 )
			{
				//右投げ用
				check = new int[]{ 1 , 1 , 1 , 2 , 2 , 2 , 3 , 3 , 4 , 6 };
			}
			else
			{
				//左投げ用
				check = new int[]{ 1 , 1 , 1 , 2 , 2 , 2 , 3 , 3 , 5 , 6 };
			}
			int result = UnityEngine.Random.Range( 0 , check.Length );
			return check[ result ];
		}
		/// <summary>
		/// Checks the break.
		/// </summary>
		/// <returns><c>true</c>, if break was checked, <c>false</c> otherwise.</returns>
		/// <param name="mode">Mode.</param>
		/// <param name="break">Break.</param>
		private bool	CheckBreak( int mode , int _break )
		{
			// mode 0 checks slot 1 only, mode 1 checks slots 1 and 2, and mode 2 checks all three.
			// Any other mode returns false.
			if( mode == 0 )
			{
				if( typeblk1 == _break )
				{
					return true;
				}
			}
			else if( mode == 1 )
			{
				if( typeblk1 == _break || typeblk2 == _break )
				{
					return true;
				}
			}
			else if( mode == 2 )
			{
				if( typeblk1 == _break || typeblk2 == _break || typeblk3 == _break )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Breaks the type set.
		/// </summary>
		/// <param name="mode">Mode.</param>
		/// <param name="pitchhand">Pitchhand.</param>
		private void BreakTypeSet( int mode , int pitchhand )
		{
			// The lottery is redrawn until it gives a type not already held in earlier slots. Each
			// table holds at least three distinct values, so a free type exists for slots 2 and 3.
			// Mode 1 fills slot 2 and mode 2 fills slot 3; other modes do nothing.
			if( mode == 1 )
			{
				while( true )
				{
					int test = GetBreakLottery( pitchhand );
					if( !CheckBreak( 0 , test ) )
					{
						typeblk2 = test;
						break;
					}
				}
			}
			else if( mode == 2 )
			{

				while( true )
				{
					int test = GetBreakLottery( pitchhand );
					if( !CheckBreak( 1 , test ) )
					{
						typeblk3 = test;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Charactor parametaレンジデータ
		/// </summary>
		protected class RangeData
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="cCharactorCreator.CharacterParameta+RangeData"/> class.
			/// </summary>
			public RangeData()
			{
				pitcher_low = new int[6];
				pitcher_high = new int[6];
				batter_low = new int[6];
				batter_high = new int[6];
			}
			/// <summary>
			/// 投手Low
			/// </summary>
			/// <value>The pitcher low.</value>
			public int[] pitcher_low{ get; set; }
			/// <summary>
			/// High値
			/// </summary>
			/// <value>The pitcher high.</value>
			public int[] pitcher_high{ get; set; }
			/// <summary>
			/// 野手Low
			/// </summary>
			/// <value>The batter low.</value>
			public int[] batter_low{ get; set; }
			/// <summary>
			/// High値
			/// </summary>
			/// <value>The batter high.</value>
			public int[] batter_high{ get; set; }
			/// <summary>
			/// 設定値作成
			/// </summary>
			/// <returns>The range.</returns>
			/// <param name="mode">0:投手 その他:野手</param>
			/// <param name="state">State.</param>
			public int GetRange( int mode , int state )
			{
				// Returns the count of values from low to high inclusive, to pass as the exclusive
				// upper bound of Random.Range. Example: low 40, high 60 gives 21, so the roll adds
				// 0..20 and the value lands in 40..60.
				int	max = 0;
				int	min = 0;
				int	check = 0;
				if( mode == 0 )
				{
					max = pitcher_high[ state ] + 1;
					min = pitcher_low[ state ];
				}
				else
				{
					max = batter_high[ state ] + 1;
					min = batter_low[ state ];
				}
				check = max - min;
				// If high is below low the width is forced to 1. The roll then always adds 0 and
				// the result equals low.
				if( check <= 0  )
				{
					check = 1;
				}
				// Widths above 99999 are capped, so the result then tops out at low + 99998.
				if( check > 99999 )
				{
					check = 99999;
				}
				return check;
			}
		}
		
		/// <summary>
		/// Charactor parametaレンジデータ2
		/// </summary>
		protected class RangeData2
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="cCharactorCreator.CharacterParameta+RangeData2"/> class.
			/// </summary>
			public RangeData2()
			{
				pitcher_low = new int[12];
				pitcher_high = new int[12];
				batter_low = new int[12];
				batter_high = new int[12];
			}
			/// <summary>
			/// 投手Low
			/// </summary>
			/// <value>The pitcher low.</value>
			public int[] pitcher_low{ get; set; }
			/// <summary>
			/// High値
			/// </summary>
			/// <value>The pitcher high.</value>
			public int[] pitcher_high{ get; set; }
			/// <summary>
			/// 野手Low
			/// </summary>
			/// <value>The batter low.</value>
			public int[] batter_low{ get; set; }
			/// <summary>
			/// High値
			/// </summary>
			/// <value>The batter high.</value>
			public int[] batter_high{ get; set; }
			/// <summary>
			/// 設定値作成
			/// </summary>
			/// <returns>The range.</returns>
			/// <param name="mode">0:投手 その他:野手</param>
			/// <param name="state">State.</param>
			public int GetRange( int mode , int state )
			{
				// Same rule as RangeData.GetRange over the 12 columns. Even columns hold base
				// ranges and odd columns hold max ranges for POW, TEC, RUN, FST, BRK and STA in
				// that order.
				int	max = 0;
				int	min = 0;
				int	check = 0;
				if( mode == 0 )
				{
					max = pitcher_high[ state ] + 1;
					min = pitcher_low[ state ];
				}
				else
				{
					max = batter_high[ state ] + 1;
					min = batter_low[ state ];
				}
				check = max - min;
				if( check <= 0  )
				{
					check = 1;
				}
				if( check > 99999 )
				{
					check = 99999;
				}
				return check;
			}
		}
	}
	//! @}
}
