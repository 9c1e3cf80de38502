/*
 * Turns each server reply for one connection into exactly one outgoing notification, and defines
 * the data classes the replies are read into. Notify handles the commands a cConnectionItem sends.
 * It rejects non-local URLs while offline, creates the request on ConnectBegin, passes error,
 * timeout and master-update events upward, and on ConnectFinished starts Action_Convert with the
 * reply's text, bytes and asset bundle. Action_Convert converts the reply and applies the common
 * header to shared system state (master flag, server time, resource version). It then picks one
 * outcome: master update, server error, app update, resource update or plain completion. It
 * records the outcome in m_pSubjectData and the m_FailedConnect and m_ConnectionFinished flags,
 * and calls SendSubject. The remaining classes are mostly property bags; cTeammemberInfo can also
 * be filled from another player type and turned into a character JSON parameter.
 */
using CielaSpike;
using Library.Common;
using Library.DesignPattern;
using Library.Log;
using Library.Xml;
using Veltetor.AssetBundle;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サーバ接続周りの管理クラス
/// </summary>
public partial class cServerConnectManager : cSingleton<cServerConnectManager>
{
    /// <summary>
    /// 1回分の接続処理
    /// </summary>
    private sealed partial class cServerConnectItem : cMonoBehaviourEx
    {
        /// <summary>
        /// 受信データを変換し、結果に応じた通知を送る
        /// </summary>
        private IEnumerator Action_Convert(eConnectType type, string text, byte[] bytes, AssetBundle assetBundle)
        {
            // The CielaSpike Thread Ninja switch moves the rest of this coroutine onto Unity's
            // main thread. Everything below touches scene state, system managers and possibly an
            // AssetBundle, which belong on that thread. JumpBack at the end returns to the
            // background thread.
            yield return Ninja.JumpToUnity;

            // The converter receives the type plus an array packed in the fixed order text, bytes,
            // asset bundle. Whatever object it returns is also what ConnectFinished carries on the
            // success paths.
            object cnv = m_Convert(type, new object[] { text, bytes, assetBundle });
            // Only cReceiveItem results get header and error handling. Any other result, including
            // null, skips straight to the plain ConnectFinished branch at the bottom.
            cReceiveItem item = cnv as cReceiveItem;
            if (item != null)
            {
                cGlobalData.AddDebugStr("cnv != null");
                // Starts false and only the version loop below can set it. So a missing, equal or
                // older app_version never triggers the app update branch.
                bool isNewAppVersion = false;
                if (item.common != null)
                {
                    // The master flag is written only when the preference manager, its user data
                    // and its save data all exist; otherwise IsUpdateMaster keeps its previous
                    // value.
                    if (cSystem.PrefMgr != null && cSystem.PrefMgr.UserData != null && cSystem.PrefMgr.SaveData != null)
                    {
                        // True when nothing has been saved for the master, or when the server is
                        // ahead. For example, saved LatestMasterVersion 12 with master_version 13
                        // gives true, while 12 or 11 gives false.
                        cSystem.PrefMgr.UserData.IsUpdateMaster = cSystem.PrefMgr.SaveData.Master == null || item.common.master_version > cSystem.PrefMgr.SaveData.Master.LatestMasterVersion;
                    }

                    // An empty or missing server_time leaves the current server clock untouched.
                    if (!string.IsNullOrEmpty(item.common.server_time))
                    {
                        cSystem.SetServerTime(item.common.server_time);
                    }

                    // Zero is treated as "no asset version sent", so ResourceVersion keeps its old
                    // value instead of being reset to 0.
                    if (item.common.asset_version != 0L)
                    {
                        cSystem.AssetBundleMgr.ResourceVersion = item.common.asset_version;
                    }

                    // アプリのバージョン比較
                    if (!string.IsNullOrEmpty(item.common.app_version)
                        && !item.common.app_version.Equals(cSystem.ApplicationVersion)
                        && cSystem.SceneCtrl != null
                        && cSystem.SceneCtrl.Scene != null
                        && !(cSystem.SceneCtrl.Scene is cSceneTransition))
                    {
                        // Both versions are split into segments and compared left to right until
                        // the first difference, which alone decides newer or older. Example:
                        // segments {"1","2","9"} now against {"1","3","0"} from the server match
                        // at index 0, differ at index 1 with 3 > 2, so isNewAppVersion becomes
                        // true. The check is skipped during a cSceneTransition or when no scene
                        // exists.
                        string[] nowVersion = cVersionCheck.ConvertCompareInteger(cSystem.ApplicationVersion);
                        string[] getVersion = cVersionCheck.ConvertCompareInteger(item.common.app_version);
                        // Only the common prefix is compared, so extra trailing segments on either
                        // side are ignored. Example: "1.2" against "1.2.1" compares two equal
                        // segments and finds no update.
                        int len = Mathf.Min(nowVersion.Length, getVersion.Length);
                        for (int i = 0; i < len; i++)
                        {
                            int now;
                            // int.TryParse yields 0 for a segment that does not parse, so such a
                            // segment compares as 0 rather than aborting the check.
                            int.TryParse(nowVersion[i], out now);
                            int latest;
                            int.TryParse(getVersion[i], out latest);
                            if (latest != now)
                            {
                                isNewAppVersion = latest > now;
                                break;
                            }
                        }
                    }
                }

                // An error in the reply takes priority over the app update and resource update
                // checks. The header values above have still been applied by this point.
                if (item.error != null)
                {
                    cGlobalData.AddDebugStr("エラーコード系");
                    // Code 303 is handled as a master update with the same { type, false } payload
                    // as the resource update branch. The call is marked finished and is not marked
                    // failed.
                    if (item.error.code == 303)
                    {
                        cGlobalData.AddDebugStr("マスター更新系");
                        m_pSubjectData.Add(telvarenDefine.eSendType.MasterUpdate, new object[] { m_Type, false });
                        m_ConnectionFinished = true;
                    }
                    else
                    {
                        // The payload slots are type, message, message, false, code and title, the
                        // same layout as the transport-level ServerError in Notify.
                        m_pSubjectData.Add(telvarenDefine.eSendType.ServerError, new object[] { m_Type, item.error.message, item.error.message, false, item.error.code, item.error.title });
                        m_FailedConnect = true;
                        // Codes that ServerMgr lists as exception codes are marked failed but
                        // m_ConnectionFinished is not set here. Every other error code sets both
                        // flags.
                        if (!cSystem.ServerMgr.IsExceptionErrorCode(item.error.code))
                        {
                            m_ConnectionFinished = true;
                        }
                    }
                }
                else if (isNewAppVersion)
                {
                    cGlobalData.AddDebugStr("アプリ更新系");
                    m_pSubjectData.Add(telvarenDefine.eSendType.AppUpdate, new object[] { m_Type });
                    m_ConnectionFinished = true;
                }
                else if (cSystem.DatabaseMgr != null
                    && item.common != null
                    && item.common.asset_version != 0L
                    && (long)cSystem.DatabaseMgr.GetAssetBundleManifestVersion() != item.common.asset_version
                    && cSystem.DatabaseMgr.GetAssetBundleManifestVersion() != 0UL
                    && cSystem.SceneCtrl != null
                    && cSystem.SceneCtrl.Scene != null
                    && !(cSystem.SceneCtrl.Scene is cSceneTransition)
                    && !(cSystem.SceneCtrl.Scene is cSceneTitle))
                {
                    cGlobalData.AddDebugStr("リソース更新系");
                    cGlobalData.AddDebugStr("item.common.asset_version:" + item.common.asset_version);
                    cGlobalData.AddDebugStr("cSystem.DatabaseMgr.GetAssetBundleManifestVersion():" + cSystem.DatabaseMgr.GetAssetBundleManifestVersion());
                    // A resource version mismatch is reported with the same MasterUpdate command
                    // and payload as error code 303.
                    m_pSubjectData.Add(telvarenDefine.eSendType.MasterUpdate, new object[] { m_Type, false });
                    m_ConnectionFinished = true;
                }
                else
                {
                    cGlobalData.AddDebugStr("エラー無し");
                    // The normal success path passes the whole converted object to listeners.
                    m_pSubjectData.Add(telvarenDefine.eSendType.ConnectFinished, new object[] { cnv });
                    m_ConnectionFinished = true;
                }
            }
            else
            {
                cGlobalData.AddDebugStr("cnv == null");
                m_pSubjectData.Add(telvarenDefine.eSendType.ConnectFinished, new object[] { cnv });
                m_ConnectionFinished = true;
            }

            // Each branch above adds exactly one command, so a single SendSubject delivers it.
            SendSubject();

            yield return Ninja.JumpBack;
        }

