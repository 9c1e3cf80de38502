/*
 * Runs a queue of server requests on behalf of an event script and animates two next-page prompt
 * icons. Requests wait as cEventConnectData entries in connectData. ConnectStart sends the head
 * entry through cSystem.ServerMgr with this object as listener, and the reply arrives in Notify,
 * which routes it by connect type to a success handler. Most handlers store reply data or jump the
 * script, then call ConnectSuccess, which drops the head and starts the next entry, appending a
 * ClubDataSave when the queue runs dry. The save, practice-game elect and club-main handlers
 * instead drop the head and clear connectFlg and connectPlayNow, which ends the chain.
 */
using UnityEngine;
using Library.Params.Json;
using Library.Common;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public partial class cAdvScriptPlayer : cMonoBehaviourEx 
{
	//UI
    public void nextPushRun()
    {
        // Each call advances the blink by one step, but only while nextPushIconFlg is set; when it
        // is cleared, the icons keep whatever alpha, position and scale the last call gave them.
        if(nextPushIconFlg)
        {
            // Both icons hang off this check: if nextPushIconObj is null, the second icon is not
            // animated either and nextPushCnt does not advance.
            if(nextPushIconObj != null)
            {
                //アイコン点滅
                nextPushCnt++;
                // Alpha falls by 1/30 per step and the icon drifts down one unit per step; for
                // example, nextPushCnt 15 gives alpha 0.5 and posY -15, and 29 gives about 0.033
                // and -29.
                float alpha = 1.0f - 0.03333333333f * nextPushCnt;
                float posY = -1.0f * nextPushCnt;
                float icon_scale = 1.0f;
                if(alpha <= 0.0f)
                {
                    alpha = 0.0f;
                }
                if(icon_scale >= 1.2f)
                {
                    icon_scale = 1.2f;
                }
                // Reaching 30 wraps the counter to 0 and restores full alpha and the rest
                // position, so one cycle spans 30 calls with the counter running from 0 to 29.
                if(nextPushCnt >= 30)
                {
                    nextPushCnt = 0;
                    alpha = 1.0f;
                    posY = 0.0f;
                    icon_scale = 1.0f;
                }
                if(nextPushIconObj != null)
                {
                    // GetComponent is looked up on every call; an icon without an Image still
                    // moves and scales but keeps its colour.
                    Image image = nextPushIconObj.GetComponent<Image>();
                    if(image != null)
                    {
                        image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                    }
                    Vector3 pos = nextPushIconObj.transform.localPosition;
                    // The offset is applied around a fixed base of -60, so the icon slides from
                    // -60 down to -89 and then snaps back.
                    pos.y = -60.0f + posY;
                    nextPushIconObj.transform.localPosition = pos;
                    // The x and y scale are rewritten to icon_scale on every call and z is pinned
                    // to 1, overriding any scale set on the icon elsewhere.
                    Vector3 scale = nextPushIconObj.transform.localScale;
                    scale.x = icon_scale;
                    scale.y = icon_scale;
                    scale.z = 1.0f;
                    nextPushIconObj.transform.localScale = scale;
                }
                // The second icon runs half a cycle out of phase: adding 15 and wrapping at 30
                // turns counter 0 into 15 and counter 20 into 5, so one icon is half faded while
                // the other restarts.
                int addition_cnt = ((nextPushCnt+(30/2))%30);
                float alpha_addition = 1.0f - 0.03333333333f * addition_cnt;
                float posY_addition = -1.0f * addition_cnt;
                float icon_scale_addition = 1.0f;
                if(alpha_addition <= 0.0f)
                {
                    alpha_addition = 0.0f;
                }
                if(icon_scale_addition >= 1.2f)
                {
                    icon_scale_addition = 1.2f;
                }
                // The second icon is optional; when it is missing, only the first one animates.
                if(nextPushIconObjAddition != null)
                {
                    Image image_addition = nextPushIconObjAddition.GetComponent<Image>();
                    if(image_addition != null)
                    {
                        image_addition.color = new Color(1.0f, 1.0f, 1.0f, alpha_addition);
                    }
                    Vector3 pos_addition = nextPushIconObjAddition.transform.localPosition;
                    pos_addition.y = -60.0f + posY_addition;
                    nextPushIconObjAddition.transform.localPosition = pos_addition;
                    Vector3 scale_addition = nextPushIconObjAddition.transform.localScale;
                    scale_addition.x = icon_scale_addition;
                    scale_addition.y = icon_scale_addition;
                    scale_addition.z = 1.0f;
                    nextPushIconObjAddition.transform.localScale = scale_addition;
                }
            }
        }
    }

    /// <summary>
    /// Observer callback. Only cServerConnectManager subjects are routed, and only their
    /// ConnectFinished commands. Every entry in SubjectData is examined, so several completions in
    /// one notification are each handled in order. Argument[0] holds the connect type and, for
    /// replies that carry data, Argument[1] holds the reply object.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // The subject is tested through its bool conversion before SubjectData is read; a missing
        // subject or null data skips routing but still reaches the error check below.
        if(subject && subject.SubjectData != null)
        {
            if(subject is cServerConnectManager)
            {
                for( int i=0; i<subject.SubjectData.Count(); i++ )
                {
                    switch( subject.SubjectData[i].Command )
                    {
                        //--- コネクト完了 ---
                        case telvarenDefine.eSendType.ConnectFinished:

                            //コネクトタイプ別処理
                            cServerConnectManager.eConnectType connect_type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            // Each connect type that ConnectStart can send has a case here; a type
                            // with no case is ignored, so the head entry stays queued and nothing
                            // further is started.
                            switch (connect_type)
                            {
                                case cServerConnectManager.eConnectType.CaptainEntry:
                                    // Manager data is dropped before advancing, so later code sees
                                    // no cached value for it.
                                    cGlobalData.intaiManagerData = null;
                                    //コネクト成功処理(次のイベントコネクトを呼ぶ)
                                    ConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.EventUserStatusUpdate:
                                case cServerConnectManager.eConnectType.EventFlagHoist:
                                case cServerConnectManager.eConnectType.EventManagerFlagHoist:
                                case cServerConnectManager.eConnectType.ClubPracticegameEntry:
                                    //コネクト成功処理(次のイベントコネクトを呼ぶ)
                                    ConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.ClubSchoolrankUpdate:
                                    // The rank is recomputed locally from the stored rank point
                                    // rather than read from a reply, and narrowed to a byte.
                                    cSystem.PrefMgr.UserData.Rank = (byte)cSystem.PrefMgr.UserData.GetRankPointToRank();
                                    ConnectSuccess();
                                    break;
                                // The save reply ends the chain: ConnectSuccessDataSave dequeues
                                // without starting another request.
                                case cServerConnectManager.eConnectType.ClubDataSave:
                                    ConnectSuccessDataSave();
                                    break;
                                case cServerConnectManager.eConnectType.EventItemGet:
                                    // The as cast gives null when Argument[1] holds some other
                                    // type; each handler below checks for null, skips its own
                                    // work, and still finishes its queue step.
                                    itemGetCommonData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveEventItemGet;
                                    ConnectSuccessItemGet();
                                    break;
                                case cServerConnectManager.eConnectType.ClubSenbatuGet:
                                    senbatuData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubSenbatu;
                                    ConnectSuccessSenbatuGet();
                                    break;
                                case cServerConnectManager.eConnectType.EventHissatsuGet:
                                    hissatuGetCommonData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveEventHissatsuGet;
                                    ConnectSuccessHissatsuGet();
                                    break;
                                case cServerConnectManager.eConnectType.EventPlayerStatusUpdate:
                                    playerStatusUpdateData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveEventPlayerStatusUpdate;
                                    ConnectSuccessPlayserStatusUpdate();
                                    break;
                                case cServerConnectManager.eConnectType.ClubPracticegameElect:
                                    practiceElectData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubPracticegameElect;
                                    ConnectSuccessPracticegameElect();
                                    break;
                                case cServerConnectManager.eConnectType.ProBallPlayerEntry:
                                    // Draft selection data is cleared once the server has accepted
                                    // the entry.
                                    cGlobalData.draftCharData.ParamClear();
                                    //コネクト成功処理(次のイベントコネクトを呼ぶ)
                                    ConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.ClubMainGet:
                                    // The reply is passed straight to the handler instead of being
                                    // kept in a field.
                                    ConnectSuccessClubMainGet(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubMainGet);
                                    break;
                                case cServerConnectManager.eConnectType.MachineBuy:
                                    // Both values are reset to -1 after a purchase goes through.
                                    cGlobalData.getKizaiType = -1;
                                    cGlobalData.getKizaiLevel = -1;
                                    //コネクト成功処理(次のイベントコネクトを呼ぶ)
                                    ConnectSuccess();
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        // The error check runs for every subject, including ones already handled above; a false
        // result returns false and skips base.Notify.
        if (telvarenUtility.CheckNotifyConnectError(subject, null) == false)
        {
            return false;
        }

        return (base.Notify(subject));
    }
	
    /// <summary>
    /// Sends the request described by the head entry of connectData. The queue must not be empty,
    /// since DataList[0] is read without a count check. The entry is left in the queue; the
    /// matching success handler removes it once Notify reports the reply, and connectFlg stays true
    /// until the chain ends or an entry is dropped.
    /// </summary>
    public void ConnectStart()
    {
        connectTypeNow = connectData.DataList[0].GetConnectType();
        connectFlg = true;
        int eventId = cGlobalData.nowEventId;
        cGlobalData.AddDebugStr("TEXT EVENT ConnectStart connectTypeNow:"+connectData.DataList[0].GetConnectType()+" eventId:"+eventId);

        // These connect types must match the ones that the event scripts enqueue. ClubDataSave is
        // also enqueued by ConnectSuccess as the closing save.
        switch ((cServerConnectManager.eConnectType)connectData.DataList[0].GetConnectType())
        {
            case cServerConnectManager.eConnectType.EventUserStatusUpdate:
                {
                    // Slot 0 is the status kind and slot 1 the amount; an entry built with
                    // SetData(0, (int)eSTATUS_TYPE.MONEY) and SetData(1, 500) sends a money update
                    // of 500, with the kind cast straight to eUserStatusType.
                    int status_type = connectData.DataList[0].GetData((int)cEventConnectData.eSTATUS_DATASET.STATUS_TYPE);
                    int value = connectData.DataList[0].GetData((int)cEventConnectData.eSTATUS_DATASET.VALUE);
                    cGlobalData.AddDebugStr("EventUserStatusUpdate statusType:" + status_type + " value:" + value);
                    cSystem.ServerMgr.Connect_EventUserStatusUpdate(this, eventId, (cServerConnectManager.eUserStatusType)status_type, value);
                }
                break;
            case cServerConnectManager.eConnectType.EventPlayerStatusUpdate:
                {
                    cGlobalData.AddDebugStr("EventPlayerStatusUpdate statusType");
                    // This request ignores the entry's slots and sends playerStatusUpdateList,
                    // which is filled elsewhere; a null list is created so that an empty array can
                    // still be sent.
                    if(playerStatusUpdateList == null)
                    {
                        playerStatusUpdateList = new List<cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo>();
                    }
                    if(playerStatusUpdateList != null)
                    {
                        for (int i=0; i<playerStatusUpdateList.Count; i++)
                        {
                            cGlobalData.AddDebugStr("playerStatusUpdateList["+i+"].id:"+playerStatusUpdateList[i].id);
                        }
                    }
                    // ToArray takes a snapshot before Clear, so the players sent now are not sent
                    // again by the next update.
                    cSystem.ServerMgr.Connect_EventPlayerStatusUpdate(this, eventId, playerStatusUpdateList.ToArray());
                    playerStatusUpdateList.Clear();
                }
                break;
            case cServerConnectManager.eConnectType.EventItemGet:
                {
                    // Item, flag and manager-flag requests each read a single value from slot 0.
                    int itemType = connectData.DataList[0].GetData((int)cEventConnectData.eSET_ITEM_DATASET.ITEM_PARA);
                    cGlobalData.AddDebugStr("EventItemGet itemType:" + itemType);
                    cSystem.ServerMgr.Connect_EventItemGet(this, eventId, itemType);
                }
                break;
            case cServerConnectManager.eConnectType.EventFlagHoist:
                {
                    int flgType = connectData.DataList[0].GetData((int)cEventConnectData.eKIKAN_DATASET.TYPE);
                    cGlobalData.AddDebugStr("EventFlagHoist flgType:" + flgType);
                    cSystem.ServerMgr.Connect_EventFlagHoist(this, eventId, flgType);
                }
                break;
            case cServerConnectManager.eConnectType.EventManagerFlagHoist:
                {
                    int eventFlg = connectData.DataList[0].GetData(0);
                    cGlobalData.AddDebugStr("EventManagerFlagHoist eventFlg:" + eventFlg);
                    cSystem.ServerMgr.Connect_EventManagerFlagHoist(this, eventId, eventFlg);
                }
                break;
            case cServerConnectManager.eConnectType.EventHissatsuGet:
                {
                    // Slots 0, 1 and 2 carry the player id, the computed result and the random
                    // upper bound, in that order.
                    int playerId = connectData.DataList[0].GetData(0);
                    int keisanResult = connectData.DataList[0].GetData(1);
                    int randomMax = connectData.DataList[0].GetData(2);
                    cGlobalData.AddDebugStr("EventHissatsuGet playerId:" + playerId + " keisanResult:" + keisanResult + " randomMax:" + randomMax);
                    cSystem.ServerMgr.Connect_EventHissatsuGet(this, eventId, playerId, keisanResult, randomMax);
                }
                break;
            case cServerConnectManager.eConnectType.ClubSenbatuGet:
                {
                    cGlobalData.AddDebugStr("ClubSenbatuGet ");
                    // Requests with no payload ignore the entry's data slots.
                    cSystem.ServerMgr.Connect_ClubSenbatuGet(this);
                }
                break;
            case cServerConnectManager.eConnectType.CaptainEntry:
                {
                    int player_id = connectData.DataList[0].GetData(0);
                    cGlobalData.AddDebugStr("CaptainEntry playerId:" + player_id);
                    cSystem.ServerMgr.Connect_CaptainEntry(this, player_id);
                }
                break;
            case cServerConnectManager.eConnectType.ProBallPlayerEntry:
                {
                    // The player ids come from the selection control rather than from the entry.
                    List<int> player_id_list = sentakuCtr.GetSelectIdList();        //ドラフト選択者のidリストを取得
                    if((player_id_list != null)&&(player_id_list.Count > 0))
                    {
	                    cSystem.ServerMgr.Connect_ProBallPlayerEntry(this, player_id_list.ToArray());
	                }else
	                {
                    	// With no ids selected, the entry is dropped, draft data is cleared and
                    	// the method returns without sending anything. Since neither
                    	// ConnectSuccess nor ConnectStart runs, no closing save is queued and any
                    	// later entries wait.
                    	connectFlg = false;
                    	connectData.RemoveOne();
                    	cGlobalData.draftCharData.ParamClear();
                    	return;
	                }
                }
                break;
            case cServerConnectManager.eConnectType.ClubPracticegameElect:
                {
                    // The id in slot 0 is only logged; the request itself takes no argument.
                    int id = connectData.DataList[0].GetData(0);
                    cGlobalData.AddDebugStr("ClubPracticegameElect id:" + id);
                    cSystem.ServerMgr.Connect_ClubPracticegameElect(this);
                }
                break;
            case cServerConnectManager.eConnectType.ClubPracticegameEntry:
                {
                    // Slot 0 carries the target school id.
                    int school_id = connectData.DataList[0].GetData(0);
                    cGlobalData.AddDebugStr("ClubPracticegameEntry schoolId:" + school_id);
                    cSystem.ServerMgr.Connect_ClubPracticegameEntry(this, school_id);
                }
                break;
            case cServerConnectManager.eConnectType.ClubSchoolrankUpdate:
                {
                    cGlobalData.AddDebugStr("ClubSchoolrankUpdate");
                    cSystem.ServerMgr.Connect_ClubSchoolrankUpdate(this);
                }
                break;
            case cServerConnectManager.eConnectType.ClubDataSave:
                {
                    cGlobalData.AddDebugStr("ClubDataSave");
                    cSystem.ServerMgr.Connect_ClubDataSave(this);
                }
                break;
            case cServerConnectManager.eConnectType.ClubMainGet:
                {
                    cGlobalData.AddDebugStr("ClubMainGet");
                    cSystem.ServerMgr.Connect_ClubMainGet(this);
                }
                break;
            case cServerConnectManager.eConnectType.MachineBuy:
                {
                    //機材購入
                    int machineId = connectData.DataList[0].GetData(0);
                    cGlobalData.AddDebugStr("MachineBuy machineId:" + machineId);
                    cSystem.ServerMgr.Connect_MachineBuy(this,machineId);
                }
                break;
            // An unrecognised type is dropped and connectFlg cleared without starting the next
            // entry, so anything queued behind it waits until ConnectStart is called again.
            default:
                connectFlg = false;
                connectData.RemoveOne();
                break;
        }
    }

    /// <summary>
    /// This removes the completed head entry and sends the next one. When the queue becomes empty,
    /// a save request (ClubDataSave) is appended, so every chain ends with a save. The save reply does not
    /// come back here, which prevents an endless loop.
    /// </summary>
    public void ConnectSuccess()
    {
        connectData.RemoveOne();
        // Worked example: a queue holding only an item request empties here and gains a
        // ClubDataSave entry, and the call below sends that save. Its reply reaches
        // ConnectSuccessDataSave, which removes it and leaves the queue empty.
        if(connectData.GetMax() == 0)
        {
            // The event name is cleared only when the last queued request has completed.
            cGlobalData.eventName = string.Empty;
            //最後はデータセーブコネクトで無理矢理返す
            cEventConnectData eventConnectData = new cEventConnectData();
            eventConnectData.SetConnectType((int)cServerConnectManager.eConnectType.ClubDataSave);
            connectData.AddData(eventConnectData);
        }
        // The queue cannot be empty here, because an empty queue was just given the save entry.
        ConnectStart();
    }
    /// <summary>
    /// Ends the chain: both flags are cleared and the save entry removed, and no further request is
    /// started even if entries were added behind it.
    /// </summary>
    public void ConnectSuccessDataSave()
    {
        connectPlayNow = false;
        connectFlg = false;
        connectData.RemoveOne();
    }
    /// <summary>
    /// On a reply with results, the item id is stored and its name looked up and copied to itemName
    /// and itemResultName; otherwise the previous values stay. The chain advances either way.
    /// </summary>
    private void ConnectSuccessItemGet()
    {
        if((itemGetCommonData != null)&&(itemGetCommonData.results != null))
        {
            itemId = itemGetCommonData.results.item_id;
            itemName = cGlobalData.itemData.GetItemName(itemId);
            itemResultName = itemName;
        }
        ConnectSuccess();
    }
    private void ConnectSuccessSenbatuGet()
    {
        if((senbatuData != null)&&(senbatuData.results != null))
        {
            // A nonzero flag resets victoryChainHaruCnt to 0 and increments victoryNoChainHaruCnt.
            cGlobalData.senbatuFlg = senbatuData.results.senbatu_flag;
            if(cGlobalData.senbatuFlg != 0)
            {
                cGlobalData.victoryChainHaruCnt = 0;
                cGlobalData.victoryNoChainHaruCnt++;
            }
            // Flag values 0, 1 and 2 each jump the script to a different step before the chain
            // continues; any other value jumps nowhere.
            eventTaikaiShutujo = cGlobalData.senbatuFlg;
            if(eventTaikaiShutujo == 0)     //0:出場
            {
                JumpToStep("deru");
            }
            if(eventTaikaiShutujo == 1)     //1:出場できなかった。(部長引退)
            {
                JumpToStep("denai1");
            }
            if(eventTaikaiShutujo == 2)     //2:出場できなかった。(任意引退)
            {
                JumpToStep("denai2");
            }
        }
        // ConnectSuccess runs even when the reply had no results, so a missing reply leaves the
        // script on its current step but still moves on to the next request.
        ConnectSuccess();
    }
    private void ConnectSuccessHissatsuGet()
    {
        if((hissatuGetCommonData != null)&&(hissatuGetCommonData.results != null))
        {
            // Only success_flag 1 counts as success; 0 or any other value takes the failure step.
            if(hissatuGetCommonData.results.success_flag == 1)
            {
                JumpToStep("shutokuok");
            }else
            {
                JumpToStep("shutokung");
            }
        }
        ConnectSuccess();
    }
    /// <summary>
    /// Copies the two experience values from the reply, then compares each returned player with the
    /// local team to find level-ups and hands the results to the level-up list controller. The
    /// chain advances whether or not the reply had results.
    /// </summary>
    private void ConnectSuccessPlayserStatusUpdate()
    {
        bool res = false;
        if((playerStatusUpdateData != null)&&(playerStatusUpdateData.results != null))
        {
            res = true;
            cGlobalData.EXP_RED_VALUE = playerStatusUpdateData.results.redvalue;
            cGlobalData.EXP_PINK_VALUE = playerStatusUpdateData.results.pinkvalue;
        }
        //練習レベルアップ判定
        if(res && (playerStatusUpdateData.results.club_ballplayers != null))
        {
            int charaMax = playerStatusUpdateData.results.club_ballplayers.Length;
            lvupDataMax = 0;

            List<int[]> cValueList = new List<int[]>();
            List<int> cFlagList = new List<int>();
            List<cTrainingLevelUpListController.cCharacterInfo> cCharList = new List<cTrainingLevelUpListController.cCharacterInfo>();
            for(int i=0; i<charaMax; i++)
            {
                cServerConnectManager.cReceiveEventPlayerStatusUpdate.cResultInfo.cClubBallPlayerInfo data = playerStatusUpdateData.results.club_ballplayers[i];
                if(data == null)
                {
                    continue;
                }
                // Players missing from teamdata[0] are skipped and never counted as level-ups.
                cCharactorData.Parameta param = cGlobalData.teamdata[0].GetCheckID(data.id);
                if(param == null)
                {
                    continue;
                }
                // vChange holds the experience gain for the six stats in a fixed order, and
                // lvup_flg sets one bit for each stat whose level rose.
                int[] vChange = new int[6];
                int lvup_flg = 0;
                if(param != null)
                {
                    // Example: local lvfst 3 and expfst 120 against server lvfst 4 and expfst 180
                    // stores 60 in vChange[0], sets bit 0x01 and raises the local level to 4; a
                    // run level-up as well would make lvup_flg 0x21. A stat whose level did not
                    // rise keeps 0 in its slot even if its experience grew.
                    if(data.lvfst > param.lvfst)
                    {
                        vChange[0] = data.expfst - param.expfst;
                        lvup_flg |= 0x01;
                        param.SetLvFst(data.lvfst);
                    }
                    if(data.lvbrk > param.lvbrk)
                    {
                        vChange[1] = data.expbrk - param.expbrk;
                        lvup_flg |= 0x02;
                        param.SetLvBrk(data.lvbrk);
                    }
                    if(data.lvsta > param.lvsta)
                    {
                        vChange[2] = data.expsta - param.expsta;
                        lvup_flg |= 0x04;
                        param.SetLvSta(data.lvsta);
                    }
                    if(data.lvtec > param.lvtec)
                    {
                        vChange[3] = data.exptec - param.exptec;
                        lvup_flg |= 0x08;
                        param.SetLvTec(data.lvtec);
                    }
                    if(data.lvpow > param.lvpow)
                    {
                        vChange[4] = data.exppow - param.exppow;
                        lvup_flg |= 0x10;
                        param.SetLvPow(data.lvpow);
                    }
                    if(data.lvrun > param.lvrun)
                    {
                        vChange[5] = data.exprun - param.exprun;
                        lvup_flg |= 0x20;
                        param.SetLvRun(data.lvrun);
                    }
                }
                // The three lists grow together, so index i in each describes the same player;
                // lvupDataMax counts them and SetLevelUpView reads it.
                if(lvup_flg > 0)
                {
                    lvupDataMax++;
                    cCharList.Add(new cTrainingLevelUpListController.cCharacterInfo(data));
                    cFlagList.Add(lvup_flg);
                    cValueList.Add(vChange);
                }
            }
            // The controller is filled only when at least one player levelled up; otherwise it
            // keeps whatever data it had.
            if((pTrainingLevelUpListController != null)&&(lvupDataMax > 0))
            {
                pTrainingLevelUpListController.SetSpriteData(null, pPlayerPlateChanger.PositionIconImgList, pPlayerPlateChanger.NamePlateImgList, pPlayerPlateChanger.YaerVerticalList);
                pTrainingLevelUpListController.SetUserData(cCharList.ToArray(), cFlagList.ToArray(), cValueList.ToArray());
            }
        }
        //コネクト返答でポップアップ情報登録後に画面表示する対応
        ConnectSuccess();
    }
    /// <summary>
    /// Shows the level-up list built by ConnectSuccessPlayserStatusUpdate and hides the adventure
    /// UI around it; it does nothing when lvupDataMax is 0. lvupFlg is set to 1 to mark the list as
    /// shown.
    /// </summary>
    private void SetLevelUpView()
    {
        //LevelUp一覧表示
        if(lvupDataMax > 0)
        {
            lvupFlg = 1;
            if(pResultScroll != null)
            {
                // A normalized position of 1 puts the list at its top.
                pResultScroll.verticalNormalizedPosition = 1.0f;
                float listHeight = Screen.height - (160f*cCanvasSystem.GetCanvasScale());		//Top:80f + Bottom:80fをバー分で開けているので裏でSwipeしていることがわかってしまう。バーの高さ＋数ピクセルに変更
                // Rows are 140 scaled units tall. For example, a 1280-pixel screen at scale 1
                // leaves 1120 for the list, so 8 rows fit; 9 or more level-ups make the list
                // scroll elastically, while 8 or fewer clamp it in place.
                int viewMax = (int)(listHeight/(140f*cCanvasSystem.GetCanvasScale()));
                if(lvupDataMax > viewMax)
                {
                    pResultScroll.movementType = ScrollRect.MovementType.Elastic;
                }else
                {
                    pResultScroll.movementType = ScrollRect.MovementType.Clamped;       //スクロールしない
                }
            }
            if(pShadowAdv != null)
            {
                // The shadow behind the list is set to black at 40 percent alpha.
                pShadowAdv.SetActive(true);
                Image pShadowImg = pShadowAdv.GetComponent<Image>();
                if(pShadowImg != null)
                {
                    pShadowImg.color = new Color(0.0f, 0.0f, 0.0f, 0.4f);
                }
            }
            // The adventure variant of the result button replaces the normal one, and only the
            // player result panel is shown, not the manager panels.
            if(pResultButton != null)
            {
                pResultButton.SetActive(false);         //リザルトボタン
            }
            if(pResultButtonAdv != null)
            {
                pResultButtonAdv.SetActive(true);       //リザルトAdvボタン
            }
            if(pResultPopupObj != null)
            {
                pResultPopupObj.SetActive(true);
            }
            if(pResultSenshuObj != null)
            {
                pResultSenshuObj.SetActive(true);
            }
            if(pResultManagerObj != null)
            {
                pResultManagerObj.SetActive(false);
            }
            if(pResultManagerHoseiObj != null)
            {
                pResultManagerHoseiObj.SetActive(false);
            }

            //音声
            cSystem.AudioMgr.Play("Sound/Prefab/JIN_025", cAudioManager.eSoundType.SE, 0.0f);

            // The header UI, the skip button and the log button are hidden and WindowOff runs, so
            // they do not sit over the list.
            if(pSceneLobby != null)
            {
                pSceneLobby.pHeaderUi.OnDispUINone();
            }
            WindowOff();
            if(pSkipButtonObj != null)
            {
                pSkipButtonObj.SetActive(false);
            }
            if(pLogButtonObj != null)
            {
                pLogButtonObj.SetActive(false);
            }

            TatieDelAll();			//レベルアップ表示の邪魔なので立ち絵を非表示
        }
    }
    /// <summary>
    /// Shows the practice-game opponent choice from the reply: up to four opponents, ordered by
    /// rank, become the four choice buttons. Unlike the handlers that call ConnectSuccess, this
    /// ends the chain in every case without starting another request or queuing a save; the
    /// player's pick is then handled by OnTrainingSentakusi.
    /// </summary>
    private void ConnectSuccessPracticegameElect()
    {
        if((practiceElectData != null)&&(practiceElectData.results.opponentdatas != null))
        {
            // The copy is sorted, not the reply array itself.
            List<cServerConnectManager.cReceiveClubPracticegameElect.cResultInfo.cOpponentInfo> info_list = new List<cServerConnectManager.cReceiveClubPracticegameElect.cResultInfo.cOpponentInfo>(practiceElectData.results.opponentdatas);
            //降順
            info_list.Sort((cServerConnectManager.cReceiveClubPracticegameElect.cResultInfo.cOpponentInfo a, cServerConnectManager.cReceiveClubPracticegameElect.cResultInfo.cOpponentInfo b) =>
            {
                // Subtracting a from b puts the higher rank first; ranks 2, 5 and 3 come out as 5,
                // 3, 2.
                return b.rank - a.rank;
            });
            //初期化
            if(aitekouTargetRank == null)
            {
                aitekouTargetRank = new int[4];
            }
            if(aitekouTargetId == null)
            {
                aitekouTargetId = new int[4];
            }
            // All four slots are reset to rank 1 and id 0 and the names to the placeholder, so
            // slots beyond the opponent count show defaults.
            for(int i=0; i<4; i++)
            {
                aitekouTargetRank[i] = 1;
                aitekouTargetId[i] = 0;
            }
            sentakusiTargetJump1 = "無名";
            sentakusiTargetJump2 = "無名";
            sentakusiTargetJump3 = "無名";
            sentakusiTargetJump4 = "無名";
            // Opponents past the fourth are dropped; slot i takes the opponent with the i-th
            // highest rank.
            for(int i=0; i<info_list.Count && i<4; i++)
            {
                string name = info_list[i].name;
                switch(i)
                {
                    case 0:
                    sentakusiTargetJump1 = name; 
                    break;
                    case 1: 
                    sentakusiTargetJump2 = name; 
                    break;
                    case 2: 
                    sentakusiTargetJump3 = name; 
                    break;
                    case 3: 
                    sentakusiTargetJump4 = name; 
                    break;
                }
                aitekouTargetRank[i] = info_list[i].rank;
                aitekouTargetId[i] = info_list[i].school_id;
            }

            aitekouSelectFlg = true;
            pSentakusiShadowObj.SetActive(true);
            sentakusiFlg = true;

            Vector3 pos = Vector3.zero;
            // A button is shown only when its slot has a nonzero school id, so empty slots, and
            // any opponent whose school_id is 0, stay hidden.
            pSentakusiObj1.SetActive(aitekouTargetId[0] != 0);
            pSentakusiText1.color = Color.white;
            pSentakusiText1.text = ""+sentakusiTargetJump1;
            pSentakusiObj2.SetActive(aitekouTargetId[1] != 0);
            pSentakusiText2.color = Color.white;
            pSentakusiText2.text = ""+sentakusiTargetJump2;
            pSentakusiObj3.SetActive(aitekouTargetId[2] != 0);
            pSentakusiText3.color = Color.white;
            pSentakusiText3.text = ""+sentakusiTargetJump3;
            pSentakusiObj4.SetActive(aitekouTargetId[3] != 0);
            pSentakusiText4.color = Color.white;
            pSentakusiText4.text = ""+sentakusiTargetJump4;
            // Rank labels are written only when the table holds at least four texts.
            if((pSentakusiRankTextTbl != null)&&(pSentakusiRankTextTbl.Length >= 4))
            {
                pSentakusiRankTextTbl[0].text = "ランク:"+aitekouTargetRank[0];
                pSentakusiRankTextTbl[1].text = "ランク:"+aitekouTargetRank[1];
                pSentakusiRankTextTbl[2].text = "ランク:"+aitekouTargetRank[2];
                pSentakusiRankTextTbl[3].text = "ランク:"+aitekouTargetRank[3];
                pSentakusiRankTextTbl[0].color = Color.white;
                pSentakusiRankTextTbl[1].color = Color.white;
                pSentakusiRankTextTbl[2].color = Color.white;
                pSentakusiRankTextTbl[3].color = Color.white;
            }

            //選択肢の数で選択肢を配置する高さを変更
            switch(Math.Min(info_list.Count, 4))
            {
                // With no opponents, no button is repositioned; for 1 to 4 choices, the matching Y
                // constants lay out only as many buttons as are shown.
                case 0:
                    break;
                case 1:
                    pos.y = SENTAKUSI_1_POSY1;
                    pSentakusiObj1.transform.localPosition = pos;
                    break;
                case 2:
                    pos.y = SENTAKUSI_2_POSY1;
                    pSentakusiObj1.transform.localPosition = pos;
                    pos.y = SENTAKUSI_2_POSY2;
                    pSentakusiObj2.transform.localPosition = pos;
                    break;
                case 3:
                    pos.y = SENTAKUSI_3_POSY1;
                    pSentakusiObj1.transform.localPosition = pos;
                    pos.y = SENTAKUSI_3_POSY2;
                    pSentakusiObj2.transform.localPosition = pos;
                    pos.y = SENTAKUSI_3_POSY3;
                    pSentakusiObj3.transform.localPosition = pos;
                    break;
                case 4:
                    pos.y = SENTAKUSI_4_POSY1;
                    pSentakusiObj1.transform.localPosition = pos;
                    pos.y = SENTAKUSI_4_POSY2;
                    pSentakusiObj2.transform.localPosition = pos;
                    pos.y = SENTAKUSI_4_POSY3;
                    pSentakusiObj3.transform.localPosition = pos;
                    pos.y = SENTAKUSI_4_POSY4;
                    pSentakusiObj4.transform.localPosition = pos;
                    break;
            }

            //---選択肢イベントリスナー登録---
            Button pushEvt1 = pSentakusiObj1.GetComponent<Button>();
            pushEvt1.interactable = true;
            // Listeners are cleared before adding, so repeated calls do not stack handlers; the
            // buttons pass 1 to 4 to match slot order.
            pushEvt1.onClick.RemoveAllListeners();
            pushEvt1.onClick.AddListener(() =>
            {
                OnTrainingSentakusi(1);
            });
            Button pushEvt2 = pSentakusiObj2.GetComponent<Button>();
            pushEvt2.interactable = true;
            pushEvt2.onClick.RemoveAllListeners();
            pushEvt2.onClick.AddListener(() =>
            {
                OnTrainingSentakusi(2);
            });
            Button pushEvt3 = pSentakusiObj3.GetComponent<Button>();
            pushEvt3.interactable = true;
            pushEvt3.onClick.RemoveAllListeners();
            pushEvt3.onClick.AddListener(() =>
            {
                OnTrainingSentakusi(3);
            });
            Button pushEvt4 = pSentakusiObj4.GetComponent<Button>();
            pushEvt4.interactable = true;
            pushEvt4.onClick.RemoveAllListeners();
            pushEvt4.onClick.AddListener(() =>
            {
                OnTrainingSentakusi(4);
            });

            // Skipping is turned off and the next-page icon hidden while the choice is open.
            skipFlg = false;
            skipWait = 0;
            SetNextPushIconFlg(false);
        }
        // These steps run even when the reply was missing, so the chain ends and the head entry is
        // removed either way.
        connectPlayNow = false;
        connectFlg = false;
        connectData.RemoveOne();
    }
    /// <summary>
    /// Copies the school rank, rank point, money and three flags from the main club reply into
    /// saved user data and global flags, then ends the chain like the save handler.
    /// </summary>
    public void ConnectSuccessClubMainGet(cServerConnectManager.cReceiveClubMainGet clubMainData)
    {
        if(clubMainData != null)
        {
            if(clubMainData.results != null)
            {
                string rank = clubMainData.results.school_rank;
                // Rank strings map to numbers: empty or the two lowest strings give 0 when
                // scheduleY is 1 and 1 otherwise, the next three strings give 2, 3 and 4, and any
                // other string leaves Rank unchanged.
                if(string.IsNullOrEmpty(rank) || rank.Equals("新設") || rank.Equals("弱小") )
                {
                    if(cGlobalData.scheduleY == 1)
                    {
                        cSystem.PrefMgr.UserData.Rank = 0;
                    }else
                    {
                        cSystem.PrefMgr.UserData.Rank = 1;
                    }
                }else if(rank.Equals("普通"))
                {
                    cSystem.PrefMgr.UserData.Rank = 2;
                }else if(rank.Equals("強豪"))
                {
                    cSystem.PrefMgr.UserData.Rank = 3;
                }else if(rank.Equals("名門"))
                {
                    cSystem.PrefMgr.UserData.Rank = 4;
                }
                cSystem.PrefMgr.UserData.RankPoint = clubMainData.results.school_rank_exp;
                cSystem.PrefMgr.UserData.Money = clubMainData.results.money;
                //寄付金がある場合は引く
                if(cGlobalData.kifuMoney > 0)
                {
                    // Example: a server balance of 10000 with kifuMoney 1500 stores 8500;
                    // kifuMoney itself is not reset here.
                    cSystem.PrefMgr.UserData.Money -= cGlobalData.kifuMoney;
                }
                cGlobalData.nyugakuFlg = clubMainData.results.nyugaku_flag;
                cGlobalData.meimonFirstFlg = clubMainData.results.meimonfirst_flag;
                cGlobalData.prefecturechangeFlg = clubMainData.results.prefecturechange_flag;
            }
        }
        // As with the save reply, no further request is started.
        connectPlayNow = false;
        connectFlg = false;
        connectData.RemoveOne();
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool IsDebugDisp()
    {
        return false;
    }

	/// <summary>
	/// Holds a background image name with two integer fields; the constructor lets isAtlas and
	/// index default to 0, so only a name is required.
	/// </summary>
	private	struct	tagBackgroundImg {

		public	string	name;
		public	int		isAtlas;
		public	int		index;

		public tagBackgroundImg( string _name, int _isAtlas = 0, int _index = 0 ){
			name = _name;
			isAtlas = _isAtlas;
			index = _index;
		}
	}

	/// <summary>
	/// One queued server request: a connect type plus five integer data slots, serializable so that
	/// Unity can keep queue entries in serialized data.
	/// </summary>
	[System.Serializable]
    public class cEventConnectData
    {
        // Names for the connect types and data slots that other pieces pass as raw integers.
        public enum eTYPE { STATUS_UPDOWN = (int)cServerConnectManager.eConnectType.EventUserStatusUpdate, PLAYER_UPDATE = (int)cServerConnectManager.eConnectType.EventPlayerStatusUpdate, SET_ITEM = (int)cServerConnectManager.eConnectType.EventItemGet, KIKAN_UPDATE = (int)cServerConnectManager.eConnectType.EventFlagHoist }
        /// <summary>
        /// The status kinds reuse eUserStatusType values, which ConnectStart casts back when
        /// reading slot 0.
        /// </summary>
        public enum eSTATUS_TYPE { KIAI = (int)cServerConnectManager.eUserStatusType.Kiai, KP = (int)cServerConnectManager.eUserStatusType.KP, MONEY = (int)cServerConnectManager.eUserStatusType.Money }
        /// <summary>
        /// Slot indexes: a status update uses slot 0 for the kind and slot 1 for the amount, while
        /// flag and item requests use slot 0 only.
        /// </summary>
        public enum eSTATUS_DATASET { STATUS_TYPE = 0, VALUE = 1 }
        public enum eKIKAN_DATASET { TYPE = 0 }
        public enum eSET_ITEM_DATASET { ITEM_PARA = 0 }
        // TEXT_CHANGE (the finisher roll failed, already shown locally) ends the chain with the save.
        public enum EConnectType { SET_SENSHU_SENTAKUDATAREAD = (int)cServerConnectManager.eConnectType.ProBallPlayerEntry, CAPTAIN_POPUP = (int)cServerConnectManager.eConnectType.CaptainEntry, POPUPBASE = (int)cServerConnectManager.eConnectType.EventHissatsuGet, TEXT_CHANGE = (int)cServerConnectManager.eConnectType.ClubDataSave }

        [SerializeField]
        private int connectType;        //コネクトタイプ
        [SerializeField]
        private int data1;              //情報1
        [SerializeField]
        private int data2;              //情報2
        [SerializeField]
        private int data3;              //情報3
        [SerializeField]
        private int data4;              //情報4
        [SerializeField]
        private int data5;              //情報5

        /// <summary>
        /// A new entry has every field at 0 until SetConnectType and SetData are called.
        /// </summary>
        public cEventConnectData()
        {
            connectType = 0;            //コネクトタイプ
            data1 = 0;
            data2 = 0;
            data3 = 0;
            data4 = 0;
            data5 = 0;
        }
        public void SetConnectType(int _connectType)
        {
            connectType = _connectType;
        }
        /// <summary>
        /// Index 0 to 4 selects data1 to data5; any other index is ignored without error.
        /// </summary>
        public void SetData(int set_index, int set_data)
        {
            switch(set_index)
            {
                case 0: data1 = set_data; break;
                case 1: data2 = set_data; break;
                case 2: data3 = set_data; break;
                case 3: data4 = set_data; break;
                case 4: data5 = set_data; break;
            }
        }
        public int GetConnectType()
        {
            return connectType;
        }

        /// <summary>
        /// Mirrors SetData: an index outside 0 to 4 returns 0, so GetData(7) reads as 0 rather than
        /// failing.
        /// </summary>
        public int GetData(int get_index)
        {
            switch(get_index)
            {
                case 0: return data1;
                case 1: return data2;
                case 2: return data3;
                case 3: return data4;
                case 4: return data5;
            }
            return 0;
        }
    }
    /// <summary>
    /// First-in, first-out queue of requests: AddData appends at the tail, RemoveOne drops the
    /// head, and ConnectStart always works on index 0.
    /// </summary>
    [System.Serializable]
    public class cEventConnectDataList
    {
        [SerializeField]
		private List<cEventConnectData> dataList;

        /// <summary>
        /// The list is created through the property, so a new queue starts empty and non-null.
        /// </summary>
        public cEventConnectDataList()
        {
            if(DataList == null)
            {
                DataList = new List<cEventConnectData>();
            }
        }

        public List<cEventConnectData> DataList { get { return dataList; } set { dataList = value; } }

        /// <summary>
        /// Recreates the list if serialization left it null, then empties it; calling Init before
        /// use keeps AddData and RemoveOne from meeting a null list.
        /// </summary>
        public void Init()
        {
            if(DataList == null)
            {
                DataList = new List<cEventConnectData>();
            }
            DataList.Clear();
        }
        
		public void AddData(cEventConnectData add_data)
        {
            DataList.Add(add_data);
        }
        /// <summary>
        /// Removing from an empty queue does nothing.
        /// </summary>
        public void RemoveOne()
        {
            if(DataList.Count > 0)
            {
                DataList.RemoveAt(0);
            }
        }
        public void RemoveAll()
        {
            DataList.Clear();
        }
        /// <summary>
        /// A null list counts as 0 entries, which ConnectSuccess treats as an empty queue.
        /// </summary>
        public int GetMax()
        {
            if(DataList != null)
            {
                return DataList.Count;
            }
            return 0;
        }
    }
}
