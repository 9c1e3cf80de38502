/*
 * Turns an animator state's progress into a frame number to fire two one-shot events on the
 * cVsEvent of the Ball object: SetBallPath once the release frame is passed, and SetTakeBack once
 * half of the last frame is passed. Both flags are reset on state entry, and each is set before
 * its call, so each event fires at most once per entry.
 */
using UnityEngine;

public class cAnimationReleasePoint : StateMachineBehaviour {

	[SerializeField]
	int	m_ReleaseFrame;
	[SerializeField]
	int	m_LastFrame;

    bool m_bNotify;
	bool m_bTakeBackNotify;

	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		m_bNotify		= false;
		m_bTakeBackNotify = false;
	}

	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		// イベント.
		if( m_bNotify == false ){
			// normalizedTime runs from 0 to 1 over one play, so multiplying by m_LastFrame gives
			// the current frame; with m_LastFrame 60 and m_ReleaseFrame 20 this fires once
			// normalizedTime passes about 0.333.
			if( stateInfo.normalizedTime * m_LastFrame > m_ReleaseFrame ){
                m_bNotify = true;

                GameObject lBall = GameObject.Find( "Ball" );
                // Returning here also skips the take-back check for this update, but m_bNotify is
                // already set, so the release event is not retried.
                if( lBall == null ) return;
                cVsEvent lEvent = lBall.GetComponent< cVsEvent >();
                if( lEvent != null ){
                    lEvent.SetBallPath();
				}
			}
		}

		if( m_bTakeBackNotify == false ){
			// Both sides scale by m_LastFrame, so for a positive m_LastFrame this is simply
			// normalizedTime above 0.5.
			if( stateInfo.normalizedTime * m_LastFrame > m_LastFrame * 0.5f ){
				m_bTakeBackNotify = true;
				
				GameObject lBall = GameObject.Find( "Ball" );
				if( lBall == null ) return;
				cVsEvent lEvent = lBall.GetComponent< cVsEvent >();
				if( lEvent != null ){
					lEvent.SetTakeBack();
				}
			}
		}
	}
}
