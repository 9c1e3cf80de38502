/*
 * Lets the player pick one of three song ids (1 to 3), preview it and send the choice to the
 * server. OnInit reads the stored id from cGlobalData.koukaId and lights the matching button and
 * lyric plate. OnKoukaSelect moves that highlight and updates nowSelectKoukaId, which OnSichou,
 * OpenKakuninPopup and ConnectStart all read. Confirming the popup calls ConnectStart, and the
 * server reply comes back through Notify. A finished UserEdit request runs ConnectSuccess, which
 * writes the id back to cGlobalData and shows a done popup whose OK runs KoukaEnd; after that the
 * handlers stop acting.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

// 校歌選択クラス
public class cKoukaSentaku : cMonoBehaviourEx
{
    /// <summary>
    /// Mode values. In MODE_NOMAL every handler acts. Once KoukaEnd sets MODE_END, OnSichou,
    /// OnKoukaSelect and OpenKakuninPopup return at once until OnInit sets mode back.
    /// </summary>
    private readonly int MODE_NOMAL = 0;


    private readonly int MODE_END = 1;
    private int mode;

    // ポップアップオブジェクト
    [SerializeField]
    private GameObject m_PopupObj = null;

    [SerializeField]
    private cPopupController m_PopupCtrl = null;
    /// <summary>
    /// Resolves the popup by scene path when the inspector slot is empty. It yields null if the
    /// object is not found, and every caller checks for that.
    /// </summary>
    private GameObject p_PopupObj { get { if (m_PopupObj == null) { m_PopupObj = GameObject.Find("SceneLobby/Constant/Other/KoukaSelectPopup"); } return m_PopupObj; } }
    /// <summary>
    /// Looks up the controller only when the popup object exists, so a missing popup leaves both
    /// properties null.
    /// </summary>
    private cPopupController p_PopupCtrl { get { if (m_PopupCtrl == null && p_PopupObj != null) { m_PopupCtrl = p_PopupObj.GetComponent<cPopupController>(); } return m_PopupCtrl; } }

    /// <summary>
    /// The three parallel arrays are indexed by song id minus one. OnInit and OnKoukaSelect keep
    /// the NoSelect and Select objects of an index in opposite states, and the lyric plate follows
    /// the Select one.
    /// </summary>
    [SerializeField]
    private GameObject[] NoSelectButtonObjList = null;

    [SerializeField]
    private GameObject[] SelectButtonObjList = null;

    [SerializeField]
    private GameObject[] KasiPlateList = null;

    /// <summary>
    /// The highlighted id, counted from 1. It can differ from cGlobalData.koukaId until
    /// ConnectSuccess stores it after the server accepts the change.
    /// </summary>
    private int nowSelectKoukaId;/// <summary>
                                 /// 参照
                                 /// </summary>
    private cMenuController m_MenuController;
    /// <summary>
    /// Resolved by path on first use. Only KoukaEnd uses it, to go back to the menu main screen.
    /// </summary>
    private cMenuController p_MenuController { get { if (m_MenuController == null) { GameObject obj = GameObject.Find("SceneLobby/Variable/Menu/MenuController"); if (obj != null) { m_MenuController = obj.GetComponent<cMenuController>(); } } return m_MenuController; } }

    // Use this for initialization
    public void OnInit()
    {
        cGoogleAnalytics.SetEvent("OptionMenu", "SchoolSong", string.Empty);

        mode = MODE_NOMAL;

        // Ids count from 1 and the arrays from 0. For example, koukaId 2 gives select_setumei 1,
        // so index 1 is shown selected and indexes 0 and 2 unselected. An id outside 1..3 leaves
        // all three unselected.
        nowSelectKoukaId = cGlobalData.koukaId;
        int select_setumei = nowSelectKoukaId - 1;

        for (int i = 0; i < 3; i++)
        {
            if (i == select_setumei)
            {
                // ボタンのアクティブ変更
                SetNoselectButtonActive(i, false);
                SetSelectButtonActive(i, true);
                // 歌詞表示装飾
                SetKasiPlateActive(i, true);
            }
            else
            {
                // ボタンのアクティブ変更
                SetNoselectButtonActive(i, true);
                SetSelectButtonActive(i, false);
                // 歌詞表示装飾
                SetKasiPlateActive(i, false);
            }
        }
    }

    // ボタンの表示、非表示を変える
    public void SetNoselectButtonActive(int index, bool set_active)
    {
        // Null arrays and out-of-range or negative indexes are ignored, so callers can pass id
        // minus one without checking it; an id of 0 gives -1 and changes nothing. The two setters
        // below follow the same rule.
        if (NoSelectButtonObjList != null && index >= 0 && NoSelectButtonObjList.Length > index)
        {
            NoSelectButtonObjList[index].SetActive(set_active);
        }
    }

    public void SetSelectButtonActive(int index, bool set_active)
    {
        if (SelectButtonObjList != null && index >= 0 && SelectButtonObjList.Length > index)
        {
            SelectButtonObjList[index].SetActive(set_active);
        }
    }

    public void SetKasiPlateActive(int index, bool set_active)
    {
        if (KasiPlateList != null && index >= 0 && KasiPlateList.Length > index)
        {
            KasiPlateList[index].SetActive(set_active);
        }
    }



    /// <summary>
    /// Played on each accepted selection in OnKoukaSelect.
    /// </summary>
    void PlaySelectSe()
    {
        // 決定音再生
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE, 0.0f, null);
    }

    /// <summary>
    /// Previews the highlighted song: ids 1, 2 and 3 play BGM_031, BGM_032 and BGM_033. Any other
    /// id does nothing and leaves the current music playing.
    /// </summary>
    public void OnSichou()
    {
        if (mode != MODE_NOMAL)
        {
            return;
        }

        if (nowSelectKoukaId == 1)
        {
            // StopBgm clears cSceneLobby.playBgmName first. Without that, PlayBgm's same-name
            // check would skip restarting a preview that is already recorded.
            this.StopBgm();
            PlayBgm("BGM_031");
        }
        else if (nowSelectKoukaId == 2)
        {
            this.StopBgm();
            PlayBgm("BGM_032");
        }
        else if (nowSelectKoukaId == 3)
        {
            this.StopBgm();
            PlayBgm("BGM_033");
        }
    }

    /// <summary>
    /// Moves the highlight from the old id to set_id. The old index is cleared before the new one
    /// is lit, so picking the same id again still ends selected. For example, going from 1 to 3
    /// clears index 0 and lights index 2.
    /// </summary>
    public void OnKoukaSelect(int set_id)
    {
        if (mode != MODE_NOMAL)
        {
            return;
        }

        PlaySelectSe();

        SetSelectButtonActive(nowSelectKoukaId - 1, false);
        SetNoselectButtonActive(nowSelectKoukaId - 1, true);
        SetKasiPlateActive(nowSelectKoukaId - 1, false);


        SetNoselectButtonActive(set_id - 1, false);
        SetSelectButtonActive(set_id - 1, true);
        SetKasiPlateActive(set_id - 1, true);


        // Only the local choice changes here; cGlobalData.koukaId is written after the server
        // accepts it.
        nowSelectKoukaId = set_id;
    }
    /// <summary>
    /// Starts a prefab under Sound/Prefab and records its id and name in the cSceneLobby statics,
    /// which StopBgm and OnBack also read and write. It does nothing when the audio manager is
    /// null.
    /// </summary>
    void PlayBgm(string bgmName)
    {
        if (cSystem.AudioMgr != null)
        {
            // すでに再生中・再生予定なら曲を変えない.
            if (cSceneLobby.playBgmName == bgmName)
            {
                return;
            }

            string prefabUrl = "Sound/Prefab/" + bgmName;

            cGlobalData.AddDebugStr("PlayEventBgm prefabUrl:" + prefabUrl);

            // Switches to the Main snapshot with a zero transition time before the track starts.
            cSystem.AudioMgr.ChangeSnapshot(
                cAudioManager.eSnapshot.Main,
                0.0f);

            // The callback stores the id and name once PlayBGM hands back the play id.
            cSystem.AudioMgr.PlayBGM(
                prefabUrl,
                (id) =>
                {
                    cSceneLobby.playBgmId = id;
                    cSceneLobby.playBgmName = bgmName;
                });

            // 再生できていなければエラー演出.
            if (cSceneLobby.playBgmId < 0)
            {
                cGlobalData.AddDebugStr("PlayEventBgm ERROR playBgmName:" + cSceneLobby.playBgmName);
                // Clearing the name means a later PlayBgm call with the same name is not skipped
                // by the check above.
                cSceneLobby.playBgmName = string.Empty;
            }
        }
    }
    /// <summary>
    /// Stops the track only when the id is above zero. Whenever the audio manager exists, it then
    /// resets the id to 0 and the name to empty.
    /// </summary>
    public void StopBgm()
    {
        if (cSystem.AudioMgr != null)
        {
            if (cSceneLobby.playBgmId > 0)
            {
                cSystem.AudioMgr.Stop(cSceneLobby.playBgmId);
            }
            cSceneLobby.playBgmId = 0;
            cSceneLobby.playBgmName = string.Empty;
        }
    }

    /// <summary>
    /// Opens an OK/Cancel popup naming the highlighted song in red. OK leads to KoukaOk and the
    /// server request. An id outside 1..3 leaves the name empty.
    /// </summary>
    public void OpenKakuninPopup()
    {
        if (mode != MODE_NOMAL)
        {
            return;
        }

        // ポップアップ表示
        if (p_PopupObj != null)
        {
            p_PopupObj.SetActive(true);
        }

        string text1 = string.Empty;
        if (nowSelectKoukaId == 1)
        {
            text1 = "飛翔";
        }
        else if (nowSelectKoukaId == 2)
        {
            text1 = "栄光への決意";
        }
        else if (nowSelectKoukaId == 3)
        {
            text1 = "青春 Victory Road";
        }

        if (p_PopupCtrl != null)
        {
            // Texts 2 to 4 are filled before OnPopupOpenOKCancel opens the popup.
            p_PopupCtrl.SetPopupText2("校歌を");
            p_PopupCtrl.SetPopupText3(
                "<color=#ff0000>" + text1 + "</color> に");
            p_PopupCtrl.SetPopupText4("設定します。");
            p_PopupCtrl.OnPopupOpenOKCancel("校歌設定", KoukaCancel, KoukaOk);
        }
    }

    /// <summary>
    /// Nothing is reset on cancel: the highlight and nowSelectKoukaId stay as chosen.
    /// </summary>
    public void KoukaCancel()
    {

    }

    public void KoukaOk()
    {
        ConnectStart();
    }

    /// <summary>
    /// Runs from the OK of the done popup. It sets MODE_END so the handlers stop acting, then
    /// returns to the menu main screen. If the menu controller cannot be found, nothing changes,
    /// not even mode.
    /// </summary>
    public void KoukaEnd()
    {
        if (p_MenuController != null)
        {
            if (mode == MODE_NOMAL)
            {
                mode = MODE_END;
            }


            p_MenuController.BackToMenuMain();
        }
    }


    /// <summary>
    /// Shows the connecting screen and sends a user edit request built from the stored user fields,
    /// with nowSelectKoukaId as the new value. Notify routes the UserEdit result to ConnectSuccess
    /// or ConnectError.
    /// </summary>
    public void ConnectStart()
    {
        // 接続中画面へ
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        cSystem.ServerMgr.Connect_UserEdit(this, cSystem.PrefMgr.UserData.Uname, 0, cGlobalData.playerteamname, cGlobalData.userComment, 0, cGlobalData.prefectures, cGlobalData.schoolnameReverseUseFlg, nowSelectKoukaId);

    }

    /// <summary>
    /// Hides the connecting screen and stores the accepted id in cGlobalData.koukaId, so later
    /// OnInit calls start from it. It then reopens the popup with a done message whose OK runs
    /// KoukaEnd.
    /// </summary>
    public void ConnectSuccess()
    {
        // 接続中画面非表示
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        cGlobalData.koukaId = nowSelectKoukaId;

        if (p_PopupObj != null)
        {
            p_PopupObj.SetActive(true);

            string text1 = string.Empty;
            if (cGlobalData.koukaId == 1)
            {
                text1 = "飛翔";
            }
            else if (cGlobalData.koukaId == 2)
            {
                text1 = "栄光への決意";
            }
            else if (cGlobalData.koukaId == 3)
            {
                text1 = "青春 Victory Road";
            }

            if (p_PopupCtrl != null)
            {
                p_PopupCtrl.SetPopupText2("校歌を");
                p_PopupCtrl.SetPopupText3(
                    "<color=#ff0000>" + text1 + "</color> に");
                p_PopupCtrl.SetPopupText4("設定しました。");
                p_PopupCtrl.OnPopupOpenOK("校歌設定", KoukaEnd);
            }
        }
    }

    /// <summary>
    /// Only hides the connecting screen. The stored id is left unchanged and mode stays normal, so
    /// the player can select and confirm again.
    /// </summary>
    public void ConnectError()
    {
        // 接続中画面非表示
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
    }

    /// <summary>
    /// Restores lobby music: BGM_005_loop3 when cSceneLobby.gameMode is 1, otherwise BGM_016_loop3.
    /// The call is skipped when that name is already recorded. Unlike PlayBgm, this path records
    /// only the name, not the id.
    /// </summary>
    public void OnBack()
    {
        if (cSceneLobby.gameMode == 1)
        {
            if (cSceneLobby.playBgmName != "BGM_005_loop3")
            {
                cSystem.AudioMgr.PlayBGM("Sound/Prefab/BGM_005_loop3", 0.0f, 0.0f, null);
                cSceneLobby.playBgmName = "BGM_005_loop3";
            }
        }
        else
        {
            if (cSceneLobby.playBgmName != "BGM_016_loop3")
            {
                cSystem.AudioMgr.PlayBGM("Sound/Prefab/BGM_016_loop3", 0.0f, 0.0f, null);
                cSceneLobby.playBgmName = "BGM_016_loop3";
            }
        }
    }


    // 通知処理.
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only replies from cServerConnectManager are handled, entry by entry. A ConnectFinished
        // entry of type UserEdit runs ConnectSuccess, and a ConnectError or ServerError entry of
        // type UserEdit runs ConnectError. Other types are ignored.
        if (subject && subject.SubjectData != null)
        {
            if (subject is cServerConnectManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); ++i)
                {
                    cServerConnectManager.eConnectType type;
                    bool isConnect;

                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            // Argument[0] carries the connection type for both reply kinds.
                            type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            isConnect = (bool)subject.SubjectData[i].Argument[2];

                            switch (type)
                            {
                                case cServerConnectManager.eConnectType.UserEdit:
                                    ConnectSuccess();
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case telvarenDefine.eSendType.ConnectError:
                        case telvarenDefine.eSendType.ServerError:
                            type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

                            switch (type)
                            {
                                case cServerConnectManager.eConnectType.UserEdit:
                                    ConnectError();
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        // The shared connection-error check runs after the handling above. When it returns false,
        // this method returns false without calling the base Notify.
        if (!telvarenUtility.CheckNotifyConnectError(subject))
        {
            // 通信エラー発生時は以下の処理を行わない.
            return false;
        }

        return base.Notify(subject);
    }
}
