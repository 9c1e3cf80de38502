/*
 * Fills one player detail panel on the order screen from a single cAccessSetInfo. Set returns at
 * once on null input; otherwise it pads a two-character name, then writes the name plate, position
 * and type labels, throwing and batting form, face parts and the skill and special slots into the
 * serialized UI parts, skipping most parts that are unassigned. The rarity sprite is requested
 * asynchronously with this component as receiver, and Notify puts it on the face plate's base
 * image once the asset bundle manager delivers it. Slot, plate and level sprites come from the
 * order atlas by number. OnFlip hides this panel and shows its linked one.
 */
using System.Linq;
using System.Text;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Common/Order Detail")]
public abstract class cOrderDetail : cMonoBehaviourEx
{
    [HeaderAttribute("名前")]
    [SerializeField]
    private Image m_NamePlate;
    [SerializeField]
    private cText m_NameText;
    [HeaderAttribute("メンバー情報")]
    [SerializeField]
    private cText m_MemberPosition;
    [SerializeField]
    private cText m_MemberTypeText;
    [SerializeField]
    private cText m_MemberForm;
    [HeaderAttribute("アイコン")]
    [SerializeField]
    private cFacePlate m_FacePlate;
    [HeaderAttribute("スキル")]
    [SerializeField]
    private cSkillInfo m_SkillInfo;
    [SerializeField]
    private cSpecialInfo m_SpecialInfo;
    [HeaderAttribute("表示切替")]
    [SerializeField]
    private cOrderDetail m_FlipTarget;

    protected cOrderDetail()
    {
    }

    /// <summary>
    /// On null info this returns before touching any UI, so the panel keeps whatever it showed
    /// last; the subclasses call this first and then repeat the same null check.
    /// </summary>
    public void Set(cOrderController.cAccessSetInfo info)
    {
        string name;
        if (info == null)
        {
            return;
        }
        name = info.Name;
        if (name.Length == 2)
        {
            name = name.Insert(1, "　");
        }
        this.SetMemberName(name, info.DefencePosition);
        this.SetMemberInfo(info.DefencePosition, info.PitcherType);
        this.SetMemberForm(info.BattingForm, info.PitchingForm);
        this.SetFacePlate(info.Face, info.Rarity);
        // Passed by ref to a generic routine that serves both the skill slot and the special slot,
        // choosing its branch by the slot's runtime type.
        this.SetSkillInfo<cSkillInfo>(ref this.m_SkillInfo, info.Skill);
        this.SetSkillInfo<cSpecialInfo>(ref this.m_SpecialInfo, info.Finisher);
        return;
    }

    /// <summary>
    /// Picks the plate sprite by position group: pitcher, catcher, infield (first to short) and
    /// outfield (left to right) each get their own number, and any other position leaves the plate
    /// as it was.
    /// </summary>
    private void SetMemberName(string name, cCharactorData.ePOSITION position)
    {
        var plateNo = -1;
        switch (position)
        {
            case cCharactorData.ePOSITION.PITCHER:
            {
                plateNo = 23;
                break;
            }
            case cCharactorData.ePOSITION.CATCHER:
            {
                plateNo = 24;
                break;
            }
            case cCharactorData.ePOSITION.FIRST:
            case cCharactorData.ePOSITION.SECOND:
            case cCharactorData.ePOSITION.THIRD:
            case cCharactorData.ePOSITION.SHORT:
            {
                plateNo = 25;
                break;
            }
            case cCharactorData.ePOSITION.LEFT:
            case cCharactorData.ePOSITION.CENTER:
            case cCharactorData.ePOSITION.RIGHT:
            {
                plateNo = 26;
                break;
            }
        }
        if (plateNo != -1)
        {
            // The number is zero-padded to three digits, e.g. 23 gives "ks_shi_ord_d023".
            cGraphicAutoBind.Create(this.m_NamePlate, "atlas/order", "OrderSelect", string.Concat("ks_shi_ord_d", plateNo.ToString("000")));
        }
        // When reached from Set the name is already three characters long, so this check does not
        // pad it a second time.
        if (name.Length == 2)
        {
            name = name.Insert(1, "　");
        }
        if (this.m_NameText != null)
        {
            this.m_NameText.SetMessage(name);
        }
        return;
    }

    /// <summary>
    /// Either label can come back empty, e.g. a catcher gets a position name but no type name.
    /// </summary>
    private void SetMemberInfo(cCharactorData.ePOSITION position, cOrderController.ePitcherTypeAndName pitcher_type)
    {
        string typeName;
        string positionName;
        this.GetMemberInfo(position, pitcher_type, out positionName, out typeName);
        if (this.m_MemberPosition != null)
        {
            this.m_MemberPosition.SetMessage(positionName);
        }
        if (this.m_MemberTypeText != null)
        {
            this.m_MemberTypeText.SetMessage(typeName);
        }
        return;
    }

