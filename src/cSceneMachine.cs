/*
 * Machine scene: OnInitialize fires TRANSITION only when base initialization returns true, but
 * reports true either way. Notify reads the connect type of each ConnectFinished item sent by a
 * scene, then passes the subject on to the base Notify.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using Library.DesignPattern;
using Library.Common;

/// <summary>
/// マシンシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneMachine")]
public sealed class cSceneMachine : cScene
{
	public override bool Notify( cMonoBehaviourEx subject )
	{
		if ( ( bool )subject && ( subject.SubjectData != null ) && ( subject is cScene ) )
		{
			for ( int i = 0; i < subject.SubjectData.Count(); ++i )
			{
				cSubjectData.cData data = subject.SubjectData[i];

				telvarenDefine.eSendType command = data.Command;

				if ( command == telvarenDefine.eSendType.ConnectFinished )
				{
					// The (int) cast unboxes Argument[0] before the enum cast, so a boxed non-int
					// argument throws InvalidCastException.
					cServerConnectManager.eConnectType type = ( cServerConnectManager.eConnectType )( int )data.Argument[0];
				}
			}
		}
		return base.Notify( subject );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns><c>true</c>, 存在する, <c>false</c> 存在しない.</returns>
	protected override bool OnInitialize()
	{
		if (base.OnInitialize() == true)
		{
			TransitionFSM("TRANSITION");
		}
		return true;
	}
}
