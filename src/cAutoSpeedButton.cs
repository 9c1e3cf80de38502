/*
 * Highlights one button of a speed selector by texture, while tutorial progress blocks choosing
 * any id above zero.
 */
using UnityEngine;

public class cAutoSpeedButton : MonoBehaviour {

    [SerializeField]
    private cButtonTouchEffect[] m_ButtonEffect;

    public void ChangeMode(int _id)
    {
        if (cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_SPEED
            && _id > 0)
        {
            return;
        }

        // An id outside the array turns every button off.
        for(int i = 0; i < m_ButtonEffect.Length; ++i)
        {
            if (i == _id)
            {
                this.m_ButtonEffect[i].ChangeTexture(true);
            }
            else
            {
                this.m_ButtonEffect[i].ChangeTexture(false);
            }
        }
    }

}
