/*
 * Serializable counterpart of cOrderFormData that stores only battingorder, charactorid and
 * mainposition, in private [SerializeField] fields, so changeflg is not carried. Its static
 * helpers mirror those of cOrderFormData. The difference is that ChangeData here always swaps
 * character and position together. SetOrderFormData copies a cOrderFormData slot into this form.
 */
using UnityEngine;

public static class cOrderFormDataJson
{
	/// <summary>
	/// 守備位置
	/// </summary>
	public enum ePOSITION
	{
		NONE,
		PITCHER,				// ピッチャー
		CATCHER,				// キャッチャー
		FIRST,					// ファースト
		SECOND,					// セカンド
		THIRD,					// サード
		SHORT,					// ショート
		LEFT,					// レフト
		CENTER,					// センター
		RIGHT					// ライト
	}

	/// <summary>
	/// ピッチャーのデータを取り出す
	/// </summary>
	public static Parameta SearchPicher( Parameta[] team )
	{
		for( int i=0; i<team.Length; i++ )
		{
			if( team[i].Mainposition == (int)ePOSITION.PITCHER )	return team[i];
		}
		return null;
	}

	//データの入れ替えを行う（指定された「番号」間で）
	public static bool	ChangeData( Parameta[] team, int _number1, int _number2)
	{
		// Only the upper bound is checked. Each slot's battingorder stays in place, while the
		// character id and position trade places between the two slots.
		if( team.Length <= _number1 ){ return false;}
		if( team.Length <= _number2 ){ return false;}
	
		int dataid1			= team[_number1].Charactorid;
		int main			= team[_number1].Mainposition;

		team[_number1].Charactorid	= team[_number2].Charactorid;
		team[_number1].Mainposition	= team[_number2].Mainposition;

		team[_number2].Charactorid	= dataid1;
		team[_number2].Mainposition	= main;

		return true;
	}

	//ポジション変更を行う
	public static bool	ChangePosition( Parameta[] team, int _number1, int _number2)
	{
		// Indices above 8 give false. Otherwise only mainposition is exchanged.
		if( _number1 > 8 ){ return false;}
		if( _number2 > 8 ){ return false;}

		int main			= team[_number1].Mainposition;
		team[_number1].Mainposition	= team[_number2].Mainposition;
		team[_number2].Mainposition	= main;

		return true;
	}



	/// <summary>
	/// オーダー用データクラス
	/// </summary>
	[System.Serializable]
	public class Parameta
	{
		[SerializeField]
		int	battingorder;			// 打順
		[SerializeField]
		int	charactorid;			// 指定キャラクターID
		[SerializeField]
		int mainposition;			// ポジション

		public Parameta()
		{
		}
		public Parameta( int _battingorder, int _charactorid, int _mainposition )
		{
			Battingorder	=_battingorder;					// 打順
			Charactorid		=_charactorid;					// 指定キャラクターID
			Mainposition	=_mainposition;					// ポジション
		}
		public int Battingorder		{ get{ return battingorder;   }set{ battingorder=value;  } }
		public int Charactorid		{ get{ return charactorid;    }set{ charactorid=value;   } }
		public int Mainposition 	{ get{ return mainposition;	  }set{ mainposition=value;  } }

		//設定
		public void SetOrderFormData( cOrderFormData.Parameta _para)
		{
			// Copies the three stored values. This class has no field for the source's changeflg,
			// so it is dropped.
			Battingorder	=_para.battingorder;	// 打順
			Charactorid		=_para.charactorid;		// 指定キャラクターID
			Mainposition	=_para.mainposition;	// ポジション
		}
	}
}
