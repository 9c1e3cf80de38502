/*
 * For a window of frames inside an animator state, sets the _Value1 float of the pitcher's
 * right-hand material to m_Width, then restores the value read on entry. m_Change moves from 0 to
 * 1 to 2 so each write happens once per entry. OnStateEnter must run first, because it fetches the
 * material and saves the original value.
 */
using UnityEngine;

public class cAnimationSetOutline : StateMachineBehaviour {

	int				m_Change;

	[SerializeField]
    int             m_StartFrame;
	[SerializeField]
    int				m_EndFrame;
	[SerializeField]
    float			m_Width;
    [SerializeField]
    int             m_LastFrame;
    [SerializeField]
    string          m_HandPath = "R_hand_3";

    Material        m_Mat;
	float			m_TmpWidth;
	
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		m_Change = 0;


        // The path runs from the first child of UpScene/Pitcher down the right arm to m_HandPath.
        // Renderer.material returns this renderer's own material instance, so the change affects
        // only this hand.
        m_Mat = GameObject.Find( "UpScene/Pitcher" ).transform.GetChild( 0 ).FindChild( "Root/Hip/Body/Chest/" + "R_shoulder/" + "R_arm/" + "R_elbow/" + "R_wrist/" + "R_hand_nll/" + m_HandPath ).GetComponent< SkinnedMeshRenderer >().material;
		// The value saved here is the one written back when the end frame is passed.
		m_TmpWidth = m_Mat.GetFloat( "_Value1" );
	}
	
	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		if( m_Change == 0 ){
			if( stateInfo.normalizedTime * m_LastFrame > m_StartFrame ){
                m_Mat.SetFloat( "_Value1", m_Width );
                m_Change = 1;
			}
        }
		else if( m_Change == 1 ){
            // With m_LastFrame 100, m_StartFrame 10 and m_EndFrame 40, the width applies after
            // normalizedTime 0.1 and the saved value returns after 0.4. The restore happens only
            // in this update, once the end frame is passed while in this state.
            if( stateInfo.normalizedTime * m_LastFrame > m_EndFrame )
            {
                m_Mat.SetFloat( "_Value1", m_TmpWidth );
                m_Change = 2;
            }
		}
	}
}