    private void SetMemberForm(cOrderController.eFormAndName batting_form_type, cOrderController.eFormAndName pitching_form_type)
    {
        var builder = new StringBuilder();
        // The pitching-form label comes first, followed by 投, then the batting-form label followed
        // by 打; each label is read from the LabeledEnum attribute on its eFormAndName value.
        builder.Append(LabeledEnumAttribute.GetLabel<cOrderController.eFormAndName>(pitching_form_type)).Append("投").Append(LabeledEnumAttribute.GetLabel<cOrderController.eFormAndName>(batting_form_type)).Append("打");
        if (this.m_MemberForm != null)
        {
            this.m_MemberForm.SetMessage(builder.ToString());
        }
        return;
    }

    /// <summary>
    /// Face parts are set synchronously, with the skin value passed alongside the body, ear and
    /// nose; the rarity text and the SetGenkaiToppaActive marker are turned off here.
    /// </summary>
    private void SetFacePlate(cOrderController.cAccessSetInfo.tagFaceInfo info, string rarity)
    {
        if (this.m_FacePlate == null)
        {
            return;
        }
        this.m_FacePlate.SetSenshuFace(info.Body, info.Skin);
        this.m_FacePlate.SetSenshuHair(info.Hair);
        this.m_FacePlate.SetSenshuEar(info.Ear, info.Skin);
        this.m_FacePlate.SetSenshuEye(info.Eye);
        this.m_FacePlate.SetSenshuEyeBrows(info.EyeBrow);
        this.m_FacePlate.SetSenshuMouth(info.Mouth);
        this.m_FacePlate.SetSenshuNose(info.Nose, info.Skin);
        this.m_FacePlate.RarityTextActive(false);
        this.m_FacePlate.SetGenkaiToppaActive(false);
        var config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("atlas/rarity");
        // The sprite "ks_kyo_rar_" + rarity is requested with this component as receiver and
        // applied later in Notify, so the base image stays unchanged until the load is delivered.
        cSystem.AssetBundleMgr.RequestLoad<Sprite>(this, "atlas/rarity", "Rarity", "ks_kyo_rar_" + rarity, config);
        return;
    }

    /// <summary>
    /// The level is set first for either slot type; an unassigned slot is skipped entirely.
    /// </summary>
    private void SetSkillInfo<T>(ref T info, cOrderController.cAccessSetInfo.tagSpecialInfo data) where T : cSpecialInfo
    {
        if (info == null)
        {
            return;
        }
        info.SetLevel(data.Level);
        var skillInfo = (object)info as cSkillInfo;
        if (skillInfo != null)
        {
            // A skill ID the database does not know gets the none image, and the empty name then
            // makes SetText hide the label and show that image.
            var skill = cSystem.DatabaseMgr.GetSkill(data.ID);
            var skillName = string.Empty;
            if (skill != null)
            {
                skillName = skill.name;
            }
            else
            {
                info.SetNoneImage();
            }
            skillInfo.SetText(skillName);
        }
        else
        {
            if (info is cSpecialInfo)
            {
                // Special IDs below 1000 show the none image; from 1000 up the ID is zero-padded
                // to four digits for the bundle path and both asset names, e.g. 1234 gives
                // "texture/kyo_fav/1234" and "ks_kyo_fav_1234".
                if (data.ID < 1000)
                {
                    info.SetNoneImage();
                }
                else
                {
                    info.SetImage(new telvarenDefine.cSubAssetBundleInfo("texture/kyo_fav/" + data.ID.ToString("0000"), "ks_kyo_fav_" + data.ID.ToString("0000"), "ks_kyo_fav_" + data.ID.ToString("0000")));
                }
            }
        }
        return;
    }

    /// <summary>
    /// Works in two passes: first the group name (投手, 捕手, 内野 or 外野), then the specific type name.
    /// Pitchers take the label of pitcher_type, and the catcher has no case in the second switch,
    /// so its type_name stays empty. A position outside both switches, such as BATTER, returns two
    /// empty strings.
    /// </summary>
    protected void GetMemberInfo(cCharactorData.ePOSITION position, cOrderController.ePitcherTypeAndName pitcher_type, out string position_name, out string type_name)
    {
        position_name = string.Empty;
        type_name = string.Empty;
        switch (position)
        {
            case cCharactorData.ePOSITION.PITCHER:
            {
                position_name = "投手";
                break;
            }
            case cCharactorData.ePOSITION.CATCHER:
            {
                position_name = "捕手";
                break;
            }
            case cCharactorData.ePOSITION.FIRST:
            case cCharactorData.ePOSITION.SECOND:
            case cCharactorData.ePOSITION.THIRD:
            case cCharactorData.ePOSITION.SHORT:
            {
                position_name = "内野";
                break;
            }
            case cCharactorData.ePOSITION.LEFT:
            case cCharactorData.ePOSITION.CENTER:
            case cCharactorData.ePOSITION.RIGHT:
            {
                position_name = "外野";
                break;
            }
        }
        switch (position)
        {
            case cCharactorData.ePOSITION.PITCHER:
            {
                type_name = LabeledEnumAttribute.GetLabel<cOrderController.ePitcherTypeAndName>(pitcher_type);
                break;
            }
            case cCharactorData.ePOSITION.FIRST:
            {
                type_name = "ファースト";
                break;
            }
            case cCharactorData.ePOSITION.SECOND:
            {
                type_name = "セカンド";
                break;
            }
            case cCharactorData.ePOSITION.THIRD:
            {
                type_name = "サード";
                break;
            }
            case cCharactorData.ePOSITION.SHORT:
            {
                type_name = "ショート";
                break;
            }
            case cCharactorData.ePOSITION.LEFT:
            {
                type_name = "レフト";
                break;
            }
            case cCharactorData.ePOSITION.CENTER:
            {
                type_name = "センター";
                break;
            }
            case cCharactorData.ePOSITION.RIGHT:
            {
                type_name = "ライト";
                break;
            }
        }
    }

