/*
 * Runs small per-frame tasks for this object and wraps a PlayMaker FSM on the same GameObject.
 * PlayCoroutine queues a Func<bool> under a rising integer ID. Scheduler is started from Start as
 * a Unity coroutine. On each frame it calls every queued, unpaused function from the newest entry
 * to the oldest. It drops each one that returns true and clears the first-call flag of each one
 * that returns false. Pause, resume, stop and first-call queries find entries by ID through
 * GetCoroutineInfo. The FSM members send events, compare the active state name, and read or write
 * FSM variables, doing nothing or returning a fallback when the FSM or variable is absent.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Behaviour/Base/Actor")]
public partial class cActor : cMonoBehaviourEx
{
    #region 擬似コルーチン用のコンテナ実装
    private sealed class cCoObject
    {
        public cCoObject(int id, Func<bool> function)
        {
            UniqueID = id;
            Function = function;
            IsWait = false;
            // Stays true until the function has returned false once, so during its first call the
            // function can ask IsFirstActionCoroutine whether to do one-time setup.
            IsFirstAct = true;

        }
        public int UniqueID { get; private set; }
        public Func<bool> Function { get; private set; }
        public bool IsWait { get; set; }
        public bool IsFirstAct { get; set; }
    }

    // コルーチンオブジェクトリスト
    private List<cCoObject> m_CoObjectList = new List<cCoObject>();

    /// <summary>
    /// Never handed out as an ID, since IDs start at 0. Lookups given it return null, and
    /// GetCoroutineInfo also uses it to mean "no index".
    /// </summary>
    protected const int COROUTINE_ID_NONE = -1;
    // コルーチンカウンタ
    private int m_nCoIdCounter = 0;

    #region PlayMakerFSMのキャッシュ用
    private PlayMakerFSM m_PmFsm;
    public PlayMakerFSM pPlayMakerFSM
    {
        get
        {
            if (m_PmFsm == null)
            {
                // Unity's null check also treats a destroyed component as null, so the lookup
                // repeats; with no PlayMakerFSM attached, every access calls GetComponent again
                // and yields null.
                m_PmFsm = GetComponent<PlayMakerFSM>();
            }
            return m_PmFsm;
        }
    }
    #endregion // PlayMakerFSMのキャッシュ用
    #region 変数キャッシュ実装用
    // FSM連携用登録リスト
    private Dictionary<string , HutongGames.PlayMaker.NamedVariable> m_RegisterFsmVariable = new Dictionary<string, NamedVariable>();
    #endregion // 変数キャッシュ実装用

    #endregion // 擬似コルーチン用のコンテナ実装

    #region メソッド

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Start runs once per component, so a single scheduler drives the list; functions queued
        // earlier, for example in Awake, first run on its first pass.
        StartCoroutine(Scheduler());
    }

    #endregion

    #region 擬似コルーチン用メソッド群

    /// <summary>
    /// 擬似コルーチン実行処理
    /// </summary>
    /// <param name="function">実行予定の処理</param>
    /// <returns>コルーチンを識別するためのID</returns>
    public int PlayCoroutine(Func<bool> function)
    {
        // 実行順番で処理するためリストの末尾で追加
        m_CoObjectList.Add(new cCoObject(m_nCoIdCounter, function));
        // Returns the counter and then increments it, so IDs go 0, 1, 2 and so on, and an ID is
        // not reused after its entry is removed.
        return m_nCoIdCounter++;
    }


    /// <summary>
    /// 擬似コルーチン停止処理
    /// </summary>
    /// <param name="id">対象にするコルーチン</param>
    public void StopCoroutine(int id)
    {
        int index;
        // The out index gives the list position RemoveAt needs. An unknown ID or COROUTINE_ID_NONE
        // makes this a silent no-op.
        cCoObject CoObject = GetCoroutineInfo(id, out index);
        if (CoObject == null || index == COROUTINE_ID_NONE)
        { return; }
        // リストから削除して停止
        m_CoObjectList.RemoveAt(index);
    }


    /// <summary>
    /// 擬似コルーチン一時停止処理
    /// </summary>
    /// <param name="id">対象にするコルーチン</param>
    public void PauseCoroutine(int id)
    {
        cCoObject info = GetCoroutineInfo(id);
        if (info == null)
        { return; }
        // A paused entry keeps its place and ID; the scheduler skips it each frame until
        // ResumeCoroutine clears the flag.
        info.IsWait = true;
    }

    /// <summary>
    /// 擬似コルーチン再開処理
    /// </summary>
    /// <param name="id">対象にするコルーチン</param>
    public void ResumeCoroutine(int id)
    {
        cCoObject info = GetCoroutineInfo(id);
        if (info == null)
        { return; }
        info.IsWait = false;
    }


    /// <summary>
    /// 最初に処理するコルーチンなのか判別する
    /// </summary>
    /// <returns><c>true</c>, if first action coroutine was mine, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool IsFirstActionCoroutine(int id)
    {
        cCoObject info = GetCoroutineInfo(id);
        if (info == null)
        { return false; }
        // True while the entry's function has not yet returned false, including during its first
        // call. False for unknown IDs, which includes entries already finished or stopped.
        return info.IsFirstAct;
    }


    /// <summary>
    /// 登録されているコルーチン情報の取得
    /// </summary>
    /// <param name="id">コルーチンを識別するID</param>
    /// <returns>コルーチン情報</returns>
    private cCoObject GetCoroutineInfo(int id)
    {
        int index = COROUTINE_ID_NONE;
        return GetCoroutineInfo(id, out index);
    }


    /// <summary>
    /// 登録されているコルーチン情報の取得
    /// </summary>
    /// <param name="id">コルーチンを識別するID</param>
    /// <param name="index">登録されているコルーチン情報のインデックス</param>
    /// <returns>コルーチン情報</returns>
    private cCoObject GetCoroutineInfo(int id, out int index)
    {
        //出力情報を初期化
        index = COROUTINE_ID_NONE;
        if (id == COROUTINE_ID_NONE)
        { return null; }

        // リストから探す
        for (int ii = m_CoObjectList.Count - 1; ii >= 0; --ii)
        {
            // IDs are unique, so searching from the end only changes how many entries are checked
            // before the match.
            if (m_CoObjectList[ii].UniqueID != id)
            { continue; }
            // 情報と添え字を格納
            index = ii;
            return m_CoObjectList[ii];
        }
        // No entry with that ID remains; index is left at COROUTINE_ID_NONE.
        return null;
    }


    /// <summary>
    /// 擬似コルーチン実装用スケジューラ
    /// </summary>
    private IEnumerator Scheduler()
    {
        while (true)
        {
            // Walking backwards means removing the current entry does not shift the ones still to
            // visit. Entries added by PlayCoroutine during this pass land above ii and first run
            // next frame.
            for (int ii = m_CoObjectList.Count - 1; ii >= 0; --ii)
            {
                if (m_CoObjectList[ii] == null)
                {
                    // nullなら削除
                    m_CoObjectList.RemoveAt(ii);
                }
                // WAIT中なら何もしない
                if (m_CoObjectList[ii].IsWait)
                { continue; }

                // An entry whose Function is null is neither run nor removed.
                if (m_CoObjectList[ii].Function != null)
                {
                    // 処理実行
                    cCoObject coObject = m_CoObjectList[ii];
                    // True means the task is finished; false means call it again next frame.
                    bool ret = coObject.Function();
                    // The function may have stopped coroutines, so look the entry up again.
                    int current = m_CoObjectList.IndexOf(coObject);
                    if (current < 0)
                    {
                        // The entry itself is gone, for example after StopCoroutine on its own ID,
                        // and the list may have shrunk. Clamping to Count lets the loop's --ii
                        // land on a valid index. With 3 entries at ii 2, if the function stops
                        // itself and one other, Count is 1, so ii becomes 1 and the loop next
                        // visits index 0.
                        ii = Math.Min(ii, m_CoObjectList.Count);
                        continue;
                    }
                    // Entries below this one may have been removed, shifting it down. Taking its
                    // current index keeps RemoveAt and the flag update on the right entry.
                    ii = current;
                    if (ret)
                    {
                        // 処理終了していたら削除
                        m_CoObjectList.RemoveAt(ii);
                    }
                    else
                    {
                        m_CoObjectList[ii].IsFirstAct = false;
                    }
                }
            }
            // One pass per frame; the loop has no exit of its own.
            yield return null;
        }
    }

    #endregion // 擬似コルーチン用メソッド群


    #region FSM連携用変数群

    // PlayMakerのFSM変数を制御する為に追加したメソッド
    #region Playmakerの操作用関数

    /// <summary>
    /// FSM状態を変更するメソッド
    /// </summary>
    /// <param name="name"></param>
    public void TransitionFSM(string name)
    {
        // Unity object truthiness: false when no PlayMakerFSM is attached or it was destroyed,
        // which makes the call a no-op.
        if(pPlayMakerFSM)
        {
            pPlayMakerFSM.SendEvent(name);
        }
    }


    #region セット値

    public void SetValueFSM(string name, int value)
    {
        // Each SetValueFSM overload looks up a variable of the matching Fsm type by name and does
        // nothing when the lookup returns null.
        FsmInt fsmVariable = GetFsmVariable<FsmInt>(name);
        if(fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, float value)
    {
        FsmFloat fsmVariable = GetFsmVariable<FsmFloat>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, bool value)
    {
        FsmBool fsmVariable = GetFsmVariable<FsmBool>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, GameObject value)
    {
        FsmGameObject fsmVariable = GetFsmVariable<FsmGameObject>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, string value)
    {
        FsmString fsmVariable = GetFsmVariable<FsmString>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Vector2 value)
    {
        FsmVector2 fsmVariable = GetFsmVariable<FsmVector2>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Vector3 value)
    {
        FsmVector3 fsmVariable = GetFsmVariable<FsmVector3>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Color value)
    {
        FsmColor fsmVariable = GetFsmVariable<FsmColor>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Rect value)
    {
        FsmRect fsmVariable = GetFsmVariable<FsmRect>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Material value)
    {
        FsmMaterial fsmVariable = GetFsmVariable<FsmMaterial>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Texture value)
    {
        FsmTexture fsmVariable = GetFsmVariable<FsmTexture>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, Quaternion value)
    {
        FsmQuaternion fsmVariable = GetFsmVariable<FsmQuaternion>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }

    public void SetValueFSM(string name, UnityEngine.Object value)
    {
        FsmObject fsmVariable = GetFsmVariable<FsmObject>(name);
        if (fsmVariable != null)
        {
            fsmVariable.Value = value;
        }
    }
    #endregion


    /// <summary>
    /// 現在のステート名が一致するか
    /// </summary>
    /// <param name="name">ステート名</param>
    /// <returns>true 一致</returns>
    public bool IsFsmStateName(string name)
    {
        if (pPlayMakerFSM)
        {
            // string.Equals makes this an exact, case-sensitive match. The result is false when no
            // FSM is attached.
            if (pPlayMakerFSM.ActiveStateName.Equals(name))
            { return true; }
        }
        return false;
    }


    #region FSM変数の値を取得するラッパー

    public int GetIntFSM(string name)
    {
        // The getters return the type's default when the lookup returns null: 0, false, null or a
        // zero vector. Color and Quaternion are the exceptions below.
        FsmInt fsmVariable = GetFsmVariable<FsmInt>(name);
        if (fsmVariable == null)
        { return default(int); }
        return fsmVariable.Value;
    }

    public float GetFloatFSM(string name)
    {
        FsmFloat fsmVariable = GetFsmVariable<FsmFloat>(name);
        if (fsmVariable == null)
        { return default(float); }
        return fsmVariable.Value;
    }

    public bool GetBoolFSM(string name)
    {
        FsmBool fsmVariable = GetFsmVariable<FsmBool>(name);
        if (fsmVariable == null)
        { return default(bool); }
        return fsmVariable.Value;
    }

    public GameObject GetGameObjectFSM(string name)
    {
        FsmGameObject fsmVariable = GetFsmVariable<FsmGameObject>(name);
        if (fsmVariable == null)
        { return null; }
        return fsmVariable.Value;
    }

    public string GetStringFSM(string name)
    {
        FsmString fsmVariable = GetFsmVariable<FsmString>(name);
        if (fsmVariable == null)
        { return null; }
        return fsmVariable.Value;
    }

    public Vector2 GetVector2SM(string name)
    {
        FsmVector2 fsmVariable = GetFsmVariable<FsmVector2>(name);
        if (fsmVariable == null)
        { return default(Vector2); }
        return fsmVariable.Value;
    }

    public Vector3 GetVector3FSM(string name)
    {
        FsmVector3 fsmVariable = GetFsmVariable<FsmVector3>(name);
        if (fsmVariable == null)
        { return default(Vector3); }
        return fsmVariable.Value;
    }

    public Color GetColorFSM(string name)
    {
        FsmColor fsmVariable = GetFsmVariable<FsmColor>(name);
        // A missing colour variable reads as white rather than the default transparent black.
        if (fsmVariable == null)
        { return Color.white; }
        return fsmVariable.Value;
    }

    public Rect GetRectFSM(string name)
    {
        FsmRect fsmVariable = GetFsmVariable<FsmRect>(name);
        if (fsmVariable == null)
        { return default(Rect); }
        return fsmVariable.Value;
    }

    public Material GetMaterialFSM(string name)
    {
        FsmMaterial fsmVariable = GetFsmVariable<FsmMaterial>(name);
        if (fsmVariable == null)
        { return null; }
        return fsmVariable.Value;
    }

    public Texture GetTextureFSM(string name)
    {
        FsmTexture fsmVariable = GetFsmVariable<FsmTexture>(name);
        if (fsmVariable == null)
        { return null; }
        return fsmVariable.Value;
    }

    public Quaternion GetQueaternionFSM(string name)
    {
        FsmQuaternion fsmVariable = GetFsmVariable<FsmQuaternion>(name);
        // A missing rotation variable reads as identity rather than the all-zero default
        // quaternion.
        if (fsmVariable == null)
        { return Quaternion.identity; }
        return fsmVariable.Value;
    }

    public UnityEngine.Object GetObjectFSM(string name)
    {
        FsmObject fsmVariable = GetFsmVariable<FsmObject>(name);
        if (fsmVariable == null)
        { return null; }
        return fsmVariable.Value;
    }
    #endregion

    #endregion
    #endregion
    #endregion // メソッド

}
