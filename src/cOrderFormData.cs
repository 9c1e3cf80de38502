/// <summary>
/// Keeps a team's order as an array of Parameta slots and rearranges it in place: finding the
/// pitcher, swapping characters and positions between two slots, swapping positions only, or
/// replacing one character id. Each slot stores mainposition as the int value of ePOSITION, so
/// PITCHER is 1 and RIGHT is 9. changeflg marks a slot that was set through the three-argument
/// constructor or from outside data. The two SetOrderFormDataJson overloads fill a slot either from
/// the serializable cOrderFormDataJson.Parameta or from a server order record.
/// </summary>
public static class cOrderFormData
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
	public static Parameta	SearchPicher( Parameta[] team )
	{
		for( int i=0; i<team.Length; i++ )
		{
			// Returns the first slot whose mainposition is 1 (PITCHER), or null when no slot
			// matches.
			if( team[i].mainposition == (int)ePOSITION.PITCHER )	return team[i];
		}
		return null;
	}

	//データの入れ替えを行う（指定された「番号」間で）
	public static bool	ChangeData( Parameta[] team, int _number1, int _number2, bool positionchangeflg=true )
	{
		// Only the upper bound of each index is checked, and a false result leaves the array
		// untouched. battingorder and changeflg stay with their slot, so the order numbers never
		// move.
		if( team.Length <= _number1 ){ return false;}
		if( team.Length <= _number2 ){ return false;}
	
		int dataid			= team[_number1].charactorid;

		team[_number1].charactorid	= team[_number2].charactorid;
		team[_number2].charactorid	= dataid;

		// With positionchangeflg false, only the characters trade places. For example, slots 0 and
		// 3 exchange players, but each slot keeps its own position.
		if( positionchangeflg == true )
		{
			int main			= team[_number1].mainposition;
			team[_number1].mainposition	= team[_number2].mainposition;
			team[_number2].mainposition	= main;
		}

		return true;
	}

	//ポジション変更を行う
	public static bool	ChangePosition( Parameta[] team, int _number1, int _number2 )
	{
		// Indices above 8 are rejected, which limits the swap to the first nine slots. Only
		// mainposition is exchanged.
		if( _number1 > 8 ){ return false;}
		if( _number2 > 8 ){ return false;}

		int main			= team[_number1].mainposition;
		team[_number1].mainposition	= team[_number2].mainposition;
		team[_number2].mainposition	= main;

		return true;
	}


	//控え用選手のデータを入れ替えを行う（指定された「id」間で）
	public static bool	ChangeDataForBench( Parameta[] team, int _id1, int _id2 )
	{
		for( int i=0; i< team.Length; i++)
		{
			// Overwrites the first slot holding _id1 with _id2 and stops there. No slot receives
			// _id1 in return, and false means no slot held _id1.
			if( team[i].charactorid == _id1 )
			{
				team[i].charactorid = _id2;
				return true;
			}
		}
		return false;
	}





	/// <summary>
	/// オーダー用データクラス
	/// </summary>
	public class Parameta
	{
		/// <summary>
		/// The default constructor leaves changeflg false. The three-argument constructor and both
		/// SetOrderFormDataJson overloads set it to true.
		/// </summary>
		public Parameta()
		{
		}
		public Parameta( cOrderFormData.Parameta para )
		{
			//パラメータの更新
			this.battingorder	=para.battingorder;			// 打順
			this.charactorid	=para.charactorid;			// 指定キャラクターID
			this.mainposition	=para.mainposition;			// ポジション
			this.changeflg		=para.changeflg;			// 入れ替えを行ったか
		}
		public Parameta( int _battingorder, int _charactorid, int _mainposition )
		{
			battingorder		=_battingorder;				// 打順
			charactorid			=_charactorid;				// 指定キャラクターID
			mainposition		=_mainposition;				// ポジション
			changeflg			=true;						// 入れ替えフラグ
		}

		public int battingorder		{ get; set; }		// 打順
		public int	charactorid		{ get; set; }		// 指定キャラクターID
		public int mainposition 	{ get; set; }		// ポジション
		public bool	changeflg		{ get; set; }		// 入れ替えを行ったか

		public void SetParameta( cOrderFormData.Parameta para )
		{
			battingorder		=para.battingorder;			// 打順
			charactorid			=para.charactorid;			// 指定キャラクターID
			mainposition		=para.mainposition;			// ポジション
			changeflg			=para.changeflg;			// 入れ替えを行ったか
		}
		public void SetParameta( int _battingorder, int _charactorid, int _mainposition, bool _changeflg=true )
		{
			battingorder		=_battingorder;				// 打順
			charactorid			=_charactorid;				// 指定キャラクターID
			mainposition		=_mainposition;				// ポジション
			changeflg			=_changeflg;				// 入れ替えフラグ
		}

		//JSONから設定
		public void SetOrderFormDataJson( cOrderFormDataJson.Parameta _para)
		{
			battingorder		=_para.Battingorder;		// 打順
			charactorid			=_para.Charactorid;			// 指定キャラクターID
			mainposition		=_para.Mainposition;		// ポジション
			changeflg			=true;						// 入れ替えフラグ
		}

		//JSONから設定
		public void SetOrderFormDataJson( cServerConnectManager.cOrderInfo _para )
		{
			battingorder		=_para.battingorder;		// 打順
			charactorid			=_para.charactorid;			// 指定キャラクターID
			mainposition		=_para.mainposition;		// ポジション
			changeflg			=true;						// 入れ替えフラグ
		}
	}
}
