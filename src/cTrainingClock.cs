//============================================================
//
//          cTrainingClock
//
//============================================================
using UnityEngine;

using UnityEngine.UI;

public class cTrainingClock : MonoBehaviour {
    
    /// <summary>
    /// Seconds added up from cRealTime.Time since timing started.
    /// </summary>
    float   totalTime   {get; set;}
    float   oldTime     {get; set;}
    bool    timeCheckFlg{get; set;}
    /// <summary>
    /// Stays 0 until the first timed frame, so that frame's delta is zero and not the time since
    /// start-up.
    /// </summary>
    int     firstSetFlg {get; set;}
    /// <summary>
    /// Becomes 1 once the roll count is reached, so GOTO is sent once per run.
    /// </summary>
    int     endSetFlg   {get; set;}

    public readonly float   TIME_MAX    = 5.0f; 
    public readonly float   ROLL_ONE    = 8.0f;     // 1周のロール数
    public readonly float   ROLL_MAX    = 8.0f;     // 指定した時間後のロール数
    readonly float          SHORT_ROLL_KAKU = 30.0f;
    readonly int            SHORT_ROLL_NOWTIME = 7;
    /// <summary>
    /// Hand angles in degrees; the hand sweeps 240 degrees clockwise over TIME_MAX.
    /// </summary>
    readonly float          START_ROTATE = 119.0f;
    readonly float          END_ROTATE = -121.0f;

    //今のαの値
    float   asaAlpha{get; set;}
    float   hiruAlpha{get; set;}
    float   hariRotate{get; set;}

    [SerializeField]
    GameObject          m_FsmObj = null;

    protected PlayMakerFSM      playMakerFsm;

    [SerializeField]
    Image                       asaImg;
    [SerializeField]
    Image                       hiruImg;
    [SerializeField]
    GameObject                  hariObj;

    void Awake() {
        totalTime   = 0.0f;
        timeCheckFlg = false;
        oldTime     = 0.0f;
        firstSetFlg = 0;
        endSetFlg   = 0;
        ResetClockRotate();
    }

    void Update() {
        if (timeCheckFlg == false) {
            return;
        }
        float   now = cRealTime.Time;
        if( firstSetFlg == 0 ) {
            oldTime = now;
            firstSetFlg = 1;
        }

        float   add_time = now - oldTime;
        totalTime += add_time;

        // ROLL_ONE equals ROLL_MAX, so frame reaches the cap when totalTime reaches TIME_MAX: 2.5
        // s gives 2.5/5*8 = 4, and 5 s gives 8.
        float   frame = totalTime / TIME_MAX * ROLL_ONE;
        
        // 指定したロール数を終えたら次の時間へ移行
        if( frame >= ( 1.0f * ROLL_MAX ) ) {
            frame = 1.0f * ROLL_MAX;

            if( endSetFlg == 0 ) {
                endSetFlg = 1;
                if( pFsmObj != null ) {
                    playMakerFsm = pFsmObj.GetComponent<PlayMakerFSM>();
                    if( playMakerFsm != null ) {
                        playMakerFsm.SendEvent("GOTO");
                    }
                }
            }
        }
        // Stored after use so the next delta covers only the time since this frame.
        oldTime = now;

        // Share of the run completed, clamped to 1: 2.5 s gives 0.5.
        float   timeRate = totalTime / TIME_MAX;
        if( timeRate >= 1.0f ) {
            timeRate = 1.0f;
        }

        //---------------
        //朝ー＞昼
        if (asaImg != null) {
            if (timeRate >= 0.5f) {
                // Drops by 0.05 per frame, not per second, so once half the time has passed the
                // morning image clears from 1.0 in 20 frames.
                asaAlpha -= 0.05f;
            }
            if (asaAlpha <= 0.0f) {
                asaAlpha = 0.0f;
            }
            Color a = new Color(1.0f, 1.0f, 1.0f, asaAlpha);
            asaImg.color = a;
        }
        //昼→夕
        if (hiruImg != null) {
            // The noon image begins fading at 88% of TIME_MAX, which is 4.4 s.
            if (timeRate >= 0.88f) {
                hiruAlpha -= 0.05f;
            }
            if (hiruAlpha <= 0.0f) {
                hiruAlpha = 0.0f;
            }
            Color a = new Color(1.0f, 1.0f, 1.0f, hiruAlpha);
            hiruImg.color = a;
        }
        //---------------
        // Hari回転
        if (hariObj != null) {
            // Linear from 119 to -121 degrees: at timeRate 0.5 the hand is at 119 - 240*0.5 = -1
            // degree.
            hariObj.transform.rotation = Quaternion.Euler(0, 0, START_ROTATE - (START_ROTATE - END_ROTATE) * timeRate);
        }

        //---------------
    }

    // ------- 時計の針をリセットする
    public void ResetClockRotate() {
        asaAlpha = 1.0f;
        hiruAlpha = 1.0f;
        if (asaImg != null) {
            Color a = new Color(1.0f, 1.0f, 1.0f, asaAlpha);
            asaImg.color = a;
        }
        if (hiruImg != null) {
            Color a = new Color(1.0f, 1.0f, 1.0f, hiruAlpha);
            hiruImg.color = a;
        }
        if (hariObj != null) {
            hariObj.transform.rotation = Quaternion.Euler(0, 0, START_ROTATE);
        }
    }

    /// <summary>
    /// True only while timing is on and the end event has not fired.
    /// </summary>
    public bool GetTimeWatching() {
        if (endSetFlg == 0 && timeCheckFlg == true ) {
            return true;
        }
        return false;
    }
    public void OnStartTraningMain() {
        timeCheckFlg = true;
    }

    /// <summary>
    /// Stops timing, clears every counter and restores the dial, so a new run can begin with
    /// OnStartTraningMain.
    /// </summary>
    public void OnInit() {
        timeCheckFlg = false;
        firstSetFlg  = 0;
        totalTime    = 0.0f;
        oldTime      = 0.0f;
        endSetFlg    = 0;
        ResetClockRotate();
    }

    // objectのFindを行わないようにするためのもの
    private GameObject pFsmObj
    {
        // When nothing is assigned it looks up SceneLobby by name and caches the result in
        // m_FsmObj.
        get
        {
            if (m_FsmObj == null)
            {
                m_FsmObj = GameObject.Find("SceneLobby");
            }
            return m_FsmObj;
        }
    }    
};
