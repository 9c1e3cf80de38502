/*
 * Runs one scripted scene in the club-room event player: OnScriptStart resets the player's view
 * and state, copies schedule, opponent, injury and manager data from cGlobalData, picks a seasonal
 * BGM and asks cObjectAutoBind to load the script text asset. When the asset arrives, LoadFinish
 * decodes it, resolves quoted background and standing-picture names, and runs the first scenario
 * step. Choice commands call SetSelect once per option. A click goes through OnTrainingSentakusi,
 * which starts a fade that SentakusiEffectUpdate advances until OnTrainingSentakusiEnd jumps, or
 * queues a practice-game entry, and logs the choice. OnScriptEnd hands off to the next event, and
 * IsScriptEnd reports completion only once flags, popups and queued server requests are all clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//---------------------------------------
// 		cAdvScriptPlayer.StartAndChoices.cs
//		楽屋スクリプト処理関係
//---------------------------------------
public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
    /// <summary>
    /// スクリプトスタート関連初期化
    /// </summary>
    public void OnScriptStart(bool shiaimae_flg = false, bool changeBGM = true, uint fillcolor = 255u, string bgName = "")
    {
        // The rank-up count compares the stored rank with the rank derived from rank points. At
        // rank 0 it is clamped to 0 or 1. Otherwise it is the plain difference, so rank 2 with a
        // derived rank of 3 gives 1.
        shiaimaeFlg = shiaimae_flg;
        int now_rank = cSystem.PrefMgr.UserData.Rank;
        int now_rank_point = cSystem.PrefMgr.UserData.GetRankPointToRank();

        if (now_rank == 0)
        {
            if (now_rank_point <= 1)
            {
                eventRankup = 0;
            }
            else
            {
                eventRankup = 1;
            }
        }
        else
        {
            eventRankup = now_rank_point - now_rank;
        }

        textLine = 0;

        // Only the first entry of the global event-name list is used as the script to load for
        // this run.
        eventFileName = cGlobalData.eventLoadName[0];

        lvupDataMax = 0;
        lvupFlg = (int)0;//強化LvUp
        if (pResultPopupObj != null)
        {
            pResultPopupObj.SetActive(false);
        }

        // Schedule and tournament values are copied into event fields so script commands read a
        // snapshot taken at start instead of the live globals.
        eventEnemyLevel = cGlobalData.opponentrank;
        eventMonth = cGlobalData.scheduleM;
        eventWeek = cGlobalData.scheduleW;
        eventTaikaiShutujo = cGlobalData.senbatuFlg;
        eventTaikaiResult = cGlobalData.taikaiResult;
        eventbgName = string.Empty;

        userNameTourokuFlg = false;

        // All four choice buttons, their rank labels and the dimming shadow are hidden so choices
        // from an earlier script cannot stay on screen.
        if (pSentakusiObj1 != null)
        {
            pSentakusiObj1.SetActive(false);
        }
        if (pSentakusiObj2 != null)
        {
            pSentakusiObj2.SetActive(false);
        }
        if (pSentakusiObj3 != null)
        {
            pSentakusiObj3.SetActive(false);
        }
        if (pSentakusiObj4 != null)
        {
            pSentakusiObj4.SetActive(false);
        }
        // The rank labels are cleared only when the table holds at least four entries, which
        // matches the four fixed choice slots.
        if (pSentakusiRankTextTbl != null && pSentakusiRankTextTbl.Length >= 4)
        {
            pSentakusiRankTextTbl[0].text = string.Empty;
            pSentakusiRankTextTbl[1].text = string.Empty;
            pSentakusiRankTextTbl[2].text = string.Empty;
            pSentakusiRankTextTbl[3].text = string.Empty;
        }
        if (pSentakusiShadowObj != null)
        {
            pSentakusiShadowObj.SetActive(false);
        }

        if (tatieObjL != null)
        {
            tatieObjL.SetActive(false);
        }
        if (tatieObjC != null)
        {
            tatieObjC.SetActive(false);
        }
        if (tatieObjR != null)
        {
            tatieObjR.SetActive(false);
        }

        tatieCharNameL = string.Empty;
        tatieCharNameC = string.Empty;
        tatieCharNameR = string.Empty;

        if (emotionDaizaObjL != null)
        {
            emotionDaizaObjL.SetActive(false);
        }
        if (emotionDaizaObjC != null)
        {
            emotionDaizaObjC.SetActive(false);
        }
        if (emotionDaizaObjR != null)
        {
            emotionDaizaObjR.SetActive(false);
        }


        // 表示する名札を初期化
        if (nafudaText != null)
        {
            nafudaText.text = string.Empty;
        }

        // スキップボタンを使える状態にして表示する
        if (skipButtonObj != null)
        {
            skipButtonObj.OnSetUseFlg(true);
        }

        // InitEvent runs after the view reset and before the optional background, so a background
        // passed in as bgName is shown on top of the initialised state.
        InitEvent();

        if (!string.IsNullOrEmpty(bgName))
        {
            ShowBg(bgName);
        }

        if (fadeImg != null)
        {
            // fillcolor is packed as 0xRRGGBBAA and split into four bytes, highest byte first. The
            // default 255u gives R=0, G=0, B=0, A=255, an opaque black, and fillAmount 1 covers
            // the whole screen.
            fadeImg.color = new Color32((byte)((fillcolor >> 24) & (uint)0xff), (byte)((fillcolor >> 16) & (uint)0xff), (byte)((fillcolor >> 8) & (uint)0xff), (byte)(fillcolor & (uint)0xff));
            fadeImg.fillAmount = 1.0f;
        }

        // The stored BGM id is reset even when no track is started below.
        eventBgmId = -1;

        // BGM
        if (eventBgmFlg)
        {
            // The season is taken from the schedule month: 4–8, 9–12 and 1–3 each pick a track.
            // Any other month value starts nothing, so the current music keeps playing.
            if (changeBGM)
            {
                if (cGlobalData.scheduleM >= 4 && cGlobalData.scheduleM <= 8)
                {
                    PlayBgm("BGM_005_loop3");//di_natsu
                }
                else if (cGlobalData.scheduleM >= 9 && cGlobalData.scheduleM <= 12)
                {
                    PlayBgm("BGM_006");//di_aki
                }
                else if (cGlobalData.scheduleM >= 1 && cGlobalData.scheduleM <= 3)
                {
                    PlayBgm("BGM_007");//di_fuyu
                }
            }
        }

        // ウインドウマスク部分のテキストを初期化
        OnWindowTextInit();
        // Script data and the previous text asset are cleared before the load request, so
        // LoadFinish never sees data from the last script.
        scriptData.InitData();
        eventTextData = null;

        cGlobalData.AddDebugStr("**** cAdvScriptPlayer eventFileName:" + eventFileName);
        Debug.Log("OnScriptStart eventFileName:" + eventFileName);

        cObjectAutoBind objBind;
        // With no event name there is nothing to load. The script is marked ended at once, so
        // IsScriptEnd can report true without any text being shown.
        if (string.IsNullOrEmpty(eventFileName))
        {
            endFlg = 1;
            loadingFlag = false;
        }
        else
        {
            // The asset path is the event name in lower case under advdata, while the unchanged
            // name is passed as the second argument.
            objBind = cObjectAutoBind.Create(this, "advdata/" + eventFileName.ToLower(), eventFileName, typeof(TextAsset));
            // The callback may run after OnScriptStart returns. Only a TextAsset result calls
            // LoadFinish and destroys the binder. A null result ends the script.
            objBind.OnLoadFinishedObject = (cObjectAutoBind _objBind) =>
            {
                if (_objBind.LoadData != null)
                {
                    eventTextData = _objBind.LoadData as TextAsset;
                    if(eventTextData!= null)
                    {
                        LoadFinish();
                        UnityEngine.Object.Destroy(_objBind);
                    }
                }
                else
                {
                    loadingFlag = false;
                    endFlg = 1;
                }
            };
            // loadingFlag stays true until LoadFinish or the failure branch clears it.
            loadingFlag = true;
        }


        // 次へマークを非表示にする
        SetNextPushIconFlg(false);



        Debug.Log("cGlobalData.kegaHoukokuFlg:" + cGlobalData.kegaHoukokuFlg);
        Debug.Log("cGlobalData.keganinstr:" + cGlobalData.keganinstr);
        if (kegaCharactorDataList == null)
        {
            // The injured-character list is created once and reused across scripts. It is cleared
            // here so entries from an earlier scene never carry over.
            kegaCharactorDataList = new List<cCharactorData.Parameta>();
        }
        kegaCharactorDataList.Clear();

        kegaNum = 0;
        kegaItiranCnt = 0;

        // The injury reset check runs before the injury strings are read, so the strings parsed
        // below are the ones left after that check.
        cGlobalData.OnKegaResetCheck();

        string[] delimiterChars = {","};
        // The primary injury string wins, and the second one is used only when the first is empty.
        // If both are empty the split yields no entries.
        string _keganinstr = string.Empty;
        if(!string.IsNullOrEmpty(cGlobalData.keganinstr))
        {
            _keganinstr = cGlobalData.keganinstr;
        }
        else if (!string.IsNullOrEmpty(cGlobalData.keganinstr_tiyu))
        {
            _keganinstr = cGlobalData.keganinstr_tiyu;
        }

        // Empty entries are dropped, so "3,,7" gives two ids, 3 and 7. A non-numeric entry parses
        // as -1 and is logged as an error without being added.
        string[] kegatbl = _keganinstr.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
        if(kegatbl != null)
        {
            if(kegatbl.Length > 0)
            {
                Debug.Log("kegatbl.Length:" + kegatbl.Length);
                for (int i = 0; i < kegatbl.Length; i++)
                {
                    Debug.Log("kegatbl["+i+"]:" + kegatbl[i]);
                    int kegaCharId = 0;
                    if (int.TryParse(kegatbl[i], out kegaCharId))
                    {
                    }
                    else
                    {
                        kegaCharId = -1;
                    }
                    Debug.Log("kegaCharId:" + kegaCharId);
                    if (kegaCharId >= 0)
                    {
                        // Ids are looked up only in the first team. An id that is not found there
                        // is logged and skipped.
                        cCharactorData.Parameta _parameta = cGlobalData.teamdata[0].GetCheckID(kegaCharId);
                        if (_parameta != null)
                        {
                            kegaCharactorDataList.Add(_parameta);
                        }
                        else
                        {
                            Debug.LogError("kegaCharId:" + kegaCharId);
                        }
                    }
                    else
                    {
                        Debug.LogError("kegaCharId:" + kegaCharId);
                    }
                }
            }
            else
            {
                // When the string holds no ids, the first member of the first team is used as the
                // injured character, if that team and its member list exist.
                if (cGlobalData.teamdata[0] != null && cGlobalData.teamdata[0].teammember != null && cGlobalData.teamdata[0].teammember.Count > 0)
                {
                    kegaCharactorDataList.Add(cGlobalData.teamdata[0].teammember[0]);
                }
            }
        }
        else
        {
            kegaCharactorDataList.Add(cGlobalData.teamdata[0].teammember[0]);
        }
        // Only the first list entry feeds the name and week fields. kegaWeek is one less than that
        // character's injury weeks, so 3 weeks gives 2.
        kegaNum = kegaCharactorDataList.Count;
        if (kegaNum > 0)
        {
            kegaName = kegaCharactorDataList[0].familyname;
            kegaWeek = kegaCharactorDataList[0].injuryweek-1;
            kegaKantiName = kegaCharactorDataList[0].familyname;
        }

        eventkizaiType = cGlobalData.getKizaiType;
        eventkizaiNewLevel = cGlobalData.getKizaiLevel;



        // The manager is chosen by event id. Ids 6 and above take the retired manager data. Ids 0
        // to 2 index the list and fall back to entry 0 if the list is shorter. Any other id takes
        // entry 0. If the list is null, managerData keeps its previous value.
        if (cGlobalData.manager_data != null)
        {
            if (cGlobalData.managerEventId >= 6)
            {
                managerData = cGlobalData.intaiManagerData;
            }
            else if (cGlobalData.managerEventId >= 0 && cGlobalData.managerEventId <= 2)
            {
                if (cGlobalData.manager_data.Count > cGlobalData.managerEventId)
                {
                    managerData = cGlobalData.manager_data[cGlobalData.managerEventId];
                }
                else if (cGlobalData.manager_data.Count > 0)
                {
                    managerData = cGlobalData.manager_data[0];
                }
            }
            else if (cGlobalData.manager_data.Count > 0)
            {
                managerData = cGlobalData.manager_data[0];
            }
        }


        SetEventNyubu();


        // The analytics event is sent even when the event name is empty and no script was loaded.
        cGoogleAnalytics.SetEvent("KoushienPart", "Script", eventFileName, 0);

    }

    /// <summary>
    /// LoadFinish
    /// </summary>
    private void LoadFinish()
    {
        // strScript stays empty when the asset is missing or holds three bytes or fewer, and that
        // empty string is still passed to SetScriptData.
        string strScript = string.Empty;
        if (eventTextData != null)
        {
            if (eventTextData.bytes.Length > 3)
            {
                // The UTF-8 byte order mark EF BB BF is skipped by decoding from offset 3, so it
                // never becomes the first character of the script.
                if (eventTextData.bytes[0] == 0xEF && eventTextData.bytes[1] == 0xBB && eventTextData.bytes[2] == 0xBF)
                {
                    // BOMがUTF-8
                    strScript = System.Text.Encoding.UTF8.GetString(eventTextData.bytes, 3, eventTextData.bytes.Length - 3);
                }
                else
                {
                    strScript = System.Text.Encoding.UTF8.GetString(eventTextData.bytes);
                }
            }
        }
        else
        {
            Debug.LogError("LoadError eventFileName:" + eventFileName);
        }

        scriptData.SetScriptData(strScript);
        // Text colour starts as white for every script, whatever colour the previous script left
        // set.
        SetFontColor("w");

        string _eveventTitle = scriptData.GetTitle();
        // A missing title or the literal "no" hides the header's event name. Any other value is
        // shown.
        if (string.IsNullOrEmpty(_eveventTitle) || _eveventTitle == "no")
        {
            OnEventTitleUnDisp();
        }
        else
        {
            SetEventTitle(_eveventTitle);
            OnEventTitleDisp();
        }

        for (int i = 0; i < scriptData.bgNameList.Count; i++)
        {
            // A background name wrapped in double quotes is a key, not a file name. For "\"abc\""
            // the quotes are stripped to abc, and the result of GetSpecialName replaces the list
            // entry in place.
            if (scriptData.bgNameList[i].Length >= 2)
            {
                string firstChar = scriptData.bgNameList[i].Substring(0, 1);
                if (firstChar == "\"")
                {
                    string initKey = scriptData.bgNameList[i].Substring(1, scriptData.bgNameList[i].Length - 2);
                    string sName = GetSpecialName(initKey);
                    scriptData.bgNameList[i] = sName;
                }
            }
        }

        for (int i = 0; i < scriptData.tatieDataList.Count; i++)
        {
            // Standing-picture kinds use the same quoted-key rule. The resolved name is then
            // checked for the two replaced kinds before being written back.
            string tatieKindName = scriptData.tatieDataList[i].GetKind();
            if (tatieKindName.Length >= 2)
            {
                string firstChar = tatieKindName.Substring(0, 1);
                if (firstChar == "\"")
                {
                    string initKey = tatieKindName.Substring(1, tatieKindName.Length - 2);
                    string sName = GetSpecialName(initKey);
                    tatieKindName = sName;

                    // "kotyou"・"ryoko" は存在してないので、代替措置
                    if (tatieKindName == "kotyou")
                    {
                        tatieKindName = "koutyou";
                        scriptData.tatieDataList[i].SetFuku(0);
                    }
                    else if (tatieKindName == "ryoko")
                    {
                        scriptData.tatieDataList[i].SetFuku(0);
                    }
                    scriptData.tatieDataList[i].SetKind(tatieKindName);
                }
            }

        }

        // 最初のイベント処理を行う
        nextScenario();


        loadingFlag = false;
    }


    public void OnEventTitleDisp()
    {
        if (pHeaderUi != null)
        {
            // Both title helpers do nothing when no header UI is bound.
            pHeaderUi.PlayEventName();
        }
    }


    public void OnEventTitleUnDisp()
    {
        if (pHeaderUi != null)
        {
            pHeaderUi.InitEventName();
        }
    }


    /// <summary>
    /// シナリオスクリプトが終了してから、P4シナリオ側へ移行
    /// </summary>
    public void OnScriptEnd()
    {
        // endFlg guards the body so the end handling runs once. OnScriptEndPopupType clears the
        // flag again to re-enter after a popup.
        if (endFlg == 0)
        {
            endFlg = 1;

            // A pending icon popup delays the hand-off: state 3 marks the popup as open, and its
            // close callback calls this method again. Without a popup controller the flag is just
            // cleared and ending goes on.
            if (iconPopupOpenFlg != 0)
            {
                if (pPopupCtr != null)
                {
                    iconPopupOpenFlg = 3;
                    pPopupCtr.OnPopupOpenOKAndIcon(string.Empty, OnScriptEndPopupType);
                    return;
                }
                else
                {
                    iconPopupOpenFlg = 0;
                }
            }

            OnNextEvent();

            // Queued player status changes become one EventPlayerStatusUpdate connect request. It is added
            // after OnNextEvent has run.
            if (playerStatusUpdateList.Count > 0)
            {
                cAdvScriptPlayer.cEventConnectData _data = new cAdvScriptPlayer.cEventConnectData();
                _data.SetConnectType((int)cServerConnectManager.eConnectType.EventPlayerStatusUpdate);
                connectData.AddData(_data);
            }


            eventSiaiResult = 0;
            Debug.Log("<color=#00ffff>OnScriptEnd cGlobalData.eventName:" + cGlobalData.eventName + "</color>");
            // The global event name is cleared only when isEventNameClear asks for it, and that
            // flag is then reset so the clear happens once.
            if (cGlobalData.isEventNameClear)
            {
                cGlobalData.eventName = string.Empty;
                cGlobalData.isEventNameClear = false;
            }
            if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_FINISH)
            {
                cGlobalData.ClubSaveFlg = 1;
            }
            senshuData = null;
            cGlobalData.AddDebugStr("cAdvScriptPlayer cGlobalData.eventName:" + cGlobalData.eventName);

            //詰まり対策
	        for (int i = 0; i < ADV_SCRIPT_BG_NUM; i++)
            {
                if (backgroundImgList[i])
                {
                    Resources.UnloadAsset(backgroundImgList[i]);
                    backgroundImgList[i] = null;
                }
            }

            for (int i = 0; i < ADV_SCRIPT_BG_NUM; i++)
            {
                if (backgroundMoveImgList[i])
                {
                    Resources.UnloadAsset(backgroundMoveImgList[i]);
                    backgroundMoveImgList[i] = null;
                }
            }
        }
    }


    public void OnScriptEndPopupType()
    {
        // Resetting both flags lets the re-entered OnScriptEnd pass its once-only guard and skip
        // the popup branch.
        endFlg = 0;
        iconPopupOpenFlg = 0;
        OnScriptEnd();
    }


    /// <summary>
    /// シナリオスクリプトが終了したかどうか
    /// </summary>
    public bool IsScriptEnd()
    {
        // Ending needs three things at once: the script has ended, no level-up is in progress, and
        // no icon popup is open. Queued connect data overrides all three and keeps the result
        // false.
        bool ans = false;
        if ((endFlg == 1) && (lvupFlg == 0) && (iconPopupOpenFlg == 0))
        {
            ans = true;
        }

        if (connectData != null && connectData.GetMax() > 0)
        {
            ans = false;
        }

        return ans;
    }


    /// <summary>
    /// 選択ボタンを選んだかどうか返す
    /// </summary>
    public int IsSelectButton()
    {
        // This returns the last chosen number (1–4). The buffer is not cleared by
        // OnTrainingSentakusiEnd, so it keeps that number after the choice finishes.
        return sentakusiTargetBuff;
    }


    /// <summary>
    /// Each call adds one option, up to four. The count grows by one, and every button already
    /// shown is moved to the layout for the new count. A call made when four are already shown adds
    /// nothing but still turns skipping off.
    /// </summary>
    public void SetSelect(cCommandData command_data)
    {
        pSentakusiShadowObj.SetActive(true);
        // sentakusiFlg stays set until OnTrainingSentakusiEnd clears it together with the count.
        sentakusiFlg = true;
        if (sentakusiMax <= 3)
        {
            sentakusiMax++;
            Vector3 pos = Vector3.zero;
            if (sentakusiMax == (int)1)
            {
                pSentakusiObj1.SetActive(true);
                pSentakusiText1.color = Color.white;
                pSentakusiText1.text = string.Empty + command_data.GetValue();
                // The command's jump value is kept as the target for this slot. In
                // opponent-selection mode it is used as the opponent name instead.
                sentakusiTargetJump1 = string.Empty + command_data.GetJump();
                pos.y = SENTAKUSI_1_POSY1;
                pSentakusiObj1.transform.localPosition = pos;
                UnityEngine.UI.Button button = pSentakusiObj1.GetComponent<UnityEngine.UI.Button>();
                button.interactable = true;
                // Old listeners are removed before adding a new one, so a reused button calls
                // OnTrainingSentakusi only once, with its own slot number.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    OnTrainingSentakusi(1);
                });
            }
            if (sentakusiMax == (int)2)
            {
                pSentakusiObj2.SetActive(true);
                pSentakusiText2.color = Color.white;
                pSentakusiText2.text = string.Empty + command_data.GetValue();
                sentakusiTargetJump2 = string.Empty + command_data.GetJump();
                pos.y = SENTAKUSI_2_POSY1;
                // With two options, slot 1 is moved from its one-option spot to the two-option
                // layout.
                pSentakusiObj1.transform.localPosition = pos;
                pos.y = SENTAKUSI_2_POSY2;
                pSentakusiObj2.transform.localPosition = pos;
                UnityEngine.UI.Button button = pSentakusiObj2.GetComponent<UnityEngine.UI.Button>();
                button.interactable = true;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    OnTrainingSentakusi(2);
                });
            }
            if (sentakusiMax == (int)3)
            {
                pSentakusiObj3.SetActive(true);
                pSentakusiText3.color = Color.white;
                pSentakusiText3.text = string.Empty + command_data.GetValue();
                sentakusiTargetJump3 = string.Empty + command_data.GetJump();
                pos.y = SENTAKUSI_3_POSY1;
                pSentakusiObj1.transform.localPosition = pos;
                pos.y = SENTAKUSI_3_POSY2;
                pSentakusiObj2.transform.localPosition = pos;
                pos.y = SENTAKUSI_3_POSY3;
                pSentakusiObj3.transform.localPosition = pos;
                UnityEngine.UI.Button button = pSentakusiObj3.GetComponent<UnityEngine.UI.Button>();
                button.interactable = true;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    OnTrainingSentakusi(3);
                });
            }
            if (sentakusiMax == (int)4)
            {
                pSentakusiObj4.SetActive(true);
                pSentakusiText4.color = Color.white;
                pSentakusiText4.text = string.Empty + command_data.GetValue();
                sentakusiTargetJump4 = string.Empty + command_data.GetJump();
                pos.y = SENTAKUSI_4_POSY1;
                pSentakusiObj1.transform.localPosition = pos;
                pos.y = SENTAKUSI_4_POSY2;
                pSentakusiObj2.transform.localPosition = pos;
                pos.y = SENTAKUSI_4_POSY3;
                pSentakusiObj3.transform.localPosition = pos;
                pos.y = SENTAKUSI_4_POSY4;
                pSentakusiObj4.transform.localPosition = pos;
                UnityEngine.UI.Button button = pSentakusiObj4.GetComponent<UnityEngine.UI.Button>();
                button.interactable = true;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    OnTrainingSentakusi(4);
                });
            }
        }

        // Skip is turned off while a choice is shown so fast-forwarding cannot pass it.
        // OnTrainingSentakusiEnd turns it back on.
        if (skipButtonObj != null)
        {
            skipButtonObj.OnSetUseFlg(false);
        }

        // スキップ無効処理を入れて抜ける
        skipFlg = false;
        skipWait = 0;

        SetNextPushIconFlg(false);
    }


    public void OnTrainingSentakusi(int sentaku_number)
    {
        // The choice is stored twice: sentakusiTarget drives the effect and end handling and is
        // cleared afterwards, while sentakusiTargetBuff keeps the value for IsSelectButton.
        sentakusiTarget = sentaku_number;
        sentakusiTargetBuff = sentakusiTarget;

        sentakusiEffectType = 2;
        sentakusiEffectCnt = 0;

        Vector3 pos = Vector3.zero;
        // The picked button moves to the centre position while the others stay where they were.
        pos.y = SENTAKUSI_CHUOU;
        if (sentakusiTarget == (int)1)
        {
            pSentakusiObj1.transform.localPosition = pos;
        }
        if (sentakusiTarget == (int)2)
        {
            pSentakusiObj2.transform.localPosition = pos;
        }
        if (sentakusiTarget == (int)3)
        {
            pSentakusiObj3.transform.localPosition = pos;
        }
        if (sentakusiTarget == (int)4)
        {
            pSentakusiObj4.transform.localPosition = pos;
        }

        // All four buttons are made non-interactive so no second choice can be picked during the
        // fade.
        UnityEngine.UI.Button button = pSentakusiObj1.GetComponent<UnityEngine.UI.Button>();
        button.interactable = false;
        UnityEngine.UI.Button button2 = pSentakusiObj2.GetComponent<UnityEngine.UI.Button>();
        button2.interactable = false;
        UnityEngine.UI.Button button3 = pSentakusiObj3.GetComponent<UnityEngine.UI.Button>();
        button3.interactable = false;
        UnityEngine.UI.Button button4 = pSentakusiObj4.GetComponent<UnityEngine.UI.Button>();
        button4.interactable = false;

        // ポコ

        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);

        // The first step of the effect runs here, and each later call to SentakusiEffectUpdate
        // advances it by one.
        SentakusiEffectUpdate();
    }


    public void SentakusiEffectUpdate()
    {
        // Effect type 2 is the choice fade. Each call raises the counter by one, and after 20
        // calls OnTrainingSentakusiEnd runs.
        if (sentakusiEffectType == 2)
        {
            sentakusiEffectCnt++;

            float alpha1 = 1.0f;
            int frame1 = 20;

            alpha1 = 0.0f;
            if (alpha1 <= 0.0f) alpha1 = 0.0f;

            // alpha2 is 2.0 − 0.1 × count, clamped to 0–1. It stays fully opaque up to count 10,
            // then fades to 0 at count 20. Count 15 gives 0.5.
            float alpha2 = (0.1f*frame1)-(0.1f*sentakusiEffectCnt);
            if (alpha2 <= 0.0f)
            {
                alpha2 = 0.0f;
            }
            else if (alpha2 >= 1.0f)
            {
                alpha2 = 1.0f;
            }
            // The same colour variables are reused for each button. Each block sets alpha first,
            // so a value from the previous button never leaks into the next.
            Color _col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            _col.a = alpha1;
            Color _textCol = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Color _textmaskCol = new Color(0.0f, 0.0f, 0.0f, 1.0f);


            UnityEngine.UI.Image tmpImage = null;
            tmpImage = pSentakusiObj1.GetComponent<UnityEngine.UI.Image>();
            if (tmpImage != null)
            {
                // The chosen button and its text follow the alpha2 fade. The other buttons use
                // alpha1, which is 0 here, so they vanish at the first step.
                if (sentakusiTarget == 1)
                {
                    _col.a = alpha2;
                    _textCol.a = alpha2;
                }
                else
                {
                    _col.a = alpha1;
                    _textCol.a = alpha1;
                }

                tmpImage.color = _col;
                pSentakusiText1.color = _textCol;

                if (pSentakusiRankTextTbl != null)
                {
                    pSentakusiRankTextTbl[0].color = _textCol;
                }
            }
            tmpImage = pSentakusiObj2.GetComponent<UnityEngine.UI.Image>();
            if (tmpImage != null)
            {
                if (sentakusiTarget == 2)
                {
                    _col.a = alpha2;
                    _textCol.a = alpha2;
                }
                else
                {
                    _col.a = alpha1;
                    _textCol.a = alpha1;
                }
                tmpImage.color = _col;
                pSentakusiText2.color = _textCol;

                if (pSentakusiRankTextTbl != null)
                {
                    pSentakusiRankTextTbl[1].color = _textCol;
                }
            }
            tmpImage = pSentakusiObj3.GetComponent<UnityEngine.UI.Image>();
            if (tmpImage != null)
            {
                if (sentakusiTarget == 3)
                {
                    _col.a = alpha2;
                    _textCol.a = alpha2;
                }
                else
                {
                    _col.a = alpha1;
                    _textCol.a = alpha1;
                }
                tmpImage.color = _col;
                pSentakusiText3.color = _textCol;

                if (pSentakusiRankTextTbl != null)
                {
                    pSentakusiRankTextTbl[2].color = _textCol;
                }
            }
            tmpImage = pSentakusiObj4.GetComponent<UnityEngine.UI.Image>();
            if (tmpImage != null)
            {
                if (sentakusiTarget == 4)
                {
                    _col.a = alpha2;
                    _textCol.a = alpha2;
                }
                else
                {
                    _col.a = alpha1;
                    _textCol.a = alpha1;
                }
                tmpImage.color = _col;
                pSentakusiText4.color = _textCol;

                if (pSentakusiRankTextTbl != null)
                {
                    pSentakusiRankTextTbl[3].color = _textCol;
                }
            }

            tmpImage = pSentakusiShadowObj.GetComponent<UnityEngine.UI.Image>();
            if (tmpImage != null)
            {
                // The shadow is black at half the chosen button's alpha. It starts at 0.5 and
                // fades to 0 with that button.
                _textmaskCol.a = alpha2 * 0.5f;
                tmpImage.color = _textmaskCol;
            }

            if (sentakusiEffectCnt >= frame1)
            {
                OnTrainingSentakusiEnd();
            }
        }
    }


    public void OnTrainingSentakusiEnd()
    {
        sentakusiFlg = false;
        // Resetting the count to 0 lets the next choice command start again from slot 1.
        sentakusiMax = 0;
        sentakusiEffectType = 0;
        sentakusiEffectCnt = 0;

        if (pSentakusiObj1 != null)
        {
            pSentakusiObj1.SetActive(false);
        }
        if (pSentakusiObj2 != null)
        {
            pSentakusiObj2.SetActive(false);
        }
        if (pSentakusiObj3 != null)
        {
            pSentakusiObj3.SetActive(false);
        }
        if (pSentakusiObj4 != null)
        {
            pSentakusiObj4.SetActive(false);
        }
        if (pSentakusiShadowObj != null)
        {
            pSentakusiShadowObj.SetActive(false);
        }

        // Images and texts are set back to full white, and the shadow back to half-transparent
        // black, so the next SetSelect starts from full visibility after the fade left them
        // transparent.
        UnityEngine.UI.Image tmpImage = null;
        tmpImage = pSentakusiObj1.GetComponent<UnityEngine.UI.Image>();
        if (tmpImage != null)
        {
            tmpImage.color = Color.white;
        }
        pSentakusiText1.color = Color.white;
        tmpImage = pSentakusiObj2.GetComponent<UnityEngine.UI.Image>();
        if (tmpImage != null)
        {
            tmpImage.color = Color.white;
        }
        pSentakusiText2.color = Color.white;
        tmpImage = pSentakusiObj3.GetComponent<UnityEngine.UI.Image>();
        if (tmpImage != null)
        {
            tmpImage.color = Color.white;
        }
        pSentakusiText3.color = Color.white;
        tmpImage = pSentakusiObj4.GetComponent<UnityEngine.UI.Image>();
        if (tmpImage != null)
        {
            tmpImage.color = Color.white;
        }
        pSentakusiText4.color = Color.white;
        tmpImage = pSentakusiShadowObj.GetComponent<UnityEngine.UI.Image>();
        if (tmpImage != null)
        {
            tmpImage.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        }

        // --色を変える

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("<color=#ffff00>");
        string ww = string.Empty;

        // Player-selection mode takes no action here, and only the backlog entry is written.
        if (senshuSelectFlg)
        {
            // 今は特に処理を分けていない
        }
        else if (aitekouSelectFlg)
        {
            // In opponent-selection mode the slot's jump string becomes the global opponent name,
            // and the slot's opponent id, from the same 0-based index, is sent with a
            // practice-game entry request.
            int aitekouId = 0;

            if (sentakusiTarget == 1)
            {
                cGlobalData.opponentname = sentakusiTargetJump1;
                ww = pSentakusiText1.text;
                aitekouId = aitekouTargetId[0];
            }
            if (sentakusiTarget == 2)
            {
                cGlobalData.opponentname = sentakusiTargetJump2;
                ww = pSentakusiText2.text;
                aitekouId = aitekouTargetId[1];
            }
            if (sentakusiTarget == 3)
            {
                cGlobalData.opponentname = sentakusiTargetJump3;
                ww = pSentakusiText3.text;
                aitekouId = aitekouTargetId[2];
            }
            if (sentakusiTarget == 4)
            {
                cGlobalData.opponentname = sentakusiTargetJump4;
                ww = pSentakusiText4.text;
                aitekouId = aitekouTargetId[3];
            }
            // The mode flag is cleared and the practice-game flag is set before the request is
            // queued, so the next choice goes back to normal jumps.
            aitekouSelectFlg = false;
            cGlobalData.renshusiaiFlg = 1;
            if (pSentakusiRankTextTbl != null && pSentakusiRankTextTbl.Length >= 4)
            {
                pSentakusiRankTextTbl[0].text = string.Empty;
                pSentakusiRankTextTbl[1].text = string.Empty;
                pSentakusiRankTextTbl[2].text = string.Empty;
                pSentakusiRankTextTbl[3].text = string.Empty;
            }

            cAdvScriptPlayer.cEventConnectData _data = new cAdvScriptPlayer.cEventConnectData();
            _data.SetConnectType((int)cServerConnectManager.eConnectType.ClubPracticegameEntry);

            _data.SetData(0,aitekouId);

            connectData.AddData(_data);

            // connectPlayNow marks a queued request as ready to run, and the false wait flag means
            // no wait is in progress yet.
            connectPlayNow = true;
            connectWait = false;
        }
        else
        {
            // In normal mode the script jumps to the label stored for the chosen slot.
            if (sentakusiTarget == 1)
            {
                JumpToStep(sentakusiTargetJump1);
                ww = pSentakusiText1.text;
            }
            if (sentakusiTarget == 2)
            {
                JumpToStep(sentakusiTargetJump2);
                ww = pSentakusiText2.text;
            }
            if (sentakusiTarget == 3)
            {
                JumpToStep(sentakusiTargetJump3);
                ww = pSentakusiText3.text;
            }
            if (sentakusiTarget == 4)
            {
                JumpToStep(sentakusiTargetJump4);
                ww = pSentakusiText4.text;
            }
        }

        sb.Append("[" + ww + "]");
        sb.Append("</color>");
        OnAddBackLogElement(sb.ToString());

        // Skipping, which SetSelect turned off, is allowed again, but skip mode itself is reset so
        // play does not resume fast-forwarding.
        if (skipButtonObj != null)
        {
            skipButtonObj.OnSetUseFlg(true);
        }

        skipFlg = false;
        skipWait = 0;

        // Clearing the target stops later effect calls from treating any button as chosen.
        // sentakusiTargetBuff keeps the choice.
        sentakusiTarget = 0;
    }


    public void SetWait(cCommandData command_data)
    {
        // The wait is only stored here. Counting it down is left to the code that reads waitTime.
        waitTime = command_data.GetTime();
        Debug.Log("<color=#00FF00>SetWait:" + waitTime + "</color>");
    }


    public void SetFontColor(cCommandData command_data)
    {
        string fcolor = command_data.GetValue();
        SetFontColor(fcolor);
    }


    public void SetFontColor(string set_value)
    {
        // Every colour change restores the closing tag and records the raw name, even when the
        // name is unknown.
        fontColorEnd = FONT_COLOR_END;

        fontColorName = set_value;
        string _value = set_value;

        if (_value != null)
        {
            // The name-to-index table is built on first use and kept afterwards. Each colour has a
            // full name and a one-letter name that map to the same index.
            if (adr == null)
            {
                adr = new Dictionary<string, int>(20);
                adr.Add("black", (int)0);
                adr.Add("k", (int)0);
                adr.Add("red", (int)1);
                adr.Add("r", (int)1);
                adr.Add("green", (int)2);
                adr.Add("g", (int)2);
                adr.Add("blue", (int)3);
                adr.Add("b", (int)3);
                adr.Add("yellow", (int)4);
                adr.Add("y", (int)4);
                adr.Add("cyan", (int)5);
                adr.Add("c", (int)5);
                adr.Add("pink", (int)6);
                adr.Add("p", (int)6);
                adr.Add("orange", (int)7);
                adr.Add("o", (int)7);
                adr.Add("magenta", (int)8);
                adr.Add("m", (int)8);
                adr.Add("white", (int)9);
                adr.Add("w", (int)9);
            }

            int point;
            // Lookup uses the dictionary's default comparer, so the names are case-sensitive:
            // "Red" is not found and gives white. Indexes 3 and 5 produce the same tag.
            if (adr.TryGetValue(_value, out point))
            {
                switch (point)
                {
                    case 0: fontColorStart = "<color=#000000>"; return;
                    case 1: fontColorStart = "<color=#ff4080>"; return;
                    case 2: fontColorStart = "<color=#00ff00>"; return;
                    case 3: fontColorStart = "<color=#00ffff>"; return;
                    case 4: fontColorStart = "<color=#ffff00>"; return;
                    case 5: fontColorStart = "<color=#00ffff>"; return;// シアン（水色）
                    case 6: fontColorStart = "<color=#ff93b2>"; return;
                    case 7: fontColorStart = "<color=#ff9900>"; return;// オレンジ
                    case 8: fontColorStart = "<color=#ff00ff>"; return;// マジェンダ
                }
            }
        }

        // White is the fallback for null, unknown names and index 9, which has no case of its own.
        fontColorStart = "<color=#ffffff>";
    }


    /// <summary>
    /// SEを鳴らす
    /// </summary>
    /// <param name="command_data"></param>
    public void PlayEventSe(cCommandData command_data)
    {
        // The command value is taken as a prefab name under Sound/Prefab. For example, "SE_001"
        // plays the same path the choice click uses.
        string _str = command_data.GetValue();
        PlaySe("Sound/Prefab/"+_str);
    }
}
