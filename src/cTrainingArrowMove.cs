//============================================================
//
//          cTrainingArrowMove
//
//============================================================
using UnityEngine;

public class cTrainingArrowMove : MonoBehaviour {

    GameObject  targetObj;

    public cTrainingArrowMove() {
    }

    void Awake() {
    }

    void Update() {
        UpdatePosition();
    }

    /// <summary>
    /// Null is accepted and leaves the arrow frozen where it is.
    /// </summary>
    public void SetTarget( GameObject set_obj ) {
        targetObj = set_obj;
    }

    /// <summary>
    /// Copies only the target's world Y onto this object's position each frame and keeps its own X
    /// and Z, so the arrow tracks the target vertically.
    /// </summary>
    public void UpdatePosition() {
        if( targetObj != null ) {
            Vector3     v = targetObj.transform.position;
            Vector3     t = transform.position;
            t.y = v.y;

            transform.position = t;
        }
    }
};
