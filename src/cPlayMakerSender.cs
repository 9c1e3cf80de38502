/*
 * Writes one value into the variable named m_VariableName on the assigned PlayMaker FSM. Each Send
 * method looks the variable up again on every call and assigns through the Fsm wrapper type
 * matching its parameter.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[AddComponentMenu("Scripts/Behaviour/PlayMakerHelper/PlayMaker Sender")]
public sealed class cPlayMakerSender : cMonoBehaviourEx
{
    [SerializeField]
	[Tooltip( "変数操作対象" )]
	private PlayMakerFSM m_Target = null;

	[SerializeField]
	[Tooltip( "変数名" )]
	private string m_VariableName = null;

	private NamedVariable Variable
	{
		get
		{
			// Unity's object test also treats a destroyed FSM as absent, yielding null.
			if( !this.m_Target ) return null;
			// There is no caching, so changing m_VariableName takes effect on the next send.
			return this.m_Target.FsmVariables.GetVariable( this.m_VariableName );
		}
	}

	/// <summary>
	/// 変数
	/// </summary>
	public void SendFloat( float value )
	{
		NamedVariable variable = Variable;
		// Only a missing target or variable is skipped. The variable must be an FsmFloat, because
		// for any other kind the as-cast gives null and assigning Value throws a
		// NullReferenceException.
		if( variable == null ){ return; }
		( variable as FsmFloat ).Value = value;
	}
	
	public void SendInteger( int value )
	{
		NamedVariable variable = Variable;
		// The same rule holds for every Send method: the stored variable's kind must match, here
		// FsmInt.
		if( variable == null ){ return; }
		( variable as FsmInt ).Value = value;
	}
	
	public void SendBoolean( bool value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		(variable as FsmBool ).Value = value;
	}
	
	public void SendGameObject( GameObject value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmGameObject ).Value = value;
	}
	
	public void SendString( string value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmString ).Value = value;
	}
	
	public void SendVector2( Vector2 value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmVector2 ).Value = value;
	}
	
	public void SendVector3( Vector3 value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmVector3 ).Value = value;
	}
	
	public void SendColor( Color value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmColor ).Value = value;
	}
	
	public void SendRect( Rect value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmRect ).Value = value;
	}
	
	public void SendMaterial( Material value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmMaterial ).Value = value;
	}
	
	public void SendTexture( Texture value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmTexture ).Value = value;
	}

	public void SendQuaternion( Quaternion value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmQuaternion ).Value = value;
	}

	/// <summary>
	/// The value goes in as given, with no check against the FSM variable's object type here.
	/// </summary>
	public void SendObject( Object value )
	{
		NamedVariable variable = Variable;
		if( variable == null ){ return; }
		( variable as FsmObject ).Value = value;
	}

}
