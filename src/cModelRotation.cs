/*
 * Turns the model parent around its Y axis while one finger drags across a UI element whose text
 * form contains "ModelImage". The first frame of a touch only records its position; later frames
 * rotate by the horizontal movement since the previous frame. Lifting the finger resets the state.
 * Nothing runs at the high-speed frame rate.
 */
using UnityEngine;

public class cModelRotation : MonoBehaviour {

    Vector2 m_OldPosition;
    bool m_bTap;

    [SerializeField]
    GameObject m_ModelParent;

	// Update is called once per frame
	void Update () {
        if (cSystem.SceneCtrl.GetFrameRate() == Library.Common.telvarenDefine.HI_SPEED_FPS)
            return;

        float work_rot = 0f;

        if (!m_bTap && Input.touchCount != 0)
        {
            m_bTap = true;
            m_OldPosition = Input.touches[0].position;
            return;
        }

        if (Input.touchCount == 0)
        {
            m_bTap = false; return;
        }

        Vector2 curPosition = Input.touches[0].position;

        if (!m_bTap)
            return;

        UnityEngine.EventSystems.PointerEventData hitPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        hitPosition.position = curPosition;

        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> resultWk = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(hitPosition, resultWk);

        if (resultWk.Count > 0)
        {
            int index = resultWk[0].gameObject.ToString().IndexOf( "ModelImage" );
            if( resultWk[0].gameObject.ToString().IndexOf("ModelImage") >= 0 )
            {
                work_rot = curPosition.x - m_OldPosition.x;
            }
        }

        // The position is updated even when the finger is off the model image, so a drag that
        // returns onto it continues from the current point without a jump.
        m_OldPosition = curPosition;

        float angle = m_ModelParent.transform.localEulerAngles.y;
        // Every 300 pixels of drag make one full turn, with the opposite sign: a 75-pixel drag to
        // the right lowers the Y angle by 90 degrees, and X and Z are set to zero.
        angle -= work_rot / 300 * 360;
        m_ModelParent.transform.localEulerAngles = new Vector3( 0, angle );
    }
}
