//============================================================
//
//          cTrainingController
//
//============================================================
using UnityEngine;
using HutongGames.PlayMaker;

public class cTrainingController : MonoBehaviour {
    
    cSceneTraining          trainingMenu = null;
    cSceneTrainingMain      trainingMain = null;

    [SerializeField]
    PlayMakerFSM            sceneLobbyFsm;

    [SerializeField]
    GameObject              traningMenuObj;

    [SerializeField]
    GameObject              traningMainObj;

    void Awake() {
        // With no lobby FSM assigned, it is found by name and the same object is stored in this
        // object's own FSM variable named Scene; if the inspector supplied one, that variable is
        // left unchanged.
        if( sceneLobbyFsm == null ) {
            GameObject      scene_obj = GameObject.Find( "SceneLobby" );
            if( scene_obj != null ) {
                sceneLobbyFsm = scene_obj.GetComponent<PlayMakerFSM>();

                PlayMakerFSM    fsm = base.GetComponent<PlayMakerFSM>();
                if( fsm != null ) {
                    FsmGameObject   fsmObj = fsm.FsmVariables.GetFsmGameObject( "Scene" );
                    if( fsmObj != null ) {
                        fsmObj.Value = scene_obj;
                    }
                }
            }
        }

        // 各シーンスクリプト取得
        trainingMenu    = traningMenuObj.GetComponent<cSceneTraining>();
        // Both inspector references must be set, because they are used here without a check.
        trainingMain    = traningMainObj.GetComponent<cSceneTrainingMain>();
    }

    void Update() {
        if( trainingMain != null ) {
            // Forwards the frame tick to the main scene, so its result animation advances only
            // while this object is active.
            trainingMain.UpdateResultManagerAnime();
        }
    }

    void OnDisable() {
        // Deactivates each direct child when this object is disabled, so they stay inactive until
        // something activates them again.
        for( int i = 0 ; i < transform.childCount ; i++ ) {
            Transform   t = transform.GetChild( i );
            if( t == null ) {
                continue;
            }
            t.SafeSetActivate( false );
        }
    }

    public void OnTrainingMainClockInit() {
        trainingMain.OnInitTrainingClock();
    }
    public void OnTrainingResult() {
        trainingMain.OnTrainingResultCheck();
    }
    public void OnTrainingResultManager() {
        trainingMain.OnResulteManager();
    }
    public void OnTrainingEventCheck() {
        Debug.Log( "OnTrainingEventCheck" );

        // チュートリアル最後の部分
        if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_RESULT_END ) {
            cGoogleAnalytics.SetEvent( "Tutorial" , "TUTORIAL_RENSHU_RESULT_END" , "" , 0 );

            cGlobalData.eventName = "tutorial_14";
            cGlobalData.isEventNameClear = true;

            sceneLobbyFsm.SendEvent( "GOTO" );
        } else {
            sceneLobbyFsm.SendEvent( "BACK" );
        }
    }
};
