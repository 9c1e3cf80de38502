/*
 * When the animator enters this state, stops the background music and then plays two system voices
 * in turn through the cSoundMain component found on the SoundMain object.
 */
using UnityEngine;

public class cAnimationGameEnd : StateMachineBehaviour {

	bool m_bNotify;

	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		// Cleared on every entry so the flag starts fresh each time the state is entered.
		m_bNotify		= false;

		cSoundMain sound_main = GameObject.Find( "SoundMain" ).GetComponent< cSoundMain >();
		if( null != sound_main ) {
			sound_main.StopBGM();
			sound_main.PlayVoice( cSoundMain.eAUDIO_VOICE.VOICE_015 ); // SYSTEM ‘試合終了’
			sound_main.PlayVoice( cSoundMain.eAUDIO_VOICE.VOICE_012 ); // SYSTEM ‘勝利！’
		}
	}
	
	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		
		if( m_bNotify == false ){
			m_bNotify = true;
		}
	}

}
