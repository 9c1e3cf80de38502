/*
 * Makes every canvas raycast on its object fail, so its UI graphic never takes pointer hits.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Scripts/Behaviour/Common/cIgnoreTouch")]
public class cIgnoreTouch : cMonoBehaviourEx, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera )
    {
        return false;
    }
}
