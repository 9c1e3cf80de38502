/*
 * Plays up to three configured sounds (a voice, a sound effect and a jingle) through the
 * cSoundMain on SoundMain. They play the first time the state's progress reaches m_PlayTiming
 * frames, once per state entry. Each slot left at its NOT value is skipped. SetObject, named in
 * the Button attribute above SettingButton, resets out-of-range choices back to NOT.
 */
using UnityEngine;

public class cAnimationSound : StateMachineBehaviour {

	bool m_bNotify;

	[SerializeField]
	int m_LastFrame;
	[SerializeField]
	int m_PlayTiming;


	[Button( "SetObject", "設定" )]
	[SerializeField]
	int SettingButton;
	
	[SerializeField]
	cSoundMain.eAUDIO_VOICE	m_VoiceNo = cSoundMain.eAUDIO_VOICE.VOICE_NOT;
	[SerializeField]
	cSoundMain.eAUDIO_SE	m_SeNo = cSoundMain.eAUDIO_SE.SE_NOT;
	[SerializeField]
	cSoundMain.eAUDIO_JINGLE m_JingleNo = cSoundMain.eAUDIO_JINGLE.JINGLE_NOT;
	
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		m_bNotify = false;

    }
	
	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		if( m_bNotify == false ){
			// Uses >=, so a timing of 0 plays on the first update after entry; with m_LastFrame 30
			// and m_PlayTiming 15 the sounds start at normalizedTime 0.5.
			if( stateInfo.normalizedTime * m_LastFrame >= m_PlayTiming ){
				m_bNotify = true;

				cSoundMain lManager = GameObject.Find( "SoundMain" ).GetComponent< cSoundMain >();
				if( null != lManager ) {
					// The three slots are independent, so one state can trigger a voice, an effect
					// and a jingle on the same frame.
					if( m_VoiceNo != cSoundMain.eAUDIO_VOICE.VOICE_NOT ) {
						lManager.PlayVoice(	m_VoiceNo );
					}
					if( m_SeNo != cSoundMain.eAUDIO_SE.SE_NOT ) {
						lManager.PlaySE(	m_SeNo );
					}
					if( m_JingleNo != cSoundMain.eAUDIO_JINGLE.JINGLE_NOT ) {
						lManager.PlayJingle(	m_JingleNo );
					}
				}
			}
		}
	}

	public void SetObject() {
		// Any enum value ordered after VOICE_108 counts as unset; this depends on declaration
		// order, so members added after it would be cleared as well.
		if( m_VoiceNo > cSoundMain.eAUDIO_VOICE.VOICE_108 ) {
			m_VoiceNo = cSoundMain.eAUDIO_VOICE.VOICE_NOT;
		}
		if( m_SeNo > cSoundMain.eAUDIO_SE.SE_065 ) {
			m_SeNo = cSoundMain.eAUDIO_SE.SE_NOT;
		}
		if( m_JingleNo > cSoundMain.eAUDIO_JINGLE.JINGLE_007 ) {
			m_JingleNo = cSoundMain.eAUDIO_JINGLE.JINGLE_NOT;
		}
		// JINGLE_000 is also mapped to NOT, so after SetObject runs this slot cannot hold it.
		if( m_JingleNo == cSoundMain.eAUDIO_JINGLE.JINGLE_000 ) {
			m_JingleNo = cSoundMain.eAUDIO_JINGLE.JINGLE_NOT;
		}
	}

}
