/*
 * Fills one row of a Big League battle record list from a user-info record. When asset loads
 * arrive through Notify, it also builds a friend request or friend removal popup for that row's
 * user. OnUpdateItem has to run first, because it stores the controller, the row id and the record
 * that Notify and the popup's OK handler read later. Notify reacts to GetAssetBundle results from
 * cAssetBundleManager: a loaded Sprite goes to the friend button or to the popup face plate
 * according to m_NetworkSpriteMode, and a loaded popup prefab is turned into an open popup.
 * Building the popup switches the mode to the face plate and requests a rarity sprite, which then
 * comes back through Notify.
 */
#region


using System.Linq;
using HutongGames.PlayMaker;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

#endregion

[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Battle Item")]
[DisallowMultipleComponent]
public class cBigLeagueBattleListItem : cMonoBehaviourEx
{
    /// <summary>
    /// Controller that is told of the friend decision when the popup's OK button is pressed. It is
    /// replaced on every OnUpdateItem call and may be null; a null controller only skips that call.
    /// </summary>
    private cBigLeagueBattleListController m_Ctrl;

    /// <summary>
    /// Record shown in this row. The popup text, the face plate and the friend request read this
    /// field when they run, so a later OnUpdateItem changes what they use.
    /// </summary>
    private cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo m_Data;
    [TooltipAttribute("勝敗示唆画像")] [SerializeField] private Image m_ResultSuggest;

    [SerializeField] [TooltipAttribute("対戦結果")] private cText m_BattleResult;

    [TooltipAttribute("ユーザー名")] [SerializeField] private cText m_UserName;

    [SerializeField] [TooltipAttribute("対戦日")] private cText m_BattleDate;

    [TooltipAttribute("ランク")] [SerializeField] private Image m_Rank;

    [SerializeField] [TooltipAttribute("フレンド状態")] private cButton m_FriendButton;
    /// <summary>
    /// Face plate found inside the most recently built popup. A Sprite delivered while the mode is
    /// FacePlate is applied to it as its base image.
    /// </summary>
    private cFacePlate m_PopupFacePlate;

    /// <summary>
    /// Chooses where Notify puts the next loaded Sprite. It starts at FriendButton, the enum's
    /// first value, and is switched to FacePlate when a popup is built; nothing in this class
    /// switches it back.
    /// </summary>
    private eNetworkSpriteMode m_NetworkSpriteMode;

    /// <summary>
    /// Row index given by the list controller, set to -1 in Awake until the first bind. UserID also
    /// starts at -1 and keeps its last value when a null record is bound.
    /// </summary>
    public int UniqueID { get; private set; }
    public int UserID { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        UniqueID = -1;
        UserID = -1;
    }

    /// <summary>
    /// Handles only GetAssetBundle entries coming from cAssetBundleManager. Every other subject or
    /// command falls through, base.Notify is called after handling in all cases, and its result is
    /// returned.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        if (subject && subject.SubjectData != null)
        {
            if (subject is cAssetBundleManager)
            {
                // Every entry of the subject's data list is checked, so one notification can
                // deliver several loads.
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    var SubjectData = subject.SubjectData[i];
                    switch (SubjectData.Command)
                    {
                        case telvarenDefine.eSendType.GetAssetBundle:
                            {
                                // Both Sprite and popup results are ignored while m_FriendButton
                                // is unassigned, even though the popup and face plate paths never
                                // touch the button. Only the first argument is examined.
                                if (m_FriendButton && SubjectData.Argument != null)
                                {
                                    if (SubjectData.Argument[0] is Sprite)
                                    {
                                        // Example: once a popup has been built the mode is
                                        // FacePlate, so the rarity sprite requested further down
                                        // is routed to m_PopupFacePlate rather than to the button.
                                        switch (m_NetworkSpriteMode)
                                        {
                                            case eNetworkSpriteMode.FriendButton:
                                                m_FriendButton.ImageSprite = SubjectData.Argument[0] as Sprite;
                                                break;
                                            case eNetworkSpriteMode.FacePlate:
                                                m_PopupFacePlate.ChangeBaseImg(SubjectData.Argument[0] as Sprite);
                                                break;
                                            default: break;
                                        }
                                    }
                                    else if (SubjectData.Argument[0] is GameObject)
                                    {
                                        var popup_obj = SubjectData.Argument[0] as GameObject;
                                        // A GameObject argument counts as a popup only if it
                                        // carries a cPopup component. The loaded object is used as
                                        // a template: a copy is configured and opened.
                                        if (popup_obj.GetComponent<cPopup>())
                                        {
                                            var popup = popup_obj.GetComponent<cPopup>();
                                            // A popup is built only while a record is bound;
                                            // without m_Data the loaded prefab is dropped.
                                            if (popup != null && m_Data != null)
                                            {
                                                var obj = Instantiate(popup.gameObject);

                                                if (cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
                                                {
                                                    // Without a current scene, the copy stays where
                                                    // Instantiate left it, at the scene root.
                                                    cSystem.SceneCtrl.Scene.AttachObjectToPopupArea(obj);
                                                }

                                                // Re-read from the copy, because the earlier
                                                // reference points at the loaded template.
                                                popup = obj.GetComponent<cPopup>();
                                                telvarenUtility.ReattachGraphicShader(popup, true, true);

                                                // Enables the caption, the body and both buttons.
                                                // The caption and body text depend on IsFriend, so
                                                // the same popup serves both removal and request.
                                                popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Left |
                                                                cPopup.eAccessType.Right, true);
                                                popup.SetMessage(cPopup.eAccessType.Caption, m_Data.IsFriend ? "フレンド解除" : "フレンド申請");
                                                popup.SetMessage(cPopup.eAccessType.Body,
                                                    m_Data.IsFriend ? "以下のユーザーのフレンドを解除します。" : "以下のユーザーにフレンド申請を行います。");
                                                popup.SetMessage(cPopup.eAccessType.Left, "キャンセル");
                                                popup.SetMessage(cPopup.eAccessType.Right, "OK");

                                                // OK handler. It tells the controller the new friend
                                                // state (the inverse of IsFriend), records the
                                                // chosen user on a cSceneBigLeague scene and calls
                                                // VisibleConnectWithTouchNG. It then sends a remove
                                                // request for a friend, or a friend request
                                                // otherwise. m_Data and UserID are read at click
                                                // time, not when the popup is built.
                                                popup.SetEventClickedClose(cPopup.eButtonType.Right,
                                                    () =>
                                                    {
                                                        if (m_Ctrl)
                                                        {
                                                            m_Ctrl.DecideFriend(UserID, !m_Data.IsFriend);
                                                        }

                                                        // The server call needs both a record and a current
                                                        // scene; the controller call above runs without
                                                        // them.
                                                        if (m_Data != null && cSystem.SceneCtrl != null && cSystem.SceneCtrl.Scene)
                                                        {
                                                            if (cSystem.SceneCtrl.Scene is cSceneBigLeague)
                                                            {
                                                                (cSystem.SceneCtrl.Scene as cSceneBigLeague).SelectedFriendUserID = m_Data.user_id;
                                                            }
                                                            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();

                                                            if (m_Data.IsFriend)
                                                            {
                                                                cSystem.ServerMgr.Connect_FriendRemove(cSystem.SceneCtrl.Scene, m_Data.user_id);
                                                            }
                                                            else
                                                            {
                                                                cSystem.ServerMgr.Connect_FriendRequest(cSystem.SceneCtrl.Scene, m_Data.user_id);
                                                            }
                                                        }
                                                    });

                                                // The remaining fields are reached by name through
                                                // GameObject variables of the popup's PlayMakerFSM.
                                                // Without an FSM, the popup opens with only the
                                                // caption, the body and the buttons set.
                                                var fsm = popup.GetComponent<PlayMakerFSM>();
                                                if (fsm)
                                                {
                                                    // Writes a message into the cText on the named FSM
                                                    // GameObject variable. A missing variable, object or
                                                    // component leaves that field untouched.
                                                    System.Action<string, string> param_set =
                                                        (fn_go_var_name, message) =>
                                                        {
                                                            FsmGameObject fsm_go = fsm.FsmVariables.GetFsmGameObject(fn_go_var_name);
                                                            if (fsm_go != null && fsm_go.Value)
                                                            {
                                                                var text = fsm_go.Value.GetComponent<cText>();
                                                                if (text)
                                                                {
                                                                    text.SetMessage(message);
                                                                }
                                                            }
                                                        };
                                                    // Sets the header and footer of the cNumber on the
                                                    // named FSM variable, then passes it to
                                                    // cNumber.Create with the value. A missing variable
                                                    // or object skips the field entirely.
                                                    System.Action<string, int, string, string> number_set =
                                                        (fn_go_var_name, fn_value, fn_header, fn_footer) =>
                                                        {
                                                            FsmGameObject fsm_go = fsm.FsmVariables.GetFsmGameObject(fn_go_var_name);
                                                            if (fsm_go != null && fsm_go.Value)
                                                            {
                                                                var number = fsm_go.Value.GetComponent<cNumber>();
                                                                if (number)
                                                                {
                                                                    number.__Header = fn_header;
                                                                    number.__Footer = fn_footer;
                                                                }
                                                                cNumber.Create(ref number, fn_value);
                                                            }
                                                        };
                                                    //データ設定
                                                    param_set("UserName", m_Data.name);
                                                    param_set("Comment", m_Data.user_comment);
                                                    param_set("SchoolName", m_Data.school_name);
                                                    number_set("SchoolLevel", m_Data.school_level, "Lv.", string.Empty);

                                                    //ログイン時間
                                                    {
                                                        var loginTimeUnit = string.Empty;
                                                        // Time since the user's last login, measured from
                                                        // LoginDate to the current UTC time.
                                                        var loginTimeTimeSpan = cUnixTimeUtility.GetDateUtcTimeNow() - m_Data.LoginDate;
                                                        var loginTime = 0;
                                                        // The first unit whose threshold is passed is used,
                                                        // with whole-number division. For example, 800 days
                                                        // gives 800 / 364 = 2 years, 45 days gives 45 / 30 =
                                                        // 1 month, and 0 days and 5 hours gives 5 hours.
                                                        // Anything under a minute falls back to seconds.
                                                        if (loginTimeTimeSpan.Days > 364)
                                                        {
                                                            loginTimeUnit = "年";
                                                            loginTime = loginTimeTimeSpan.Days / 364;
                                                        }
                                                        else if (loginTimeTimeSpan.Days > 30)
                                                        {
                                                            loginTimeUnit = "ヶ月";
                                                            loginTime = loginTimeTimeSpan.Days / 30;
                                                        }
                                                        else if (loginTimeTimeSpan.Days > 0)
                                                        {
                                                            loginTimeUnit = "日";
                                                            loginTime = loginTimeTimeSpan.Days;
                                                        }
                                                        else if (loginTimeTimeSpan.Hours > 0)
                                                        {
                                                            loginTimeUnit = "時間";
                                                            loginTime = loginTimeTimeSpan.Hours;
                                                        }
                                                        else if (loginTimeTimeSpan.Minutes > 0)
                                                        {
                                                            loginTimeUnit = "分";
                                                            loginTime = loginTimeTimeSpan.Minutes;
                                                        }
                                                        else
                                                        {
                                                            loginTimeUnit = "秒";
                                                            loginTime = loginTimeTimeSpan.Seconds;
                                                        }
                                                        // The count is shown between a fixed prefix and a
                                                        // footer made of the chosen unit plus a suffix.
                                                        number_set("Login", loginTime, "ログイン ", loginTimeUnit + "前");
                                                    }

                                                    //選手情報
                                                    {
                                                        // The face plate is filled from the record's face
                                                        // part fields, with the skin value passed alongside
                                                        // the face, ear and nose parts. Rarity text and the
                                                        // SetGenkaiToppaActive display are turned off.
                                                        var fsm_go = fsm.FsmVariables.GetFsmGameObject("FacePlate");
                                                        if (fsm_go != null && fsm_go.Value)
                                                        {
                                                            m_PopupFacePlate = fsm_go.Value.GetComponent<cFacePlate>();
                                                            if (m_PopupFacePlate)
                                                            {
                                                                m_PopupFacePlate.SetSenshuFace(m_Data.face_body, m_Data.face_skin);
                                                                m_PopupFacePlate.SetSenshuHair(m_Data.face_hair);
                                                                m_PopupFacePlate.SetSenshuEar(m_Data.face_ear, m_Data.face_skin);
                                                                m_PopupFacePlate.SetSenshuEye(m_Data.face_eye);
                                                                m_PopupFacePlate.SetSenshuEyeBrows(m_Data.face_eyebro);
                                                                m_PopupFacePlate.SetSenshuMouth(m_Data.face_mouth);
                                                                m_PopupFacePlate.SetSenshuNose(m_Data.face_nose, m_Data.face_skin);
                                                                m_PopupFacePlate.RarityTextActive(false);
                                                                m_PopupFacePlate.SetGenkaiToppaActive(false);

                                                                // The mode is set before the load request, so the
                                                                // Sprite that comes back through Notify goes to this
                                                                // face plate. The sprite name is the fixed prefix
                                                                // followed by the record's rarity value.
                                                                m_NetworkSpriteMode = eNetworkSpriteMode.FacePlate;
                                                                var binder = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("atlas/rarity");
                                                                cSystem.AssetBundleMgr.RequestLoad<Sprite>(this, "atlas/rarity", "Rarity",
                                                                    "ks_kyo_rar_" + m_Data.rarity, binder);
                                                            }
                                                        }
                                                    }
                                                }

                                                // The popup opens even when the FSM or the face
                                                // plate was not found.
                                                popup.Open();
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
            }
        }

        return base.Notify(subject);
    }

    /// <summary>
    /// Binds this row to list index id and a record. The id, controller and record are stored
    /// before the null check, so a null record clears m_Data but leaves every visual and UserID as
    /// they were.
    /// </summary>
    public void OnUpdateItem(cBigLeagueBattleListController ctrl, int id, cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo data)
    {
        UniqueID = id;
        m_Ctrl = ctrl;

        m_Data = data;
        if (data == null)
        {
            return;
        }

        UserID = data.user_id;

        if (m_ResultSuggest)
        {
            var atlas_name = "ks_big_ssk_a";
            // Picks the result image by comparing the two scores. Own above enemy appends 010, own
            // below appends 012, and a tie appends 011; for example, 3-1 gives ks_big_ssk_a010.
            if (data.ResultOwn > data.ResultEnemy)
            {
                atlas_name += "010";
            }
            else if(data.ResultOwn < data.ResultEnemy)
            {
                atlas_name += "012";
            }
            else
            {
                atlas_name += "011";
            }

            var info = new telvarenDefine.cSubAssetBundleInfo("atlas/bigleague", "bigleague_0", atlas_name);
            // The sprite is loaded through cGraphicAutoBind, and once it arrives the image is
            // resized to the sprite's native size.
            var binder = cGraphicAutoBind.Create(m_ResultSuggest, info);
            if (binder)
            {
                binder.OnLoadFinished = () =>
                {
                    m_ResultSuggest.SetNativeSize();
                };
            }
        }

        if (m_BattleResult)
        {
            // Only the strictly higher score is wrapped in a yellow rich-text color tag. For
            // example, 5-2 becomes <color=#ffff00>5</color>-2, while a tie such as 2-2 has no
            // highlight.
            var result_own = data.ResultOwn <= data.ResultEnemy ? data.ResultOwn.ToString() : "<color=#ffff00>" +data.ResultOwn.ToString() + "</color>";
            var result_enemy = data.ResultOwn >= data.ResultEnemy ? data.ResultEnemy.ToString() : "<color=#ffff00>" + data.ResultEnemy.ToString() + "</color>";
            m_BattleResult.SetMessage(result_own + "-" + result_enemy);
        }

        if (m_UserName)
        {
            m_UserName.SetMessage(data.name);
        }

        if (m_BattleDate)
        {
            // The format string puts a literal prefix in front of the year/month/day date.
            m_BattleDate.SetMessage(data.BattleDate.ToString("対戦日　yyyy/MM/dd"));
        }

        if (m_Rank)
        {
            var atlas_name = string.Empty;
            var rank_key = "SSS";

            // Maps the server rank code to a sprite key and an atlas. C and B codes use
            // bigleague_rank_0 and A and S codes use bigleague_rank_1; for example, B2 gives
            // RANK_220px_BB. An unlisted code keeps the SSS key with an empty atlas name and is
            // still handed to cGraphicAutoBind.
            switch (data.rank)
            {
                case "C1":
                    rank_key = "C";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "C2":
                    rank_key = "CC";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "C3":
                    rank_key = "CCC";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "C4":
                    rank_key = "C4";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "C5":
                    rank_key = "C5";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "B1":
                    rank_key = "B";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "B2":
                    rank_key = "BB";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "B3":
                    rank_key = "BBB";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "B4":
                    rank_key = "B4";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "B5":
                    rank_key = "B5";
                    atlas_name = "bigleague_rank_0";
                    break;
                case "A1":
                    rank_key = "A";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "A2":
                    rank_key = "AA";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "A3":
                    rank_key = "AAA";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "S1":
                    rank_key = "S";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "S2":
                    rank_key = "S2";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "S3":
                    rank_key = "S3";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "SS":
                    rank_key = "SS";
                    atlas_name = "bigleague_rank_1";
                    break;
                case "SSS":
                    rank_key = "SSS";
                    atlas_name = "bigleague_rank_1";
                    break;
                default: break;
            }

            // The sprite name is RANK_220px_ followed by the key, and the image is resized to
            // native size once loaded.
            var info = new telvarenDefine.cSubAssetBundleInfo("atlas/bigleague", atlas_name, "RANK_220px_" + rank_key);
            var binder = cGraphicAutoBind.Create(m_Rank, info);
            if (binder)
            {
                binder.OnLoadFinished = () =>
                {
                    m_Rank.SetNativeSize();
                };
            }
        }

        if (m_FriendButton)
        {
            // The friend button is hidden on every row that is bound to a non-null record.
            m_FriendButton.SafeSetActivate(false);
        }
    }

    /// <summary>
    /// Target for the next Sprite that Notify receives.
    /// </summary>
    private enum eNetworkSpriteMode
    {
        FriendButton,
        FacePlate
    }
}
