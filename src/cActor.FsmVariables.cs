/*
 * Looks up PlayMaker FSM variables by name and caches each one found in m_RegisterFsmVariable, so
 * later calls skip the scan over all named variables; a cached null entry is searched again.
 */
using System.Linq;
using HutongGames.PlayMaker;

public partial class cActor
{
	/// <summary>
	/// FSM変数を名前で取得(見つかったものは登録して使い回す)
	/// </summary>
	/// <returns>無い/型が違う時はnull</returns>
	protected T GetFsmVariable<T>( string name ) where T : NamedVariable
	{
		NamedVariable variable;
		if( !m_RegisterFsmVariable.TryGetValue( name, out variable ) || variable == null )
		{
			if( !pPlayMakerFSM ) { return null; }
			variable = pPlayMakerFSM.FsmVariables.GetAllNamedVariables().FirstOrDefault( x => x.Name == name );
			if( variable == null ) { return null; }
			m_RegisterFsmVariable[ name ] = variable;
		}
		// A variable of another type yields null but stays cached.
		return variable as T;
	}
}
