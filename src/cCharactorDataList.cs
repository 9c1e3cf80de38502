/*
 * Holds a plain list of character parameter entries and fills it from the JSON form. AddParam
 * appends in arrival order. AddParamDraft keeps the list ordered by mainposition, ranks entries
 * with the same position by their non-injury status total, and caps the list at six. Lookups
 * search by id and can return a clone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class cCharactorDataList
{
	/// <summary>
	/// Public and created in the constructor; every method still checks it for null and does
	/// nothing, or returns 0 or null, when it has been replaced with null.
	/// </summary>
	public List<cCharactorData.Parameta>  	member;

	public cCharactorDataList()
	{
		member = new List<cCharactorData.Parameta>();
	}

	public void	AddParam(cCharactorData.Parameta para)
	{
		if (member != null)
		{
			member.Add(para);
		}
	}

	/// <summary>
	/// Inserts para before the first entry with a greater mainposition, or before the first
	/// same-position entry whose total is lower, so positions run ascending and totals descending
	/// within a position; ties go after existing equal totals. Example: positions [1, 2(50), 2(30),
	/// 3] with para at position 2 and total 40 put para at index 2.
	/// </summary>
	public void	AddParamDraft(cCharactorData.Parameta para)
	{
		if (member != null)
		{
			if(member.Count == 0)
			{
				member.Add(para);
				return;
			}

			int add_max = member.Count;

			for(int i = 0; i <= add_max; i++)
			{
				// Reaching past the last index appends, after every entry has been compared, so
				// para can still land just before the final entry when it outranks it.
				if(i == member.Count)
				{
					member.Add(para);
					i = add_max;
					break;
				}
				else
				{
					//SPポジション同じ＆強化値
					if((member[i].mainposition == para.mainposition) &&
					   (member[i].GetAllStatusGoukeiNonInjury() < para.GetAllStatusGoukeiNonInjury()))
					{
						
						member.Insert(i,para);
						i = add_max;
						break;
					}
					else if(member[i].mainposition > para.mainposition)
					{
						member.Insert(i,para);
						i = add_max;
						break;
					}
				}
			}

			// Keeps only the first six entries by removing index 6 repeatedly, so para itself is
			// dropped if it landed seventh or later.
			int count = member.Count;
			if( count > 6 )
			{
				for( int i=0; i<(count - 6); ++i )
				{
					member.RemoveAt(6);
					if( member.Count <= 6 )
					{
						i = count;
						break;
					}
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

	/// <summary>
	///  jsonクラスの内容をリストに追加する
	/// </summary>
	public void	SetCharactorDataListJson(cCharactorDataListJson set_data)
	{
		if( set_data != null )
		{
			for(int i = 0; i < set_data.Member.Count; i++)
			{
				AddParam(set_data.Member[i].CreateParam());
			}
			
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
	/// idをチェックして一致するデータを戻します
	/// </summary>
	public cCharactorData.Parameta GetCheckID( int id )
	{
		if (member != null)
		{
			return member.Find( ( cCharactorData.Parameta x ) => { return x.id == id; } );
		}
		return null;
	}

	/// <summary>
	/// IDが一致したデータのクローンを戻す
	/// </summary>
	public cCharactorData.Parameta GetCheckIdCloneData(int id)
	{
		cCharactorData.Parameta data = GetCheckID(id);
		if (data != null)
		{
			return (cCharactorData.Parameta)data.Clone();
		}
		return null;
	}

}
