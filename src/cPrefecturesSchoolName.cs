/*
 * Keeps per-prefecture school lists plus a flat table that maps prefecture ids to names and area
 * codes, both filled from server responses. PrefecturesDataLoad fills one slot of a 60-entry array
 * with schools keyed by rank. RegionDataLoad flattens every area's prefectures into m_Regions.
 * Init's mode chooses what to reset: 0 for both, 1 for the school lists, 2 for the region entries.
 * Lookups then go by prefecture number or by name.
 */
using UnityEngine;
using System;

/// <summary>
/// 地方の名称と番号
/// </summary>
public class cPrefecturesSchoolName
{
	private cSchollName[]	m_Prefectures; // 都道府県毎の学校リスト
	private cRegionNumber[]	m_Regions;

	/// <summary>
	/// prefNo and _PrfNo index this array directly, so only values 0 to 59 are usable.
	/// </summary>
	private int PREFECTURES_MAX		= 60;

	public cPrefecturesSchoolName()
	{
		Init(0);
	}

	public void Init(int mode)
	{
		// Mode 1 empties the school list of every prefecture, not just one.
		if( mode == 0 || mode == 1 )
		{
			if( m_Prefectures == null )
			{
				m_Prefectures = new cSchollName[PREFECTURES_MAX];
			}

			for( int i=0; i<m_Prefectures.Length; i++ )
			{
				if(m_Prefectures[i] == null ) m_Prefectures[i] = new cSchollName();
				m_Prefectures[i].dic.Clear();
			}
		}

		if( mode == 0 || mode == 2 )
		{
			// Region entries are created only after RegionDataLoad has sized m_Regions. The
			// constructor's Init(0) finds m_Regions null and skips this step.
			if( m_Regions != null )
			{
				for( int i=0; i<m_Regions.Length; i++ )
				{
					if(m_Regions[i] == null ) m_Regions[i] = new cRegionNumber();
				}
			}
		}
	}

	/// <summary>
	/// 学校リストの登録
	/// </summary>
	public void PrefecturesDataLoad(cServerConnectManager.cReceiveSchoolList schoollist, int prefNo)
	{
		if( schoollist != null ) {
			int SchoolMax = schoollist.results.schools.Length;
			// Because Init(1) clears every prefecture's list, loading prefecture 13 and then
			// prefecture 14 leaves only the schools of 14.
			Init(1);
			// 学校データ取得
			for( int j=0; j<SchoolMax; j++ )
			{
				// 学校名
				string SchoolName1 = schoollist.results.schools[j].name;
				string SchoolName2 = schoollist.results.schools[j].name_reversed;
				int rank = schoollist.results.schools[j].rank;
				int id = schoollist.results.schools[j].id;
				// Each school is stored under its rank, with name_reversed as name[0] and name as
				// name[1].
				m_Prefectures[prefNo].dic.Add( rank, new cSchName(SchoolName2, SchoolName1, id));
			}
		}
	}

	/// <summary>
	/// 地方の登録
	/// </summary>
	public void RegionDataLoad(cServerConnectManager.cReceiveSchoolAreaList arialist)
	{
		if( arialist != null ) {
			int MAX = arialist.results.areas.Length;
			int DataSum=0;

			for( int i=0; i<MAX; i++ ) {
				DataSum += arialist.results.areas[i].prefectures.Length;
			}

			// The array is sized from the first response only. Later calls reuse it and overwrite
			// entries starting from index 0.
			if( m_Regions == null ) {
				m_Regions = new cRegionNumber[DataSum];
			}

			Init(2);
			int count = 0;
			int num = 0;
			for( int i=0; i<MAX; i++ ) {
				num = arialist.results.areas[i].prefectures.Length;
				for( int j=0; j<num; j++ ) {
					m_Regions[count].prefecture = arialist.results.areas[i].prefectures[j].id;
					m_Regions[count].region = (int)arialist.results.areas[i].area_code;
					m_Regions[count].name = arialist.results.areas[i].prefectures[j].name;
					count++;
				}
			}
		}
	}

	/// <summary>
	/// 学校名一覧を返す
	/// </summary>
	public cMultiDictionary<int, cSchName> GetSchoolNameList(int _PrfNo)
	{		
		if( m_Prefectures == null )			{ return null; }
		if( m_Prefectures[_PrfNo] == null )	{ return null; }

		return m_Prefectures[_PrfNo].dic;
	}

	/// <summary>
	/// 都道府県名を返す
	/// </summary>
	public string GetRegion(int No)
	{
		for( int i=0; i<m_Regions.Length; i++ )
		{
			if(m_Regions[i].prefecture == No) return m_Regions[i].name;
		}
		// Returns an empty string when no entry has this prefecture id.
		return string.Empty;
	}

	/// <summary>
	/// 都道府県番号を返す
	/// </summary>
	public int GetPrefectureId(string name)
	{
		if(m_Regions != null) {
			foreach( cRegionNumber region in m_Regions ) {
				if(region.name.Equals(name)) return region.prefecture;
			}
		}
		// Returns 0 when regions have not been loaded or no name matches.
		return 0;
	}

	public class cSchName
	{
		public string[] name;
		public int		id;

		public cSchName()
		{
			if(name == null) {
				name = new string[2];
				name[0] = string.Empty;
				name[1] = string.Empty;
				id		= 0;
			}
		}
		public cSchName(string str1, string str2, int _id)
		{
			if(name == null) {
				name = new string[2];
				name[0] = str1;
				name[1] = str2;
				id		= _id;
			}
		}
	}

	/// <summary>
	/// 学校名（ふりがな付き）
	/// </summary>
	public class cSchollName
	{
		public cMultiDictionary< int, cPrefecturesSchoolName.cSchName> dic;
		public cSchollName()
		{
			dic = new cMultiDictionary<int, cPrefecturesSchoolName.cSchName>();
		}
	}


	/// <summary>
	/// 地方名
	/// </summary>
	public class cRegionNumber
	{
		public int prefecture;	// 都道府県番号
		public int region;		// 地方番号
		public string name;		// 都道府県名

		public cRegionNumber()
		{
			prefecture=0;
			region=0;
			name=string.Empty;
		}
	}


}
