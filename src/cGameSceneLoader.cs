/*
 * On start, loads the scene through CreateScene_SendFSM, then sends TRANSITION to the assigned
 * PlayMaker FSM.
 */
using UnityEngine;
using Library.UI;
using Library.Common;
using Library.Sound;
using Library.Storage;

public class cGameSceneLoader : cLobbyLoader
{
	[SerializeField]
	private	PlayMakerFSM	m_PlayMaker;

	// Use this for initialization
	void Start () 
	{
		// シーンをロードする
		CreateScene_SendFSM( this.gameObject );

		// プレイメーカーにトランジション
		m_PlayMaker.SendEvent( "TRANSITION" );
	}
}
