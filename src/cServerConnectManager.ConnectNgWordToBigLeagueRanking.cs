/*
 * Issues typed server requests from a singleton and runs a per-frame retry and notification pump.
 * Each public Connect_ method picks an eConnectType and starts the Action_WaitDomainSetting
 * coroutine with that type and a callback. The callback serializes a send object with LitJson and
 * passes it, with the URL from GetConnectURL, to RequestConnectJson. Awake reads the timing
 * settings that Update uses: a cooldown that calls RetryLastConnect when it runs out, and a queue
 * of pending notifications sent to each item's own observer. The big league start and end calls
 * also write a battle result to saved preferences.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Library.Common;
using Library.DesignPattern;
using LitJson;
using UnityEngine;

/// <summary>
/// サーバーに接続するためのクラス
/// </summary>
public partial class cServerConnectManager : cSingleton<cServerConnectManager>
{
    /// <summary>
    /// 新規取得のためのドメイン設定がされたか
    /// </summary>
    public bool IsInitDomain
    {
        // The setter is private, so only this class can mark the domain as set; other code can
        // only read the flag.
        get;
        private set;
    }

    /// <summary>
    /// 通知を優先の有無
    /// </summary>
    public bool IsPermissionNotify
    {
        // The getter is private, so outside code can only grant permission. Update reads the flag
        // and clears it again after it sends one queued notification.
        private get;
        set;
    }

    /// <summary>
    /// 通知するリクエスト数
    /// </summary>
    public int NotifyCount
    {
        get
        {
            // Counts the notifications still waiting in m_NotifyItem, which Update takes from the
            // front, one per frame.
            return m_NotifyItem.Count;
        }
    }

    /// <summary>
    /// 手動通知の有無
    /// </summary>
    public bool IsManualNotify
    {
        // When true, Update sends a notification only while IsPermissionNotify is also true. When
        // false, Update sends one every frame that the queue is not empty.
        private get;
        set;
    }

    /// <summary>
    /// リクエスト数
    /// </summary>
    public int RequestCount
    {
        get
        {
            // Counts only the children of the info transform that carry a cServerConnectItem, so
            // other objects under it are not counted as requests.
            int sCount = 0;
            // Walks direct children only; grandchildren are never inspected.
            for (int i = 0; i < this.m_pInfo.Transform.childCount; ++i)
            {
                var child = this.m_pInfo.Transform.GetChild(i);
                if (child == null) continue;
                if (child.GetComponent<cServerConnectItem>() == null) continue;
                sCount += 1;
            }
            return sCount;
        }
    }

    // Member Function
    public void Connect_NgWord( cMonoBehaviourEx obj,string check_string )
    {
        var type = eConnectType.NgWord;
        // The request body is built inside this callback, so nothing is serialized or sent until
        // Action_WaitDomainSetting invokes it. The closure captures the parameters and reads them
        // at that moment.
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // The sent text is the original string, one space, then its ConvertNGWord form, so
                // both forms travel in one field. For input "abc" the field is "abc " followed by
                // whatever ConvertNGWord returns for "abc".
                var arg = new cSendNgWord()
                {
                    check_string = check_string + " " +cGlobalData.ConvertNGWord(check_string)
                };
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    // Member Function
    public void Connect_DormitoryRetire( cMonoBehaviourEx obj,int[] ballplayers, int[] managers, int[] pro_ballplayers)
    {
        var type = eConnectType.DormitoryRetire;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // The arrays are captured by reference, so any change a caller makes to their
                // contents before the callback runs is what gets serialized.
                var arg = new cSendDormitoryRetire()
                {
                    ballplayers = ballplayers,
                    managers = managers,
                    pro_ballplayers = pro_ballplayers
                };
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    // Member Function
    public void Connect_DormitoryBallPlayerEdit( cMonoBehaviourEx obj,int change_mode, int id,cChangeParaNameInfo change_para_name,cChangeParaLooksInfo change_para_looks,cChangeParaMotionInfo change_para_motion,cChangeParaKyouka change_para_kyouka,bool lock_flag)
    {
        var type = eConnectType.DormitoryBallPlayerEdit;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // change_mode values 0 to 6 map to the server codes 101, 102, 103, 301, 302, 303
                // and 304. Any other value matches no case, so the callback sends nothing and no
                // request is made.
                switch (change_mode)
                {
                    // Each case sets only the field its mode needs, and the other parameters are
                    // ignored. lock_flag is used only in modes 0 and 3, where it is sent as 1 or
                    // 0.
                    case 0:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 101,
                                id = id,
                                lock_flg = lock_flag ? 1 : 0
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    // Mode 1 sends the id with change_para_kyouka under code 102; the name, looks
                    // and motion arguments are dropped.
                    case 1:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 102,
                                id = id,
                                change_para_kyouka = change_para_kyouka
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    // Mode 2 sends only the id under code 103.
                    case 2:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 103,
                                id = id,
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    case 3:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 301,
                                id = id,
                                lock_flg = lock_flag ? 1 : 0
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    // Modes 4, 5 and 6 each send one of the name, looks or motion objects under
                    // codes 302, 303 and 304. For example, mode 5 sends id and change_para_looks.
                    case 4:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 302,
                                id = id,
                                change_para_name = change_para_name
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    case 5:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 303,
                                id = id,
                                change_para_looks = change_para_looks
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;
                    case 6:
                        {
                            var arg = new cSendDormitoryBallPlayerEdit()
                            {
                                change_mode = 304,
                                id = id,
                                change_para_motion = change_para_motion
                            };
                            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                        }break;

                }
            }));
    }

    /// <summary>
    /// 総合TOP
    /// </summary>
    public void Connect_Sogo( cMonoBehaviourEx obj )
    {
        var type = eConnectType.Sogo;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // No request-specific fields are set here. Only the eConnectType tells this call
                // apart from the other template-based calls, because it selects the URL through
                // GetConnectURL.
                var arg = new cSendTemplate();
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /// <summary>
    /// ミッション情報取得要求
    /// </summary>
    public void Connect_MissionList( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MissionList;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                var arg = new cSendTemplate();
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /// <summary>
    /// ミッション情報要求
    /// </summary>
    public void Connect_MissionInfo( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MissionInfo;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                var arg = new cSendTemplate();
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /// <summary>
    /// ミッション受取要求
    /// </summary>
    public void Connect_MissionReceive( cMonoBehaviourEx obj,int mission_id )
    {
        var type = eConnectType.MissionReceive;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // The mission id is read from the closure when the callback runs and is the only
                // field sent.
                var arg = new cSendMissionReceive()
                {
                    mission_id = mission_id
                };
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /// <summary>
    /// インフォメーションリスト通信
    /// </summary>
    public void Connect_InformationList( cMonoBehaviourEx obj )
    {
        var type = eConnectType.InformationList;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                var arg = new cSendTemplate();
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /// <summary>
    /// インフォメーションオープン通信
    /// </summary>
    public void Connect_InformationOpen( cMonoBehaviourEx obj,int information_id )
    {
        var type = eConnectType.InformationOpen;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
            {
                // Sends the single information id passed by the caller.
                var arg = new cSendInformationOpen()
                {
                    information_id = information_id
                };
                this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
            }));
    }

    /* Adding Member */
    public void Connect_ClubDataSave( cMonoBehaviourEx obj )
    {
	    string trainingdata = "testtest";

        // Copies the club's progress state out of cGlobalData into a JSON-ready object. Lists and
        // manager data go through their own Json wrapper types via SetCharactorDataList,
        // SetJsonParameta and SetData instead of being assigned directly.
        cSendClubDataJson temp_club_json_data = new cSendClubDataJson();
        temp_club_json_data.draftCharData = new cCharactorDataListJson();
        temp_club_json_data.draftCharData.SetCharactorDataList(cGlobalData.draftCharData);
        temp_club_json_data.hasseiUpFlgKikan = cGlobalData.hasseiUpFlgKikan;
        temp_club_json_data.intaiManagerData = new cManagerCharDataJson.Parameta();
        temp_club_json_data.intaiManagerData.SetJsonParameta(cGlobalData.intaiManagerData);
        temp_club_json_data.managerEventId = cGlobalData.managerEventId;
        temp_club_json_data.nowEventId = cGlobalData.nowEventId;
        temp_club_json_data.managerEventCKind= cGlobalData.managerEventCKind;
        temp_club_json_data.scheduleY=cGlobalData.scheduleY;
        temp_club_json_data.scheduleM = cGlobalData.scheduleM;
        temp_club_json_data.scheduleW = cGlobalData.scheduleW;
        temp_club_json_data.gasshukuFlg = cGlobalData.gasshukuFlg;
        temp_club_json_data.taikaishutujoFlg = cGlobalData.taikaishutujoFlg;
        temp_club_json_data.renshusiaiFlg = cGlobalData.renshusiaiFlg;
        temp_club_json_data.kegaHoukokuFlg = cGlobalData.kegaHoukokuFlg;
        temp_club_json_data.keganinstr = cGlobalData.keganinstr;
        temp_club_json_data.taikaiResult = cGlobalData.taikaiResult;
        temp_club_json_data.senbatuFlg = cGlobalData.senbatuFlg;
        temp_club_json_data.victoryNatuCnt = cGlobalData.victoryNatuCnt;
        temp_club_json_data.victoryHaruCnt = cGlobalData.victoryHaruCnt;
        temp_club_json_data.victoryChainNatuCnt = cGlobalData.victoryChainNatuCnt;
        temp_club_json_data.victoryChainHaruCnt = cGlobalData.victoryChainHaruCnt;
        temp_club_json_data.victoryNoChainNatuCnt = cGlobalData.victoryNoChainNatuCnt;
        temp_club_json_data.victoryNoChainHaruCnt = cGlobalData.victoryNoChainHaruCnt;
        temp_club_json_data.eventBeforeFlg = cGlobalData.eventBeforeFlg;
        temp_club_json_data.eventAfterNum = cGlobalData.eventAfterNum;
        temp_club_json_data.eventABType = cGlobalData.eventABType;

        temp_club_json_data.keganinstr_tiyu = cGlobalData.keganinstr_tiyu;
        temp_club_json_data.tiyuCheckFlag = cGlobalData.tiyuCheckFlag;
        temp_club_json_data.trainingSinkouFlag = cGlobalData.trainingSinkouFlag;

        temp_club_json_data.shiaiResult = cGlobalData.shiaiResult;
        temp_club_json_data.eventName = cGlobalData.eventName;
        temp_club_json_data.randomEventName = cGlobalData.randomEventName;
        temp_club_json_data.kifuMoney = cGlobalData.kifuMoney;

        temp_club_json_data.senshuSentakuAfterFlg = cGlobalData.senshuSentakuAfterFlg;

        temp_club_json_data.getKizaiType = cGlobalData.getKizaiType;
        temp_club_json_data.getKizaiLevel = cGlobalData.getKizaiLevel;
        temp_club_json_data.lostKizaiStr = cGlobalData.lostKizaiStr;

        // The training settings list is wrapped the same way before serialization.
        temp_club_json_data.traSetJsonData = new cTrainingSettingListJson();
        temp_club_json_data.traSetJsonData.SetData(cGlobalData.trainingSettingList);

        // Serialized here, before the coroutine starts, so the saved data is a snapshot of
        // cGlobalData at call time. Changes made to cGlobalData before the request is actually
        // sent are not included.
        trainingdata = JsonMapper.ToJson(temp_club_json_data);

        var set_data = trainingdata;
        // Year, month and week are captured at the same moment, so they match the snapshot in
        // set_data and are also sent as separate fields beside it. With schedule 2, 4, 1, both the
        // JSON and the year, month and week fields carry 2, 4 and 1.
        var set_year = cGlobalData.scheduleY;
        var set_month = cGlobalData.scheduleM;
        var set_week = cGlobalData.scheduleW;
        var type = eConnectType.ClubDataSave;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // The club data travels as a JSON string inside the outer JSON body, so it is encoded
            // twice.
            var arg = new cSendClubDataSave
            {
                data = set_data,
                year = set_year,
                month = set_month,
                week = set_week
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_ClubDataLoad( cMonoBehaviourEx obj )
    {
        var type = eConnectType.ClubDataLoad;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_ClubSenbatuGet( cMonoBehaviourEx obj )
    {
        var type = eConnectType.ClubSenbatuGet;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_UniformEdit( cMonoBehaviourEx obj,string[] colordata,string headlogo,string chestlogo,int uniformlinetype,int pantslinetype,int head_font,int uniform_font,int uniform_direction )
    {
        var type = eConnectType.UniformEdit;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // colordata is captured by reference, so its contents at callback time are what gets
            // sent, nested inside editstatus.
            var arg = new cSendUniformEdit()
            {
                editstatus = new cEditStatus()
                {
                    colordata = colordata,
                    headlogo = headlogo,
                    chestlogo = chestlogo,
                    uniformlinetype = uniformlinetype,
                    pantslinetype = pantslinetype,
                    head_font = head_font,
                    uniform_font = uniform_font,
                    uniform_direction = uniform_direction
                }
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_DormitoryAppearanceEdit( cMonoBehaviourEx obj,int target_code,cEditMotion editmotion, cEditLooks editlooks)
    {
        var type = eConnectType.DormitoryAppearanceEdit;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // editmotion and editlooks are captured by reference and serialized only when the
            // callback runs.
            var arg = new cSendDormitoryAppearanceEdit()
            {
                target_code = target_code,
                editmotion = editmotion,
                editlooks = editlooks
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_UniformGet( cMonoBehaviourEx obj)
    {
        var type = eConnectType.UniformGet;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_MasterLevelMapList( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MasterLevelmap;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// マスターデータ要求
    /// </summary>
    public void Connect_MasterRarityList( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MasterRarity;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// モーション一覧
    /// </summary>
    public void Connect_MotionList( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MotionList;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_DormitoryManagerEdit( cMonoBehaviourEx obj,int id,bool lock_flag)
    {
        var type = eConnectType.DormitoryManagerEdit;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // The lock flag is sent as an int: true becomes 1 and false becomes 0.
            var arg = new cSendDormitoryManagerEdit()
            {
                id = id,
                lock_flg = lock_flag ? 1 : 0
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_MissionAttainment( cMonoBehaviourEx obj,int m_code )
    {
        var type = eConnectType.MissionAttainment;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // The caller's m_code is sent under the field name mission_code.
            var arg = new cSendMissionAttainment()
            {
                mission_code = m_code
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// クラブ練習試合対戦相手取得
    /// </summary>
    public void Connect_ClubPracticegameElect( cMonoBehaviourEx obj )
    {
        var type = eConnectType.ClubPracticegameElect;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// クラブ練習試合対戦相手登録
    /// </summary>
    public void Connect_ClubPracticegameEntry( cMonoBehaviourEx obj,int s_id )
    {
        var type = eConnectType.ClubPracticegameEntry;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            // The caller's s_id is sent under the field name school_id.
            var arg = new cSendClubPracticegameEntry()
            {
                school_id = s_id
            };
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// 監督メニューで全試合データを更新
    /// </summary>
    public void Connect_ClubSchoolrankUpdate( cMonoBehaviourEx obj )
    {
        var type = eConnectType.ClubSchoolrankUpdate;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    public void Connect_MaintenanceInfo( cMonoBehaviourEx obj )
    {
        var type = eConnectType.MaintenanceInfo;
        this.StartCoroutine(this.Action_WaitDomainSetting(type, () =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj, type, this.GetConnectURL(type), JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// コーチ情報一覧
    /// </summary>
    public void Connect_CoachList(cMonoBehaviourEx obj)
    {
        var type = eConnectType.CoachList;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// ビッグリーグ情報
    /// </summary>
    public void Connect_BigLeagueMain(cMonoBehaviourEx obj)
    {
        var type = eConnectType.BigLeagueMain;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// ビッグリーグ戦績情報
    /// </summary>
    public void Connect_BigLeagueRecord(cMonoBehaviourEx obj)
    {
        var type = eConnectType.BigLeagueRecord;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));

    }

    /// <summary>
    /// ビッグリーグ対戦相手読込
    /// </summary>
    public void Connect_BigLeagueOpponentList(cMonoBehaviourEx obj)
    {
        var type = eConnectType.BigLeagueOpponentList;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// ビッグリーグ対戦開始
    /// </summary>
    public void Connect_BigLeagueGameStart(cMonoBehaviourEx obj,cBigLeagueOpponentInfo op_info)
    {
        var type = eConnectType.BigLeagueGameStart;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            // 投手取得
            var pitcher = op_info.order.FirstOrDefault(x => (x.mainposition == 1));
            if(pitcher != null)
            {
                // Looks up the pitcher's appearance in teammember by matching the member id to the
                // order entry's charactorid.
                var source = op_info.teammember.FirstOrDefault(x => x.id.Equals(pitcher.charactorid));
                if(source != null)
                {
                    // Sends the opponent's identity plus the pitcher's face parts and rarity; no
                    // other team member's data is included.
                    var arg = new cSendBigLeagueGameStart()
                    {
                        opponent_user_id = op_info.user_id,
                        name = op_info.name,
                        rank = op_info.rank,
                        face_body = source.body,
                        face_eye = source.eye,
                        face_eyebro = source.eyebro,
                        face_nose = source.nose,
                        face_mouth = source.mouth,
                        face_ear = source.ear,
                        face_hair = source.hair,
                        face_skin = source.skin,
                        rarity = source.rare,
                    };
                    this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
                }
                else
                {
                    // Without a matching team member, no request is made, and the failure shows up
                    // only in the log.
                    Debug.LogError("[ERROR] cServerConnectSender => 投手がチームにいない為、通信予約ができませんでした。");
                }
            }
            else
            {
                Debug.LogError("[ERROR] cServerConnectSender => 投手のポジション設定がない為、通信予約ができませんでした。。");
            }
        }));

        // 対戦中は敗北で処理しておく
        cSystem.PrefMgr.SaveData.BattleResult = telvarenDefine.eWingFlag.Error;
        // The Error result is saved at once, before the callback runs, and stays saved even when
        // no request is sent for lack of a pitcher. Connect_BigLeagueGameEnd later overwrites it
        // with the real outcome.
        cSystem.PrefMgr.Save();
    }

    /// <summary>
    /// ビッグリーグ終了対戦
    /// </summary>
    public void Connect_BigLeagueGameEnd(cMonoBehaviourEx obj,telvarenDefine.eWingFlag win_flag,int own_result,int opponent_result,params cBigLeagueGameStartPlayerInfo[] pro_ballplayers)
    {
        var type = eConnectType.BigLeagueGameEnd;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            // result lists the own score first, then the opponent's, so scores 5 and 3 become [5,
            // 3]. pro_ballplayers is a params array, so a call with no players sends an empty
            // array.
            var arg = new cSendBigLeagueGameEnd()
            {
                win_flag = win_flag,
                result = new[]{own_result,opponent_result},
                pro_ballplayers = pro_ballplayers
            };
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));

        // Saved right away, before the request callback runs, and it replaces the Error value
        // stored when the game started.
        cSystem.PrefMgr.SaveData.BattleResult = win_flag;
        cSystem.PrefMgr.Save();
    }

    /// <summary>
    /// ビッグリーグランキング参加受付
    /// </summary>
    public void Connect_BigLeagueRankupEntry(cMonoBehaviourEx obj,bool entry_flag)
    {
        var type = eConnectType.BigLeagueRankupEntry;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            // The bool is sent as an int: true becomes 1 and false becomes 0.
            var arg = new cSendBigLeagueRankupEntry()
            {
                entry_flag = entry_flag ? 1 : 0
            };
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));
    }

    /// <summary>
    /// ビッグリーグランキング情報
    /// </summary>
    public void Connect_BigLeagueRanking(cMonoBehaviourEx obj)
    {
        var type = eConnectType.BigLeagueRanking;
        this.StartCoroutine(this.Action_WaitDomainSetting(type,() =>
        {
            var arg = new cSendTemplate();
            this.RequestConnectJson(obj,type,this.GetConnectURL(type),JsonMapper.ToJson(arg));
        }));
    }

    /* PRIVATE METHOD */

    /// <summary>
    /// 起動時処理(コンポーネント取得済み)
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Instantiates a copy of the ServerConnectSetting asset loaded from Resources, so runtime
        // changes to m_Setting do not alter the asset itself.
        this.m_Setting = GameObject.Instantiate<cServerConnectSetting>(Resources.Load<cServerConnectSetting>("Settings/ServerConnectSetting"));
        // TryParse leaves the field at 0 when the value is missing or is not a number. The
        // cooldown would then end on the first Update after it starts.
        float.TryParse(cSystem.GlobalDefine.GetValue("SERVER_ACCESS_TIMER"),out this.m_MultiAccessTimer);
        // Parsed as an unsigned code; a bad or missing value also gives 0.
        uint.TryParse(cSystem.GlobalDefine.GetValue("SERVER_MULTI_ACCESS_CODE"),out this.m_MultiAccessErrorCode);
        // Same rule: a value that fails to parse leaves the timeout at 0.
        float.TryParse(cSystem.GlobalDefine.GetValue("SERVER_TIME_OUT_TIME"),out this.m_TimeoutTime);

        LitJsonInitialize();
    }

    /// <summary>
    /// 開始処理(コンポーネント取得済み)
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // クールタイム中
        if (this.m_CurMultiAccessTimer != -1.0f)
        {
            this.m_CurMultiAccessTimer += cRealTime.DeltaTime;
            if (this.m_CurMultiAccessTimer >= this.m_MultiAccessTimer)
            {
                // Retries once the elapsed time reaches m_MultiAccessTimer. With a 3 second
                // setting, the retry fires on the first frame where the sum is at least 3. The
                // timer then returns to -1, so no second retry follows until a cooldown starts
                // again.
                this.RetryLastConnect();
                this.m_CurMultiAccessTimer = -1.0f;
            }
        }

        // 通知
        if (this.IsPermissionNotify || this.IsManualNotify == false)
        {
            // Runs when permission was granted or manual mode is off. In manual mode each send
            // uses up the permission, so one grant releases exactly one item.
            if (this.m_NotifyItem != null && this.m_NotifyItem.Count > 0)
            {
                // Cleared before the send, so in manual mode the next queued item waits for a new
                // grant.
                this.IsPermissionNotify = false;
                // Observers are cleared first, so only the queued item's own observer receives
                // this notification.
                this.ClearObserver();
                var item = this.m_NotifyItem[0];
                this.AttachObserver(this.m_NotifyItem[0].Observer);
                // The subject data is keyed by the item's Command and holds its Type, Argument and
                // IsConnect, in that order.
                this.m_pSubjectData.Add(item.Command,new object[] { item.Type,item.Argument,item.IsConnect });
                this.SendSubject();
                // Removed only after SendSubject, so the front item stays queued while it is sent.
                // With manual mode off, only one item is handled per frame, so three queued items
                // take three frames.
                this.m_NotifyItem.RemoveAt(0);
            }
        }
    }

    /* PRIVATE METHOD */
}
