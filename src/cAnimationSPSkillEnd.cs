/*
 * Once per state entry, after the animator state has played to its end, calls the cGameMain on the
 * BaseBallGameMain object: ShowSpecialSkill when m_bPitcher is set, ChangeEndBatterSkill
 * otherwise. A missing object or component only logs a warning.
 */
using UnityEngine;

public class cAnimationSPSkillEnd : StateMachineBehaviour {

    bool m_bNotify;
    /// <summary>
    /// Chosen per state in the inspector; it defaults to true, which selects the ShowSpecialSkill
    /// call.
    /// </summary>
    [SerializeField]
    bool m_bPitcher = true;

	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
        m_bNotify = false;
    }
	
	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
        if( m_bNotify == false )
        {
            // normalizedTime reaches 1.0 at the end of the first play. m_bNotify is set before the
            // lookup, so a failed lookup is not tried again until the state is entered again.
            if( stateInfo.normalizedTime >= 1.0f )
            {
                m_bNotify = true;
                GameObject temp = GameObject.Find( "BaseBallGameMain" );
                if( temp )
                {
                    cGameMain gm = temp.GetComponent< cGameMain >();
                    if( gm )
                    {
                        if( m_bPitcher )
                        {
                            gm.ShowSpecialSkill();
                        }
                        else
                        {
                            gm.ChangeEndBatterSkill();
                        }
                    }
                    else
                    {
                        Debug.LogWarning( "[WARNING] cAnimationSPSkillEnd => 『BaseBallGameMain』にcGameMainが付与されていませんでした。" );
                    }
                }
                else
                {
                    Debug.LogWarning( "[WARNING] cAnimationSPSkillEnd => 『BaseBallGameMain』がシーン内で見つける事ができませんでした。" );
                }
            }
        }
	}
}
