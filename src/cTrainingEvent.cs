//============================================================
//
//          cTrainingEvent
//
//============================================================
using UnityEngine;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class cTrainingEvent : MonoBehaviour {

    /// <summary>
    /// Raised by OnMessageStart; Update polls the script player only while it is 1.
    /// </summary>
    int             startFlg;
    /// <summary>
    /// Lets OnTrainingEventEnd send the lobby transition at most once per started message.
    /// </summary>
    int             endFlg;

    [SerializeField]
    PlayMakerFSM    sceneLobbyFsm;

    cAdvScriptPlayer        scriptPlayer;

    void Awake() {
        if( scriptPlayer == null ) {
            scriptPlayer = transform.GetComponent<cAdvScriptPlayer>();
        }
        if( sceneLobbyFsm == null ) {
            // seneLobbyの参照を拾う
            GameObject  lobby_obj = GameObject.Find( "SceneLobby" );
            if( lobby_obj != null ) {
            sceneLobbyFsm = lobby_obj.GetComponent<PlayMakerFSM>();
            }
        }
        endFlg      = 0;
        startFlg    = 0;
    }

    void Update() {
        if( startFlg == 0 ) {
            return;
        }
        // Exceptions from the script player are written to the debug string and not rethrown, so
        // polling resumes on the next frame.
        try {
            if (scriptPlayer != null) {
                if (scriptPlayer.IsScriptEnd()) {
                    OnTrainingEventEnd();
                }
            }
        } catch (Exception e) {
            cGlobalData.AddDebugStr("trainingevent:" + e.Message);
        }
    }

    public void OnMessageStart() {
        endFlg = 0;

        if( scriptPlayer != null ) {
            Debug.Log( "<color=#ffff00>TrainingEvent OnMessageStart" +
                                " shiaiResult:" + cGlobalData.shiaiResult +
                                " eventABType:" + cGlobalData.eventABType +
                                " eventName:" + cGlobalData.eventName + "</color>" );

            scriptPlayer.OnSetSiaiResult( cGlobalData.shiaiResult );

            // タイトルキー
            if( System.String.IsNullOrEmpty( cGlobalData.eventName ) == false ) {
                scriptPlayer.OnSetEventFileName( cGlobalData.eventName );
                scriptPlayer.OnScriptStart( false , true , 255 );
            }

            // User data is saved whenever a script player exists, whether or not a script was
            // started.
            cGlobalData.SaveUserData();

            // ●映像を出力するカメラを無効にしておく
            if (cSystem.SceneCtrl.Scene != null) {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }
        }
        // Raised even with no script player, in which case Update has nothing to poll.
        startFlg = 1;
    }

    // トレーニングメッセージシーン終了
    public void OnTrainingEventEnd() {
        cGlobalData.AddDebugStr( "cTrainingEvent OnTrainingEventEnd" );
        
        // At the last tutorial step the tutorial is marked finished and a completion event is
        // tracked before the lobby gets SWITCH_3; in any other case it gets BACK.
        if( endFlg != 1 ) {
            // チュートリアル最後の部分
            if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_RESULT_END ) {
                cGoogleAnalytics.SetEvent( "Tutorial" , "TUTORIAL_FINISH" , "" , 0 );
                cGlobalData.tutorialId  = cGlobalData.TUTORIAL_FINISH;

                var eventaction = new Dictionary<string, string>();
                eventaction.Add("af_success","true");
                AppsFlyer.trackRichEvent ("af_tutorial_completion", eventaction);
                
                sceneLobbyFsm.SendEvent( "SWITCH_3" );
            } else {
                sceneLobbyFsm.SendEvent( "BACK" );
            }
        }
        endFlg = 1;
        // Stops polling so that a finished script is not reported a second time.
        startFlg = 0;
    }
};