        /// <summary>
        /// 接続アイテムからの通知を受け取る
        /// </summary>
        public override bool Notify(cMonoBehaviourEx subject)
        {
            // Only notifications from a cConnectionItem that carry subject data are inspected.
            // Other subjects fall through to the error check and base.Notify.
            if (subject != null && subject.SubjectData != null && subject is cConnectionItem)
            {
                // All queued commands are handled in order, so one notification can, for example,
                // validate and then begin a request.
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.ConnectValidate:
                            // オフライン時はローカルの読み込み以外を止める
                            if (cSystem.GetInternetRechability() == NetworkReachability.NotReachable
                                && m_Url.IndexOf(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache)) == -1
                                && m_Url.IndexOf(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.StreamingAssets)) == -1)
                            {
                                // Returning false leaves Notify at once. Later commands in the
                                // same batch, CheckNotifyConnectError and base.Notify are all
                                // skipped. A URL containing the Cache or StreamingAssets directory
                                // path still passes while offline.
                                return false;
                            }
                            break;

                        case telvarenDefine.eSendType.ConnectBegin:
                            cConnectionItem connection = subject as cConnectionItem;
                            connection.CreateWWW(m_Url, m_SendData);
                            break;

                        case telvarenDefine.eSendType.ConnectFinished:
                            WWW www = subject.SubjectData[i].Argument[0] as WWW;
                            // Action_Convert starts by jumping to the Unity thread, so conversion
                            // and notification happen there however ThreadMgr starts it.
                            cSystem.ThreadMgr.Play(Action_Convert(m_Type, www.text, www.bytes, www.assetBundle), null, false);
                            break;

