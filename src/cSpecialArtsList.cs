/*
 * Registry of special arts keyed by id: AddSpecialArts appends an entry unless its id is already
 * present, and Search returns the first entry with a given id, or null if none matches. Both scan
 * the list linearly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class cSpecialArtsList
{
	public class cSpecialArts{
		public int id = 0;
		public string rare = null;
		public string name = null;
		public int type = 0;
		public int use = 0;
		public int attribute = 0;
		public int probability = 0;
		public int effect = 0;
		public string imgName = null;
		public string comment = null;
		/// <summary>
		/// The parameterless constructor fills in one fixed sample entry with id 1001 rather than
		/// empty values.
		/// </summary>
		public cSpecialArts(){
			id = 1001;
			rare = "SR1";
			name = "ファイヤーブリッツ";
			type = 0;
			use = 20;
			attribute = 1;
			probability = 70;
			effect = 0;
			imgName = "ks_kyo_fav_fire_000";
			comment = "高確率でストライク";
		}
		public cSpecialArts(int _id, string _rare, string _name, int _type, int _use, int _attribute, int _probability, int _effect, string _imgName, string _comment){
			id = _id;
			rare = _rare;
			name = _name;
			type = _type;
			use = _use;
			attribute = _attribute;
			probability = _probability;
			effect = _effect;
			imgName = _imgName;
			comment = _comment;
		}
		public float GetPercent(){
			// Converts the integer percentage to a fraction, e.g. probability 70 gives 0.7.
			return probability / 100.0f;
		}
	}

	private List<cSpecialArts> m_SpecialArtsList = new List<cSpecialArts>();
	public cSpecialArtsList()
	{
	}
	public void AddSpecialArts(int id, string rare, string name, int type, int use, int attribute, int probability, int effect, string imgName, string comment){
		if( m_SpecialArtsList != null ){
			bool idcheck = false;
			// The loop does not stop at a match; it only records whether the id occurs anywhere in
			// the list.
			for( int i=0 ; i<m_SpecialArtsList.Count ; i++ ){
				if( m_SpecialArtsList[i].id == id ){
					idcheck = true;
				}
			}
			if( idcheck == false ) {
				m_SpecialArtsList.Add(new cSpecialArts(id, rare, name, type, use, attribute, probability, effect, imgName, comment));
			}
			else{
				// A duplicate id is only logged; the existing entry is left unchanged and the
				// caller gets no signal.
				Debug.Log("ＩＤがかぶってますよ！");
			}
		}
	}
	public cSpecialArts Search(int id){
		if( m_SpecialArtsList != null ){
			for( int i=0 ; i<m_SpecialArtsList.Count ; i++ ){
				if( m_SpecialArtsList[i].id == id ){
					return m_SpecialArtsList[i];
				}
			}
		}
		return null;
	}
}
