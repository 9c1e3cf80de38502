//============================================================
//
//          cTrainingBackLog
//
//============================================================
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.UI;

public class cTrainingBackLog : MonoBehaviour {

    /// <summary>
    /// Cap on stored entries; once reached, each new entry first drops the oldest message, the
    /// oldest name and one child row.
    /// </summary>
    readonly   int   LOG_MAX    = 40;

    [SerializeField]
    GameObject  backLogBaseObj;

    [SerializeField]
    GameObject  parentObj;

    [SerializeField]
    GameObject  backLogElementObj;

    bool                    backlogDispFlg;

    /// <summary>
    /// logNum and both lists are static, so every instance shares them, while the rows under
    /// parentObj belong to one instance; logNum follows the list count.
    /// </summary>
    static System.Int32                 logNum  = 0;
    static System.Collections.Generic.List<System.String>   backlogMsgList = new List<string>();     // ログ用文字列
    static System.Collections.Generic.List<System.String>   backlogNameList = new List<string>();    // 名前

    /// <summary>
    /// 0 means idle, 1 means a press began while the log was shown, and 2 means the scrollbar was
    /// touched during that press; only state 1 at release can close the log.
    /// </summary>
    int         scrollbarTouchFlg;
    /// <summary>
    /// Frames of input to skip after the log opens, so the tap that opened it is not read as a
    /// closing tap.
    /// </summary>
    int         touchWaitCnt;

    Vector2     startPos    = Vector2.one;

    void Update() {
        if( touchWaitCnt > 0 ) {
            touchWaitCnt --;
            return;
        }

        if( backlogDispFlg != false ) {
            if( cSystem.TouchMgr.getTouchTrg() != false ) {
                Debug.Log( "getTouchTrg" );
                if( scrollbarTouchFlg == 0 ) {
                    scrollbarTouchFlg = 1;
                }
            }
            if( cSystem.TouchMgr.getTouchRelease() != false ) {
                Debug.Log( "getTouchRelease" );

                Vector2     startPos = cSystem.TouchMgr.getTouchStart();
                Vector2     touchPos = cSystem.TouchMgr.getTouch();
                // A release within 5 units of the press point on both axes counts as a tap: a
                // press at (100,200) released at (104,197) closes the log, one released at
                // (106,200) does not, and neither does a press that touched the scrollbar.
                if( touchPos.x >= ( startPos.x - 5.0f ) && touchPos.x <= ( startPos.x + 5.0f ) &&
                    touchPos.y >= ( startPos.y - 5.0f ) && touchPos.y <= ( startPos.y + 5.0f ) &&
                    scrollbarTouchFlg == 1 ) {
                    OnUnDispBackLog();
                }
                // Cleared at every release so the next press starts the cycle again.
                scrollbarTouchFlg = 0;
            }
        }
    }

    //---------------- すべてクリアする ----------------
    public void OnClearBackLogAll() {
        //---------------------------------------------------------------------
        // バックログ情報を削除する
        if( backlogMsgList == null ) {
            backlogMsgList = new List<string>();
        }
        backlogMsgList.Clear();
        if( backlogNameList == null ) {
            backlogNameList = new List<string>();
        }
        backlogNameList.Clear();
        logNum = 0;

        //---------------------------------------------------------------------
        // HIERARCHY上の子ボタンを削除する
        foreach (Transform n in parentObj.transform) {
            // Destroying children inside the loop works because Unity's Destroy defers the actual
            // removal to the end of the frame.
            Destroy( n.gameObject );
        }
    }

    public void OnAddBackLogElementObj( string name_text, string msg_text ) {
        // A zero count means a fresh log, so both lists and any rows left under parentObj are
        // wiped first.
        if( logNum == 0 ) {
            // バックログを初期化する

            // リスト初期化
            OnClearBackLogAll();
        }

        var names = new System.Text.StringBuilder();

        // オーバーフロー分削除
        if( logNum >= LOG_MAX ) {
            backlogMsgList.RemoveAt( 0 );
            backlogNameList.RemoveAt( 0 );
            logNum = logNum - 1;

            //---------------------------------------------------------------------
            // HIERARCHY上の子ボタンを削除する
            foreach (Transform n in parentObj.transform) {
                if ( n != null ) {
                    Destroy(n.gameObject);
                    // Only one row is removed per trim.
                    break;
                }
            }
        }

        backlogMsgList.Add( msg_text );
        backlogNameList.Add( name_text );
        logNum = logNum + 1;

        int num = backlogMsgList.Count;
        for (int i = 0; i < num; i++) {
            names.Append(backlogMsgList[i]);
        }

        AddBackLog( name_text, msg_text );
    }

    //---------------- バックログ用オブジェクトを生成 ----------------
    public void AddBackLog( string name_text, string msg_text ) {
        // バックログ用子ボタン生成
        if( backLogElementObj != null ) {
            // Each entry gets its own row built from the prefab, and Init blanks both texts before
            // the new ones are set.
            GameObject     childobj = Instantiate( backLogElementObj );
            //---------------------------
            if( childobj != null ) {
                cTrainingBackLogElement    te = childobj.GetComponent<cTrainingBackLogElement>();
                if( te != null ) {
                    te.Init();
                    te.SetNameText(    name_text );
                    te.SetMessageText( msg_text );
                }
                //---------------------------

                childobj.SafeSetParent( parentObj );
                // Scale is forced to one after parenting so the row keeps its prefab size under
                // parentObj.
                childobj.transform.localScale = Vector3.one;
                childobj.SetActive( true );
            }
        }
    }

    //---------------- 外部表示 ----------------
    public void OnDispBackLog() {
        if( backLogBaseObj != null ) {
            backLogBaseObj.SetActive( true );
        }
        backlogDispFlg  = true;
        // Five frames of input are skipped after opening; see touchWaitCnt.
        touchWaitCnt    = 5;
    }

    //---------------- 外部非表示 ----------------
    public void OnUnDispBackLog() {
        if( backLogBaseObj != null ) {
            backLogBaseObj.SetActive( false );
        }
        backlogDispFlg  = false;
    }

    public bool OnGetBackLogDispFlg() {
        return backlogDispFlg;
    }

    /// <summary>
    /// Called by the scrollbar; it only moves a press already in state 1 to state 2, so that
    /// release is treated as a drag and does not close the log.
    /// </summary>
    public void OnScrollBarTouch() {
        Debug.Log( "<color=#ff0000>OnScrollBarTouch</color>" );

        if( scrollbarTouchFlg == 1 ) {
            scrollbarTouchFlg = 2;
        }
    }
};
