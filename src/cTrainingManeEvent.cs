/*
 * Passes a request to show the manager icon on to the cSceneTrainingMain component of the assigned
 * object, and does nothing if the object or the component is missing.
 */
using UnityEngine;

using UnityEngine.UI;

public class cTrainingManeEvent : MonoBehaviour {

    [SerializeField]
    GameObject  trainingMainObj;

    void Awake() {
    }

    void Update() {
    }

    public void OnTrainingMainDispManagerIcon() {
        if( trainingMainObj != null ) {
            cSceneTrainingMain  s = trainingMainObj.GetComponent<cSceneTrainingMain>();
            if( s != null ) {
                s.OnDispManagerIcon();
            }
        }
    }
};
