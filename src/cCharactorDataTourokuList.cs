/*
 * Keeps the registered character list together with its registration limit, which starts at 30,
 * can be raised up to 90 and is restored from the JSON form. AddParamPro renumbers all entries
 * from 1 before appending, so ids follow list order. AddParam and SetCharactorDataListJson append
 * without touching ids. checkTourokuOk tests a planned addition against the limit, and lookups
 * search by id.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class cCharactorDataTourokuList
{
	public List<cCharactorData.Parameta>  	member;					//同行者データ格納リスト
	public int								tourokuMax;	    		//【メモリ登録】可能な人数
	

	public cCharactorDataTourokuList()
	{
		member = new List<cCharactorData.Parameta>();
		tourokuMax = 30; //メモリ登録　デフォルト30人
	}

	public void	AddParam(cCharactorData.Parameta para)
	{
		if (member != null)
		{
			member.Add(para);
		}
	}

	/// <summary>
	/// Example: existing ids 1, 3, 7 become 1, 2, 3 and para gets 4; the ids are rewritten on the
	/// stored objects themselves.
	/// </summary>
	public void	AddParamPro(cCharactorData.Parameta para)
	{
		if (member != null)
		{
			int min_num = 1; //初期値　プレイヤー
			int now_num = min_num;

			//リストに既に登録されているものに１から順に番号を振り直す
			for(int i = 0; i < member.Count; i++)
			{
				member[i].SetId(now_num);
				now_num++;
			}

			//最後に追加する
			para.SetId(now_num);
			member.Add(para);


		}
	}

	/// <summary>
	/// Removes entries whose id matches without renumbering the rest; the gap closes on the next
	/// AddParamPro.
	/// </summary>
	public void	DeleteParamPro(int id)
	{
		if (member != null)
		{
			for(int i = 0; i < member.Count; i++)
			{

				if(member[i].id == id)
				{
					member.RemoveAt(i);
				}

			}

		}
	}

	/// <summary>
	/// 登録を全部削除する.
	/// </summary>
	public void	ParamClear()
	{
		if (member != null)
		{
			member.Clear();
		}
	}

	///<summary>
	/// jsonクラスの内容をリストに追加する.
	/// </summary>
	public void	SetCharactorDataListJson(cCharactorDataTourokuListJson set_data)
	{
		if( set_data != null )
		{
			for(int i = 0; i < set_data.Member.Count; i++)
			{
				AddParam(set_data.Member[i].CreateParam());
			}
			
			//メモリ登録可能数
			tourokuMax = set_data.Max;
			
		}
		
	}

	/// <summary>
	///  登録数の取得
	/// </summary>
	public int GetDataMax()
	{
		int max = 0;
		if (member != null)
		{
			max = member.Count;
		}
		return max;
	}

	/// <summary>
	/// 限界数の取得
	/// </summary>
	public int GetTourokuMax()
	{
		return tourokuMax;
	}

	/// <summary>
	///    【メモリ登録】可能な人数を増やす ＊上限は９０人
	/// </summary>
	public void AddTourokuMax(int add_num)
	{
		// Example: 80 plus 15 gives 95, clamped to 90; a negative add_num lowers the limit with no
		// lower bound.
		tourokuMax += add_num;
		if (tourokuMax >= 90)
		{
			tourokuMax = 90;
		}
	}

	/// <summary>
	/// 指定した数がだめならfalse
	/// </summary>
	public bool checkTourokuOk(int add_cnt)
	{
		// True when the count after adding stays within the limit: with 28 entries and a limit of
		// 30, add_cnt 2 gives 30 (allowed) and add_cnt 3 gives 31 (refused).
		int foolNum = GetDataMax() + add_cnt;
		if (tourokuMax < foolNum )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// idをチェックして一致するデータを戻します
	/// </summary>
	public cCharactorData.Parameta GetCheckID( int id )
	{
		
		if (member != null)
		{
			for( int i = 0; i < member.Count; ++i)              //同行人物取得
			{
				//同一idのキャラがいるか探す
				if(  member[i].id == id)
				{
					return member[i];

				}
			} 
		}

		return null;
	}

	/// <summary>
	/// IDが一致したデータのクローンを戻す
	/// </summary>
	public cCharactorData.Parameta GetCheckIdCloneData(int id)
	{

		if (member != null)
		{
			for( int i = 0; i < member.Count; ++i)              //同行人物取得
			{
				//同一idのキャラがいるか探す
				if(  member[i].id == id)
				{
					
					return (cCharactorData.Parameta)member[i].Clone();
				}                       
			}
		}

		return null;
	}



}
