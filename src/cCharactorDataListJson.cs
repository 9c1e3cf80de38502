/*
 * Serializable mirror of cCharactorDataList holding JSON-form entries; SetCharactorDataList
 * converts each runtime entry through CreateParam and appends it.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class cCharactorDataListJson
{

	[SerializeField]
	private List<cCharactorDataJson.Parameta>  	member;					//同行者データ格納リスト

	public cCharactorDataListJson()
	{
		member = new List<cCharactorDataJson.Parameta>();
	}


	public List<cCharactorDataJson.Parameta> Member
	{
		get{return member;}
		set{member = value;}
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
	public void	SetCharactorDataList(cCharactorDataList set_data)
	{
		// Appends after any existing entries without clearing them, so ParamClear must run first
		// to get a fresh snapshot.
		if( set_data != null )
		{
			//セーブ用に保存しておいたリストを　jsonクラスに書き込む
			for(int i = 0; i < set_data.member.Count; i++)
			{
				AddParam(set_data.member[i].CreateParam());
			}
			
			
		}
		
	}
	
	

}