    /// <summary>
    /// Only deliveries from cAssetBundleManager are handled here: every GetAssetBundle entry whose
    /// first argument is a Sprite becomes the face plate's base image, so when several arrive
    /// together the last one stays. Other subjects and commands fall through, and the base Notify
    /// is called in every case.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        if (subject != null && subject.SubjectData != null && subject is cAssetBundleManager)
        {
            for (int i = 0; i < subject.SubjectData.Count(); i++)
            {
                var data = subject.SubjectData[i];
                if (data.Command != telvarenDefine.eSendType.GetAssetBundle)
                {
                    continue;
                }
                if ((data.Argument[0] != null) && (data.Argument[0] is Sprite))
                {
                    var sprite = data.Argument[0] as Sprite;
                    if (this.m_FacePlate != null)
                    {
                        this.m_FacePlate.ChangeBaseImg(sprite);
                    }
                }
            }
        }
        return base.Notify(subject);
    }

    /// <summary>
    /// This panel is deactivated before the target is activated; flipping back requires the
    /// target's own m_FlipTarget to refer to this panel.
    /// </summary>
    public void OnFlip()
    {
        if (this.m_FlipTarget == null)
        {
            return;
        }
        cExtensions.SafeSetActivate(this, false, false);
        cExtensions.SafeSetActivate(this.m_FlipTarget, true, false);
        return;
    }

    /// <summary>
    /// Serialized slot holding a main image and a level image; each image load resizes its Image to
    /// the sprite's native size when it finishes, provided the Image is still assigned.
    /// </summary>
    [System.Serializable]
    private class cSpecialInfo
    {
        [SerializeField]
        protected Image m_Image;
        [SerializeField]
        private Image m_Level;

        public cSpecialInfo()
        {
        }

        public void SetImage(telvarenDefine.cSubAssetBundleInfo info)
        {
            var bind = cGraphicAutoBind.Create(this.m_Image, info);
            if (bind != null)
            {
                bind.OnLoadFinished = () =>
                {
                    if (this.m_Image != null)
                    {
                        this.m_Image.SetNativeSize();
                    }
                };
            }
        }

        public void SetNoneImage()
        {
            // Fallback image used for an unknown skill, an empty skill name or a special ID below
            // 1000.
            var bind = cGraphicAutoBind.Create(this.m_Image, "atlas/order", "OrderSelect", "ks_shi_ord_d022");
            if (bind != null)
            {
                bind.OnLoadFinished = () =>
                {
                    if (this.m_Image != null)
                    {
                        this.m_Image.SetNativeSize();
                    }
                };
            }
        }

        /// <summary>
        /// Maps levels 1 to 5 onto sprite numbers 13 to 17 (12 + level), e.g. level 3 gives
        /// "ks_shi_ord_d015"; level 0, negatives and anything above 5 all fall to 18 (12 + 5 + 1).
        /// These come from the StatusWindowImg atlas, not OrderSelect.
        /// </summary>
        public void SetLevel(int level)
        {
            var levelBase = 12;
            var levelMax = 5;
            var imageNo = level + levelBase;
            if (imageNo <= levelBase || imageNo > levelBase + levelMax)
            {
                imageNo = levelBase + levelMax + 1;
            }
            var bind = cGraphicAutoBind.Create(this.m_Level, "atlas/order", "StatusWindowImg", "ks_shi_ord_d" + imageNo.ToString("000"));
            if (bind != null)
            {
                bind.OnLoadFinished = () =>
                {
                    if (this.m_Level != null)
                    {
                        this.m_Level.SetNativeSize();
                    }
                };
            }
        }
    }

    /// <summary>
    /// Skill slot with a text label in addition to the inherited images; SetText makes the label
    /// and the main image mutually exclusive.
    /// </summary>
    [System.Serializable]
    private sealed class cSkillInfo : cSpecialInfo
    {
        [SerializeField]
        private cText m_Text;

        public cSkillInfo()
        {
        }

        public void SetText(string text)
        {
            if (this.m_Text != null)
            {
                this.m_Text.SetMessage(text);
            }
            // Non-empty text shows the label and hides the image; empty or null text hides the
            // label, shows the image and loads the none image into it.
            var hasText = !string.IsNullOrEmpty(text);
            cExtensions.SafeSetActivate(this.m_Text, hasText, false);
            cExtensions.SafeSetActivate(this.m_Image, !hasText, false);
            if (!hasText)
            {
                this.SetNoneImage();
            }
        }
    }
}