                        case telvarenDefine.eSendType.ConnectError:
                            // Connection errors and timeouts mark the call failed but do not set
                            // m_ConnectionFinished. They forward the type and URL upward at once.
                            m_FailedConnect = true;
                            m_pSubjectData.Add(telvarenDefine.eSendType.ConnectError, new object[] { m_Type, m_Url });
                            SendSubject();
                            break;

                        case telvarenDefine.eSendType.ConnectTimeOut:
                            m_FailedConnect = true;
                            m_pSubjectData.Add(telvarenDefine.eSendType.ConnectTimeOut, new object[] { m_Type, m_Url });
                            SendSubject();
                            break;

                        case telvarenDefine.eSendType.ServerError:
                            m_FailedConnect = true;
                            // A transport-level server error carries no message, title or code, so
                            // empty strings, false and zero fill the same slots used by the detailed
                            // ServerError above.
                            m_pSubjectData.Add(telvarenDefine.eSendType.ServerError, new object[] { m_Type, string.Empty, string.Empty, false, 0, string.Empty });
                            SendSubject();
                            break;

                        // A master update raised by the connection item is passed on with the same
                        // { type, false } payload Action_Convert uses.
                        case telvarenDefine.eSendType.MasterUpdate:
                            m_pSubjectData.Add(telvarenDefine.eSendType.MasterUpdate, new object[] { m_Type, false });
                            SendSubject();
                            break;
                    }
                }
            }

            // This check runs for every subject, whether or not it was a cConnectionItem. A false
            // result stops the notification before base.Notify.
            if (!telvarenUtility.CheckNotifyConnectError(subject, null, false, null, null))
            {
                return false;
            }

            return base.Notify(subject);
        }
    }

    /// <summary>
    /// 受信させるデータ情報
    /// </summary>
    public class cReceiveItem
    {
        /// <summary>
        /// Action_Convert reads app_version, asset_version, master_version and server_time from
        /// this header. An asset_version of 0 counts as absent. status and change_date_flag are not
        /// read in this code.
        /// </summary>
        public sealed class cCommonInfo
        {
            public string app_version { get; private set; }
            public long asset_version { get; private set; }
            public long master_version { get; private set; }
            public string server_time { get; private set; }
            public string status { get; private set; }
            public int change_date_flag { get; private set; }
        }

        /// <summary>
        /// Action_Convert uses code to choose between the master update path (303) and the server
        /// error path, and forwards message and title. debug and type are not read here.
        /// </summary>
        public sealed class cErrorInfo
        {
            public sealed class cDebugInfo
            {
                public sealed class cValidation
                {
                    public string session_id { get; private set; }
                }

                public sealed class cException
                {
                    public int code { get; private set; }
                    public string file { get; private set; }
                    public int line { get; private set; }
                    public string message { get; private set; }
                    public string trace { get; private set; }
                }

                public cValidation validation { get; private set; }
                public cException exception { get; private set; }
            }
            public string title { get; private set; }
            public string message { get; private set; }
            public int code { get; private set; }
            public cDebugInfo debug { get; private set; }
            public int type { get; private set; }
        }

        /// <summary>
        /// The constructor sets nothing, so common and error stay null until they are assigned. A
        /// null common skips every header check, and a null error means no error path.
        /// </summary>
        public cReceiveItem()
        {
        }

        /// <summary>
        /// Both setters are protected, so only this class or subclasses can assign the header and
        /// error parts.
        /// </summary>
        public cCommonInfo common { get; protected set; }
        public cErrorInfo error { get; protected set; }
    }

    public sealed class cResourceInfo
    {
        public string asset_bundle_name { get; private set; }
        public string asset_name { get; private set; }
        public string sprite_name { get; private set; }

        /// <summary>
        /// A new cSubAssetBundleInfo is built on every read from the three name properties.
        /// Changing the result does not affect this object.
        /// </summary>
        public telvarenDefine.cSubAssetBundleInfo AssetBundleInfo
        {
            get { return new telvarenDefine.cSubAssetBundleInfo(asset_bundle_name,asset_name,sprite_name); }
        }
    }

    public class cIdName
    {
        public int id { get; protected set; }
        public string name { get; protected set; }
    }

    /// <summary>
    /// Adds a count to the id and name pair of cIdName.
    /// </summary>
    public class cIdNameNum : cIdName
    {
        public int num { get; protected set; }
    }

    public sealed class cAppInfo
    {
        public string Latest { get; private set; }
        public string Store { get; private set; }
    }

    public class cFriendUserInfo
    {
        public sealed class cMyManagerInfo
        {
            public int id { get; private set; }
            public string rare { get; private set; }
            public string kind { get; private set; }
            public int fuku { get; private set; }
        }

        public int user_id { get; protected set; }
        public string name { get; protected set; }
        public string school_name { get; protected set; }
        public int level { get; protected set; }
        public string comment { get; protected set; }
        public string login_recode { get; protected set; }
        public cMyManagerInfo mymanager { get; protected set; }
    }

    public sealed class cBallPlayerInfo
    {
        public int body { get; private set; }
        public int eye { get; private set; }
        public int eyebro { get; private set; }
        public int nose { get; private set; }
        public int mouth { get; private set; }
        public int ear { get; private set; }
        public int hair { get; private set; }
        public int skin { get; private set; }
    }

    public sealed class cManagerInfo
    {
        public string kind { get; private set; }
        public int fuku { get; private set; }
    }

    public sealed class cBigLeagueRewardInfo
    {
        public cResourceInfo icon_resource { get; private set; }
        public cBallPlayerInfo ballplayer_appearance { get; private set; }
        public cManagerInfo manager_appearance { get; private set; }
        public int num { get; private set; }
        public string name { get; private set; }
    }

    /// <summary>
    /// Extends the base player with a starting level and money. Only lvstart is carried into the
    /// JSON parameter.
    /// </summary>
    public sealed class cJidouPlayerInfo : cReceiveUnitList.cResultInfo.cPlayerBase
    {
        public int lvstart { get; private set; }
        public int money { get; private set; }

        /// <summary>
        /// JSON用データ作成
        /// </summary>
        /// <returns></returns>
        public cCharactorDataJson.Parameta SetJsonParametaJidou()
        {
            // The base class builds the parameter first. Lvstart is then overwritten with this
            // object's value, and money is not copied.
            cCharactorDataJson.Parameta pParam = base.SetJsonParameta();
            pParam.Lvstart = this.lvstart;
            return pParam;
        }
    }

    public sealed class cJidouManagerInfo : cReceiveUnitList.cResultInfo.cManagerBase
    {
        public int lvstart { get; private set; }
        public int money { get; private set; }
        /// <summary>
        /// JSON用データ作成
        /// </summary>
        /// <returns></returns>
        public cManagerCharDataJson.Parameta SetJsonParametaJidou()
        {
            // Same pattern as the player version: the base parameter with Lvstart replaced, and
            // money left out.
            cManagerCharDataJson.Parameta pParam = base.SetJsonParameta();
            pParam.Lvstart = this.lvstart;
            return pParam;
        }
    }

    public sealed class cMoneyInfo
    {
        public int id { get; private set; }
        public int money { get; private set; }
    }

    public sealed class cBigLeagueOpponentInfo
    {
        public int user_id { get; private set; }
        public int prefecture { get; private set; }
        public string school_name { get; private set; }
        public string name { get; private set; }
        public string rank { get; private set; }
        public int win_num { get; private set; }
        public int lose_num { get; private set; }
        /// <summary>
        /// The order, team member and edit status data for a league opponent arrive together in
        /// this one object.
        /// </summary>
        public cOrderInfo[] order { get; private set; }
        public cTeammemberInfo[] teammember { get; private set; }
        public cEditStatus editstatus { get; private set; }
    }

    public sealed class cOrderInfo : cIdName, System.ICloneable
    {
        /// <summary>
        /// Unlike most classes here these setters are public, so order entries can be edited after
        /// receipt. Clone then gives an independent copy to edit.
        /// </summary>
        public int charactorid { get; set; }
        public int battingorder { get; set; }
        public int mainposition { get; set; }

        public object Clone()
        {
            // MemberwiseClone is shallow, but every field added here is an int and the inherited
            // name is an immutable string. Changing a copy's fields therefore never changes the
            // original.
            return this.MemberwiseClone();
        }
    }

    public sealed class cTeammemberInfo : cIdName, System.ICloneable
    {
        public int id { get; private set; }
        public int sotaiid { get; private set; }
        public string familyname { get; private set; }
        public string name { get; private set; }
        public string familynamey { get; private set; }
        public string namey { get; private set; }
        public string rare { get; private set; }
        public int number { get; private set; }
        /// <summary>
        /// number has a private setter, so this method is the only way for outside code to change
        /// the jersey number after receipt.
        /// </summary>
        public void SetNumber(int _num)
        {
            number = _num;
        }

        public int tension { get; private set; }
        public int year { get; private set; }
        public bool injury { get; private set; }
        public int injuryweek { get; private set; }
        public int battingdominant { get; private set; }
        public int pitchingdominant { get; private set; }
        public int[] pitchingmotion { get; private set; }
        public int[] battingmotion { get; private set; }
        public int mainposition { get; private set; }
        public int pitchtype { get; private set; }
        public int basepow { get; private set; }
        public int basetec { get; private set; }
        public int baserun { get; private set; }
        public int basefst { get; private set; }
        public int basebrk { get; private set; }
        public int basesta { get; private set; }
        public int maxpow { get; private set; }
        public int maxtec { get; private set; }
        public int maxrun { get; private set; }
        public int maxfst { get; private set; }
        public int maxbrk { get; private set; }
        public int maxsta { get; private set; }
        public int typeblk1 { get; private set; }
        public int typeblk2 { get; private set; }
        public int typeblk3 { get; private set; }
        public int skill { get; private set; }
        public int finisher { get; private set; }
        public int body { get; private set; }
        public int eye { get; private set; }
        public int eyebro { get; private set; }
        public int nose { get; private set; }
        public int mouth { get; private set; }
        public int ear { get; private set; }
        public int hair { get; private set; }
        public int skin { get; private set; }
        public int grab { get; private set; }
        public int equip { get; private set; }
        public int lvunit { get; private set; }
        public int lvpow { get; private set; }
        public int lvtec { get; private set; }
        public int lvrun { get; private set; }
        public int lvfst { get; private set; }
        public int lvbrk { get; private set; }
        public int lvsta { get; private set; }
        public int lvblk1 { get; private set; }
        public int lvblk2 { get; private set; }
        public int lvblk3 { get; private set; }
        public int lvstart { get; private set; }
        public int lvskill { get; private set; }
        public int lvfinisher { get; private set; }
        public int exppow { get; private set; }
        public int exptec { get; private set; }
        public int exprun { get; private set; }
        public int expfst { get; private set; }
        public int expbrk { get; private set; }
        public int expsta { get; private set; }
        public int recbats { get; private set; }
        public int rechit { get; private set; }
        public int rechomerun { get; private set; }
        public int recaverage { get; private set; }
        public int recpitchcount { get; private set; }
        public int recearnedrun { get; private set; }
        public bool npc { get; private set; }
        public bool charlock { get; private set; }

        /// <summary>
        /// JSONにデータしたやつ
        /// </summary>
        /// <returns></returns>
        public cCharactorDataJson.Parameta SetJsonParameta()
        {
            // Builds a fresh parameter from this member's identity, appearance, base, max, level
            // and experience values.
            cCharactorDataJson.Parameta pParam = new cCharactorDataJson.Parameta();
            pParam.Id = this.id;
            pParam.sotaiId = this.sotaiid;
            pParam.Familyname = this.familyname;
            pParam.Name = this.name;
            pParam.FamilynameY = this.familynamey;
            pParam.NameY = this.namey;
            pParam.Rare = this.rare;
            pParam.Number = this.number;
            // Strength is always written as 0 and is not taken from any field here.
            pParam.Strength = 0;
            pParam.Tension = this.tension;
            pParam.Year = this.year;
            pParam.Injury = this.injury;
            pParam.InjuryWeek = this.injuryweek;
            pParam.Pittingdominant = this.pitchingdominant;
            pParam.Battingdominant = this.battingdominant;
            pParam.Pitchingmotion = this.pitchingmotion;
            pParam.Battingmotion = this.battingmotion;
            pParam.Mainposition = this.mainposition;
            pParam.Pitchtype = this.pitchtype;
            pParam.Basepow = this.basepow;
            pParam.Basetec = this.basetec;
            pParam.Baserun = this.baserun;
            pParam.Basefst = this.basefst;
            pParam.Basebrk = this.basebrk;
            pParam.Basesta = this.basesta;
            pParam.Maxpow = this.maxpow;
            pParam.Maxtec = this.maxtec;
            pParam.Maxrun = this.maxrun;
            pParam.Maxfst = this.maxfst;
            pParam.Maxbrk = this.maxbrk;
            pParam.Maxsta = this.maxsta;
            pParam.Typeblk1 = this.typeblk1;
            pParam.Typeblk2 = this.typeblk2;
            pParam.Typeblk3 = this.typeblk3;
            pParam.Skill = this.skill;
            pParam.Finisher = this.finisher;
            pParam.Body = this.body;
            pParam.Eye = this.eye;
            pParam.Eyebro = this.eyebro;
            pParam.Nose = this.nose;
            pParam.Mouth = this.mouth;
            pParam.Ear = this.ear;
            pParam.Hair = this.hair;
            pParam.Skin = this.skin;
            pParam.Grab = this.grab;
            pParam.Equip = this.equip;
            pParam.Lvunit = this.lvunit;
            pParam.Lvpow = this.lvpow;
            pParam.Lvtec = this.lvtec;
            pParam.Lvrun = this.lvrun;
            pParam.Lvfst = this.lvfst;
            pParam.Lvbrk = this.lvbrk;
            pParam.Lvsta = this.lvsta;
            pParam.Lvblk1 = this.lvblk1;
            pParam.Lvblk2 = this.lvblk2;
            pParam.Lvblk3 = this.lvblk3;
            pParam.Lvstart = this.lvstart;
            pParam.Lvskill = this.lvskill;
            pParam.Lvfinisher = this.lvfinisher;
            pParam.Exppow = this.exppow;
            pParam.Exprun = this.exprun;
            pParam.Exptec = this.exptec;
            pParam.Expfst = this.expfst;
            pParam.Expbrk = this.expbrk;
            pParam.Expsta = this.expsta;
            // The stored record values (recbats through recearnedrun) are not copied. The
            // parameter's record, current game and bonus counters all start at 0.
            pParam.Recbats = 0;
            pParam.Rechit = 0;
            pParam.Rechomerun = 0;
            pParam.Recaverage = 0;
            pParam.Recpitchcount = 0;
            pParam.Recearnedrun = 0;
            pParam.Nowbatscount = 0;
            pParam.Nowpitchcount = 0;
            pParam.Nowhitcount = 0;
            pParam.Nowearnedrun = 0;
            pParam.Nowhomeruncount = 0;
            pParam.Bonushit = 0;
            pParam.Bonus2hit = 0;
            pParam.Bonus3hit = 0;
            pParam.Bonushome = 0;
            pParam.Bonuspoint = 0;
            pParam.Bonusout = 0;
            pParam.Bonusstrike = 0;
            pParam.Bonusrun = 0;
            pParam.Bonusnohit = 0;
            // npc and charlock are copied as they are, so the lock state survives the conversion.
            pParam.Npc = this.npc;
            pParam.CharLock = this.charlock;
            return pParam;
        }

        public object Clone()
        {
            // Shallow copy: the pitchingmotion and battingmotion arrays are shared between the
            // copy and the original. Changing an element in one shows in the other.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Overwrites every property from a cProPlayerInfo. Any previous value of this object is
        /// lost, including a number set through SetNumber.
        /// </summary>
        public void Set(cReceiveUnitList.cResultInfo.cProPlayerInfo data)
        {
            this.id = data.id;
            this.sotaiid = data.sotaiid;
            this.familyname = data.familyname;
            this.name = data.name;
            this.familynamey = data.familynamey;
            this.namey = data.namey;
            this.rare = data.rare;
            // number, tension, year, injury and injuryweek do not come from the source. They are
            // reset to 0 or false for every call.
            this.number = 0;
            this.tension = 0;
            this.year = 0;
            this.injury = false;
            this.injuryweek = 0;
            // The source's dominant hand, position and pitch type values are cast to int for
            // storage here.
            this.battingdominant = (int)data.battingdominant;
            this.pitchingdominant = (int)data.pitchingdominant;
            // The motion arrays are assigned by reference, so this object and the source share the
            // same arrays.
            this.battingmotion = data.battingmotion;
            this.pitchingmotion = data.pitchingmotion;
            this.mainposition = (int)data.mainposition;
            this.pitchtype = (int)data.pitchtype;
            this.basepow = data.basepow;
            this.basetec = data.basetec;
            this.baserun = data.baserun;
            this.basefst = data.basefst;
            this.basebrk = data.basebrk;
            this.basesta = data.basesta;
            this.maxpow = data.maxpow;
            this.maxtec = data.maxtec;
            this.maxrun = data.maxrun;
            this.maxfst = data.maxfst;
            this.maxbrk = data.maxbrk;
            this.maxsta = data.maxsta;
            this.typeblk1 = data.typeblk1;
            this.typeblk2 = data.typeblk2;
            this.typeblk3 = data.typeblk3;
            this.skill = data.skill;
            this.finisher = data.finisher;
            this.body = data.body;
            this.eye = data.eye;
            this.eyebro = data.eyebro;
            this.nose = data.nose;
            this.mouth = data.mouth;
            this.ear = data.ear;
            this.hair = data.hair;
            this.skin = data.skin;
            this.grab = data.grab;
            this.equip = data.equip;
            this.lvunit = data.lvunit;
            this.lvpow = data.lvpow;
            this.lvtec = data.lvtec;
            this.lvrun = data.lvrun;
            this.lvfst = data.lvfst;
            this.lvbrk = data.lvbrk;
            this.lvsta = data.lvsta;
            this.lvblk1 = data.lvblk1;
            this.lvblk2 = data.lvblk2;
            this.lvblk3 = data.lvblk3;
            // lvstart is always reset to 0 here. Unlike the record values, lvstart is not copied
            // from the source.
            this.lvstart = 0;
            this.lvskill = data.skill;
            this.lvfinisher = data.finisher;
            this.exppow = data.exppow;
            this.exptec = data.exptec;
            this.exprun = data.exprun;
            this.expfst = data.expfst;
            this.expbrk = data.expbrk;
            this.expsta = data.expsta;
            // The record values are copied into this object, although SetJsonParameta later writes
            // zeros in their place.
            this.recbats = data.recbats;
            this.rechit = data.rechit;
            this.rechomerun = data.rechomerun;
            this.recaverage = data.recaverage;
            this.recpitchcount = data.recpitchcount;
            this.recearnedrun = data.recearnedrun;
            this.npc = data.npc;
            this.charlock = data.charlock;
        }
    }

    public sealed class cMasterMachineInfo
    {
        public int machine_id { get; private set; }
        public string name { get; private set; }
        public string description { get; private set; }
        public telvarenDefine.eTrainingEffectType effect_type { get; private set; }
        public int effect_rise { get; private set; }
        public int level { get; private set; }
        public int price { get; private set; }
        public int resale_price { get; private set; }
    }

    public sealed class cMasterItemInfo
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public string description { get; private set; }
        public int type { get; private set; }
        public int effect { get; private set; }
        public int value { get; private set; }
        public cResourceInfo icon_resource { get; private set; }
    }

    public sealed class cMasterSkillInfo
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public string description { get; private set; }
        public int type { get; private set; }
        public int situation { get; private set; }
        public int uppow { get; private set; }
        public int uptec { get; private set; }
        public int uprun { get; private set; }
        public int upfst { get; private set; }
        public int upbrk { get; private set; }
        public int upsta { get; private set; }
        public int upuse { get; private set; }
    }

    public sealed class cMasterFinisherInfo
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public int type { get; private set; }
        public int use { get; private set; }
        public int attribute { get; private set; }
        public int probability { get; private set; }
        public int effect { get; private set; }
        public int value { get; private set; }
        public int turn { get; private set; }
        public cResourceInfo resource { get; private set; }
        public string description { get; private set; }
    }

    public sealed class cMasterMissionsInfo
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public int missiontype { get; private set; }
        public string description { get; private set; }
        public string reward { get; private set; }
        public int target { get; private set; }
    }

    public sealed class cMasterHelpInfo
    {
        public sealed class cHelpInfo
        {
            public string title { get; private set; }
            public string detail { get; private set; }
        }

        public string group_title { get; private set; }
        public cHelpInfo[] helps { get; private set; }
    }

    public sealed class cMasterLevelMapInfo
    {
        /// <summary>
        /// cLevelMapsクラスのデータに、プレイヤー、スタッフそれぞれに分割された情報を持つクラス
        /// </summary>
        public sealed class cLevelListData
        {
            /// <summary>
            /// プレイヤー情報
            /// </summary>
            public List<cLevelData> ballplayerList { get; private set; }
            /// <summary>
            /// スタッフ情報
            /// </summary>
            public List<cLevelData> managerList { get; private set; }

            /// <summary>
            /// 宣言されていないリストを初期化してクリアする
            /// </summary>
            public void init()
            {
                // A list is created only if missing, and both lists are then cleared. After init
                // both are non-null and empty, and calling it again is harmless.
                if (this.ballplayerList == null)
                {
                    this.ballplayerList = new List<cLevelData>();
                }

                if (this.managerList == null)
                {
                    this.managerList = new List<cLevelData>();
                }

                this.ballplayerList.Clear();
                this.managerList.Clear();
            }
        }

        public sealed class cLevelData
        {
            public string rare { get; private set; }
            public int lv { get; private set; }
            public int total_exp { get; private set; }
        }

        public sealed class cLevelMaps
        {
            /// <summary>
            /// The player and staff level tables are separate arrays of the same cLevelData type.
            /// Each row gives a rarity, a level and the total experience for that level.
            /// </summary>
            public cLevelData[] ballplayer { get; private set; }
            public cLevelData[] manager { get; private set; }
        }

        public cLevelMaps levelmaps { get; private set; }
    }

    public sealed class cMasterRarityInfo
    {
        /// <summary>
        /// excite_rare.ymlのballplayerとmanagerデータを持つクラス
        /// </summary>
        public sealed class cRarity
        {
            /// <summary>
            /// Players and staff share cRarityData. Each row gives a rarity's level cap and its
            /// base experience and price values.
            /// </summary>
            public cRarityData[] ballplayer { get; private set; }
            public cRarityData[] manager { get; private set; }
        }

        /// <summary>
        /// excite_rareのballplayerとmanagerのデータは同じ型
        /// </summary>
        public sealed class cRarityData
        {
            public string rare { get; private set; }
            public int maxlv { get; private set; }
            public int base_exp { get; private set; }
            public int base_price { get; private set; }
        }

        public cRarity rarities { get; private set; }
    }

    public sealed partial class cMasterConstInfo
    {
        // 敵側要素
        public int exp_red_value { get; private set; }
        public int exp_pink_value { get; private set; }

        // プレイヤー側要素
        public int hissatu_multi_flag { get; private set; }
        public int sositu_base { get; private set; }
        public int sositu_up_value { get; private set; }

        // 練習側要素
        public int training_recover_hp_base { get; private set; }                 // 練習で回復するHPの基本値
        public int training_base_exp_ballplayer { get; private set; }  // 選手が加算されるベース経験値
        public int training_base_exp_manager { get; private set; }    // スタッフが加算されるベース経験値
        public int ad_no { get; private set; }                                    //広告No
        public int dormitory_resale_factor { get; private set; }    // 購入した価格に対して、売却時に戻ってくるPercentage
        public int start_training_consume_kp { get; private set; }                // 練習1回開始する必要な気合
        public int training_kiai_consume_base { get; private set; }               // 練習で消費される気合いの基本値
        public int initial_max_kp { get; private set; }                           // 最大気合いの初期値
        public int extend_kp_val { get; private set; }                            // 気合ドリンクで拡張するときの値
        public int dmm_support_androidapi_min { get; private set; }
        public int dmm_support_androidapi_max { get; private set; }
        public int school_level_require_exp_a { get; private set; }               // 学校レベルアップに必要な経験値の初期値
        public int school_level_require_exp_diff { get; private set; }            // 学校レベルアップに必要な経験値の増加値
        public int initial_money { get; private set; }                            // 初期金額
        public int initial_diamond_free { get; private set; }
        public int composition_cost_per_level { get; private set; }               // 強化時にかかるレベル単位のコスト（value * lv（※レベル0は0として成立させる））
        public int bigleague_rankup_limit_sec { get; private set; }
        /// <summary>
        /// The server sends this value as one configuration property among the many in this class.
        /// </summary>
        public int diamond_cost_for_recovery_bp { get; private set; }             // ダイヤを使用したBP回復では、何BP回復するごとに値段が上昇するか
        public int bigleague_weekly_bonus_check_day_num { get; private set; }     // 大リーグ週次ボーナスの集計開始日（DayOfWeek値）
        public int rdmevent_charactor { get; private set; }     //燈子さんイベント発生確率
        public int rdmevent_charactorUp { get; private set; }     //燈子さんイベント発生確率（早回し）
        public int rdmevent_exclamation { get; private set; }     //校長イベント発生確率
        public int _managerevent1 { get; private set; }     //確率
        public int _managerevent2 { get; private set; }     //確率
        public int _managerevent3 { get; private set; }     //確率
        public int _managerevent_RARE1 { get; private set; }     //一番低い確率
        public int _managerevent_RARE2 { get; private set; }     //一番高い確率
        public int _hissatuwazashutoku { get; private set; }     //確率
        public int hanyou_kouchouevent1 { get; private set; }   //1と
        public int hanyou_kouchouevent2 { get; private set; }   //2の確率が発動
    }
}
