/*
 * Shows a big league reward on screen. OnInitialize frees the main textures of the child
 * renderers' materials and requests the reward prefab from the asset bundle manager. Notify then
 * instantiates the loaded prefab, maps its PlayMaker FSM variables by the eFsmType labels, plays a
 * jingle and fires the TRANSITION event. SetManager, SetReward and SetBonus fill those variables
 * with the manager figure, the reward icon or face plate with its count, and the bonus animation
 * mode. Each setter runs at once when its variable lookup succeeds. Otherwise it queues itself on
 * m_StackEvent, which Notify invokes once after the lookup and then empties, so callers may set
 * data before the prefab arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using System.Linq;

/// <summary>
/// ビッグリーグ報酬シーン.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Reward")]
public partial class cBigLeagueReward : cActor
{
    /// <summary>
    /// FSMの種類
    /// </summary>
    private enum eFsmType
    {
		/// <summary>
		/// Each label is the PlayMaker variable name looked up in the loaded prefab's FSM, and the
		/// member's integer value is its slot in m_FsmValue, so the labels must match the FSM and
		/// the order fixes the slots.
		/// </summary>
		[Library.Common.LabeledEnum("ItemFrame")]
		ItemFrame,
		[Library.Common.LabeledEnum("FacePlate")]
		FacePlate,
		[Library.Common.LabeledEnum("ManagerArea")]
		ManagerArea,
		[Library.Common.LabeledEnum("MessageBottom")]
		MessageBottom,
		[Library.Common.LabeledEnum("MessageTop")]
		MessageTop,
		/// <summary>
		/// The label "OkBtn" differs from the member name. Notify looks variables up by label and
		/// forwards this one's GameObject through SetValueFSM.
		/// </summary>
		[Library.Common.LabeledEnum("OkBtn")]
		ButtonOK,
		[Library.Common.LabeledEnum("TopFrame")]
		TopFrame,
		[Library.Common.LabeledEnum("TopAnimeMode")]
		TopAnimeMode,
    }

    /// <summary>
    /// ボーナス種類
    /// </summary>
    public enum eBonusType
    {
        /// <summary>
        /// These integers are written straight into the TopAnimeMode FSM variable by SetBonus, so
        /// Weekly selects mode 1 and Mission selects mode 2.
        /// </summary>
        Weekly = 1,     //!< 週間ボーナス
        Mission = 2,    //!< ミッションボーナス
    }

    /// <summary>
    /// FSMコンポーネントへのアクセサ.
    /// </summary>
    NamedVariable[] m_FsmValue = new NamedVariable[System.Enum.GetNames(typeof(eFsmType)).Length];

    /// <summary>
    /// FSM処理終了時の処理を予約するイベント.
    /// </summary>
    UnityEngine.Events.UnityEvent m_StackEvent = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// マネージャ情報をセットします
    /// </summary>
    /// <param name="manager_info"></param>
    /// <param name="cloth_id"></param>
    public void SetManager(cExcelData_ManagerInfo.Param manager_info, int cloth_id)
    {
        // A null result means the FSM variable cannot be reached yet, which decides below whether
        // the setter runs now or is queued.
        FsmGameObject manager_area = GetGameObjectFromFsm<FsmGameObject>(eFsmType.ManagerArea);
        UnityEngine.Events.UnityAction onSet = () =>
            {
                // Looks the variable up again because a queued action was added when the first
                // lookup returned null; it runs later inside Notify, after the FSM variables have
                // been mapped.
                manager_area = GetGameObjectFromFsm<FsmGameObject>(eFsmType.ManagerArea);
                if (null == manager_area || manager_area.Value == null) { return; }
                // When a cManagerBind is already attached, its GameObject is destroyed immediately
                // before a new binding is created.
                cManagerBind bind = manager_area.Value.GetComponent<cManagerBind>();
                if ((bool) bind)
                {
                    DestroyImmediate(bind.gameObject);
                }
                if (manager_info != null)
                {
                    // With name_stand "abc" and cloth_id 3, the bundle is "manager/abc_3" and the
                    // asset is "abc_3", shown with the Joy face. A null manager_info leaves the
                    // area without a new figure.
                    cManagerBind.Create(manager_area.Value, "manager/" + manager_info.name_stand + "_" + cloth_id, manager_info.name_stand + "_" + cloth_id, Library.Common.telvarenDefine.eManagerFaceType.Joy);
                }
            };

        if (null == manager_area)
        {
            m_StackEvent.AddListener(onSet);
        }
        else
        {
            onSet();
        }
    }

    /// <summary>
    /// マネージャクロスIDをセットします。
    /// </summary>
    public int ManagerClothID
    {
        // Readable only inside the class, so callers outside can only assign it.
        private get;
        set;
    }

    /// <summary>
    /// マネージャ情報をセットします
    /// </summary>
    public cExcelData_ManagerInfo.Param ManagerInfo
    {
        private get;
        set;
    }

    /// <summary>
    /// 報酬情報をセットします
    /// </summary>
    /// <param name="reward"></param>
    public void SetReward(cServerConnectManager.cBigLeagueRewardInfo reward)
    {
        // Returns without queuing anything when there is no reward, or when the reward has none of
        // an icon, a player appearance or a manager appearance to show.
        if (null == reward || (null == reward.icon_resource && null == reward.ballplayer_appearance && null == reward.manager_appearance))
        {
            return;
        }

        FsmGameObject go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.MessageTop);
        UnityEngine.Events.UnityAction onSet = () =>
            {

                go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.MessageTop);
                if (null == go || go.Value == null) { return; }
                cNumber number = go.Value.GetComponent<cNumber>();
                if ((bool) number)
                {
                    // The header is the reward name followed by " ×". It is set on an existing
                    // cNumber before cNumber.Create receives the reward count.
                    number.__Header = reward.name + " ×";
                }
                cNumber.Create(ref number, reward.num);

                // An icon resource takes priority over appearances: the item frame is shown and
                // the face plate hidden. Otherwise the face plate is shown and the item frame
                // hidden.
                if (null != reward.icon_resource)
                {
                    go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.ItemFrame);
                    if (null != go)
                    {
                        go.Value.SafeSetActivate(true);
                        if ((bool) go.Value)
                        {
                            // The sprite is bound under the item frame's first child, so the frame
                            // is expected to have at least one child.
                            Transform spriteParent = go.Value.transform.GetChild(0);
                            if ((bool) spriteParent)
                            {
                                cGraphicAutoBind.Create(spriteParent, reward.icon_resource.asset_bundle_name,
                                    reward.icon_resource.asset_name, reward.icon_resource.sprite_name);
                            }
                        }
                        go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.FacePlate);
                        if (null != go)
                        {
                            go.Value.SafeSetActivate(false);
                        }
                    }
                }
                else
                {
                    go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.FacePlate);
                    if (null != go)
                    {
                        go.Value.SafeSetActivate(true);
                        if ((bool) go.Value)
                        {
                            cFacePlate facePlate = go.Value.GetComponent<cFacePlate>();
                            if ((bool) facePlate)
                            {
                                // A player appearance takes precedence over a manager appearance.
                                // In both cases the limit break, star and rarity displays are
                                // switched off.
                                if (null != reward.ballplayer_appearance)
                                {
                                    facePlate.SetActiveSenshuIconObj(true);
                                    facePlate.SetActiveManagerIconObj(false);
                                    facePlate.ChangeSenshuFaceImg(reward.ballplayer_appearance);
                                    facePlate.SetGenkaiToppaActive(false);
                                    facePlate.SetStarActiveFlg(false, null, 0, 0);
                                    facePlate.RarityTextActive(false);
                                }
                                else if (null != reward.manager_appearance)
                                {
                                    facePlate.SetActiveSenshuIconObj(false);
                                    facePlate.SetActiveManagerIconObj(true);
                                    // With kind 2 and fuku 7, the bundle is
                                    // "manager/icon/ks_icon_2_007"; ToString("000") pads the
                                    // outfit number to three digits.
                                    facePlate.ChangeManagerFaceImg(new Library.Common.telvarenDefine.cAssetBundleInfo("manager/icon/ks_icon_" + reward.manager_appearance.kind + "_" + reward.manager_appearance.fuku.ToString("000"), "ks_icon_" + reward.manager_appearance.kind + "_" + reward.manager_appearance.fuku.ToString("000")));
                                    facePlate.SetGenkaiToppaActive(false);
                                    facePlate.SetStarActiveFlg(false, null, 0, 0);
                                    facePlate.RarityTextActive(false);
                                }
                            }
                        }
                    }
                    go = GetGameObjectFromFsm<FsmGameObject>(eFsmType.ItemFrame);
                    if (null != go)
                    {
                        go.Value.SafeSetActivate(false);
                    }
                }
            };

        if (null == go)
        {
            m_StackEvent.AddListener(onSet);
        }
        else
        {
            onSet();
        }
    }

    /// <summary>
    /// ボーナスタイプを設定します.
    /// </summary>
    /// <param name="type"></param>
    public void SetBonus(eBonusType type)
    {
        FsmInt go = GetGameObjectFromFsm<FsmInt>(eFsmType.TopAnimeMode);
        UnityEngine.Events.UnityAction onSet = () =>
            {

                go = GetGameObjectFromFsm<FsmInt>(eFsmType.TopAnimeMode);
                if (null == go) { return; }
                // Stores the enum's integer, 1 or 2, as the animation mode the FSM reads.
                go.Value = (int)type;
            };

        if (null == go)
        {
            m_StackEvent.AddListener(onSet);
        }
        else
        {
            onSet();
        }
    }

    /// <summary>
    /// 通知受付.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only notifications from cAssetBundleManager that carry subject data are handled here.
        // Every other notification goes straight to base.Notify.
        if (subject && subject.SubjectData != null && subject is cAssetBundleManager)
        {
            for (int i = 0; i < subject.SubjectData.Count(); i++)
			{
                Library.DesignPattern.cSubjectData.cData notify = subject.SubjectData[i];
                switch(notify.Command)
                {
                    case Library.Common.telvarenDefine.eSendType.GetAssetBundle:
                        {
                            if (null != notify.Argument[0] && notify.Argument[0] is GameObject)
                            {
                                GameObject go = notify.Argument[0] as GameObject;

								// Works on an instantiated copy of the loaded prefab, parented
								// under this actor, rather than on the loaded object itself.
								go = Instantiate(go);
                                go.SafeSetParent(this);
                                go.ReattachGraphicShader();
                                go.ReattachParticleShader();

                                Animator anim = go.GetComponent<Animator>();
                                if ((bool) anim)
                                {
                                    anim.Play(0);
                                }
                                PlayMakerFSM playMaker = go.GetComponent<PlayMakerFSM>();
                                // Without a PlayMakerFSM, continue moves on to the next
                                // notification. This skips the FSM mapping, the queued setters,
                                // the jingle and the TRANSITION event for this one.
                                if (!playMaker) { continue; }

                                //FSM関連のアクセサ登録.
                                foreach (eFsmType item in System.Enum.GetValues(typeof(eFsmType)))
                                {
                                    string fsmStr = Library.Common.LabeledEnumAttribute.GetLabel(item);
                                    // FirstOrDefault leaves the slot null when no variable has
                                    // that label. Each lookup scans all named variables of the
                                    // FSM.
                                    m_FsmValue[(int)item] = playMaker.FsmVariables.GetAllNamedVariables().FirstOrDefault(x => x.Name.Equals(fsmStr));

                                    if (null == m_FsmValue[(int)item]) { continue; }

                                    if (eFsmType.ButtonOK == item)
                                    {
                                        // The OkBtn variable is read as an FsmGameObject, and its
                                        // object is handed to SetValueFSM under the same name.
                                        SetValueFSM(fsmStr, (m_FsmValue[(int)item] as FsmGameObject).Value);
                                    }
                                }

                                //スタックされたイベントを実行.
                                if (null != m_StackEvent)
                                {
                                    // Runs every setter queued before the prefab loaded, in the
                                    // order they were added, then removes them so each one runs
                                    // only once.
                                    m_StackEvent.Invoke();
                                    m_StackEvent.RemoveAllListeners();

                                    //ハンドル解除.
                                    foreach (eFsmType item in System.Enum.GetValues(typeof(eFsmType)))
                                    {
                                        string fsmStr = Library.Common.LabeledEnumAttribute.GetLabel(item);
                                        // Clears every slot once the queued setters have run, so
                                        // the mapped variables are held only during this
                                        // notification.
                                        m_FsmValue[(int)item] = null;
                                    }
                                }

                                cSystem.AudioMgr.Play("Sound/Prefab/JIN_026",
                                    cAudioManager.eSoundType.Jingle, 0.0f, null);
                            }
                            
                            // Sent for every GetAssetBundle notification that reaches this point,
                            // including ones whose first argument is null or not a GameObject.
                            TransitionFSM("TRANSITION");
                        }
                        break;
                }
            }
        }

        return base.Notify(subject);
    }

    /// <summary>
    /// 初期化時の通知受付.
    /// </summary>
    private void OnInitialize()
    {
        //テクスチャを破棄する.
        {
            // The true flag includes inactive children. Each non-null main texture of their shared
            // materials is destroyed before the children are removed and the prefab is requested
            // again.
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            if (null != renderers)
            {
                foreach (Renderer item in renderers)
                {
                    if (null == item || null == item.sharedMaterials) { continue; }
                    foreach (Material child in item.sharedMaterials)
                    {
                        if (null == child || null == child.mainTexture) { continue; }
                        // Passing true lets DestroyImmediate destroy the texture even when it is
                        // an asset. This affects every material that shares the texture.
                        DestroyImmediate(child.mainTexture, true);
                    }
                }
            }
        }

        DestroyChild();
        {
            cAssetBundleManager.cRequestConfig request = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("prefab/bigleague_reward_object");
            // The prefab is requested with this actor passed in. Its arrival is handled in
            // Notify's GetAssetBundle case, which builds the screen and runs the queued setters.
            cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, "prefab/bigleague_reward_object", "BigLeagueRewardObject", request);
        }
    }
}
