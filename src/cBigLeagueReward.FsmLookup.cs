/*
 * Reads a stored FSM variable by enum index, cast to the requested type.
 */
using HutongGames.PlayMaker;

public partial class cBigLeagueReward
{
	/// <summary>
	/// 読み込んだ報酬オブジェクトのFSM変数(未登録ならnull)
	/// </summary>
	T GetGameObjectFromFsm<T>( eFsmType type ) where T : NamedVariable
	{
		return m_FsmValue[ (int)type ] as T;
	}
}
