/*
 * Serializable mirror of cCharactorDataTourokuList for saving; it stores JSON-form entries plus
 * the registration limit, which defaults to 30 like the runtime list.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class cCharactorDataTourokuListJson
{

	[SerializeField]
	private List<cCharactorDataJson.Parameta>  	member;					//同行者データ格納リスト
	[SerializeField]
	private int									max;	    			//【メモリ登録】可能な人数


	public cCharactorDataTourokuListJson()
	{
		member = new List<cCharactorDataJson.Parameta>();
		max = 30; //メモリ登録　デフォルト30人

	}


	public List<cCharactorDataJson.Parameta> Member
	{
		get{return member;}
		set{member = value;}
	}

	public int Max
	{
		get{return max;}
		set{max = value;}
	}

	public void	AddParam(cCharactorDataJson.Parameta para)
	{
		member.Add(para);
	}

	/// <summary>
	/// 登録を全部削除する.
	/// </summary>
	public void	ParamClear()
	{
		member.Clear();
		
	}
	
	/// <summary>
	/// セーブ用に保存しておいたリストを　jsonクラスに書き込む
	/// </summary>
	public void	SetCharactorDataList(cCharactorDataTourokuList set_data)
	{
		if( set_data != null )
		{
			//セーブ用に保存しておいたリストを　jsonクラスに書き込む
			for(int i = 0; i < set_data.member.Count; i++)
			{
				AddParam(set_data.member[i].CreateParam());
			}
			// The limit is overwritten, but entries are appended after any already present, so
			// repeated calls without ParamClear duplicate entries.
			max = set_data.tourokuMax;
			
			
		}
		
	}
	
	
	
}
