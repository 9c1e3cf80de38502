/*
 * Pitcher variant of the order detail panel: SetInformation runs the shared Set, and then, for a
 * non-null member, fills four status numbers, a defence score split into whole and fractional
 * parts, and a fixed number of pitch slots. Each pitch slot is filled from the member's
 * PitcherInfo array by index or hidden when no entry exists, so a member with fewer pitches leaves
 * the trailing slots hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Common/Order Detail Pitcher")]
public sealed class cOrderDetail_Pitcher : cOrderDetail
{
    /// <summary>
    /// SetInformation walks exactly this many slots, so the serialized m_PitchingInfo array must
    /// hold at least this many entries.
    /// </summary>
    private static readonly int PITCHING_INFO_COUNT = 3;
    [HeaderAttribute("ステータス")]
    [SerializeField]
    private cNumber m_StatusPower;
    [SerializeField]
    private cNumber m_StatusChange;
    [SerializeField]
    private cNumber m_StatusStamina;
    [SerializeField]
    private cNumber m_StatusSpeed;
    [SerializeField]
    private cNumber m_StatusDefence;
    [SerializeField]
    private cPitchingInfo[] m_PitchingInfo = new cPitchingInfo[PITCHING_INFO_COUNT];

    public cOrderDetail_Pitcher()
    {
    }

    public void SetInformation(cOrderController.cAccessStatusSetInfo member)
    {
        int i;
        this.Set(member);
        if (member == null)
        {
            return;
        }
        cNumber.Create(ref this.m_StatusPower, member.Fast);
        cNumber.Create(ref this.m_StatusChange, member.Change);
        cNumber.Create(ref this.m_StatusStamina, member.Stamina);
        cNumber.Create(ref this.m_StatusSpeed, member.Speed);
        if (this.m_StatusDefence != null)
        {
            // The defence score is split into two parts: the whole part plus a dot goes into the
            // header, and the rounded fraction times 100 becomes the number, e.g. 3.45 gives
            // header "3." and 45. The header is written only when the field is already assigned.
            this.m_StatusDefence.__Header = Mathf.FloorToInt(member.DefenceScore).ToString() + ".";
        }
        cNumber.Create(ref this.m_StatusDefence, Mathf.RoundToInt((member.DefenceScore - Mathf.FloorToInt(member.DefenceScore)) * 100f));
        i = 0;
        while (i < cOrderDetail_Pitcher.PITCHING_INFO_COUNT)
        {
            // Passes null for a slot when PitcherInfo is null, shorter than the slot index, or
            // holds null at that index; such slots are hidden.
            this.SetPitchingInfo(ref this.m_PitchingInfo[i], (member.PitcherInfo == null) || ((i >= member.PitcherInfo.Length) || (member.PitcherInfo[i] == null)) ? null : member.PitcherInfo[i]);
            i = i + 1;
        }
        return;
    }

    /// <summary>
    /// Unassigned slots are skipped; null data hides the slot instead of filling it.
    /// </summary>
    private void SetPitchingInfo(ref cPitchingInfo info, cOrderController.cAccessStatusSetInfo.cPitchingInfo from)
    {
        if (info == null)
        {
            return;
        }
        if (from == null)
        {
            info.Activate(false);
        }
        else
        {
            info.Set(from.Type, from.Level);
        }
        return;
    }

    [System.Serializable]
    private sealed class cPitchingInfo
    {
        [SerializeField]
        private cNumber m_Value;
        [SerializeField]
        private Image m_Type;

        public cPitchingInfo()
        {
        }

        public void Activate(bool flag)
        {
            cExtensions.SafeSetActivate(this.m_Value, flag, false);
            if (this.m_Type != null)
            {
                this.m_Type.enabled = flag;
            }
            return;
        }

        /// <summary>
        /// Type 0 hides the slot; any other type shows the level and the sprite numbered type + 6,
        /// e.g. type 2 gives "ks_shi_ord_d008".
        /// </summary>
        public void Set(cOrderController.cAccessStatusSetInfo.ePitchingType type, int level)
        {
            var offset = 6;
            if ((int)type == 0)
            {
                this.Activate(false);
            }
            else
            {
                cNumber.Create(ref this.m_Value, level);
                cGraphicAutoBind.Create(this.m_Type, "atlas/order", "StatusWindowImg", "ks_shi_ord_d" + ((int)type + offset).ToString("000"));
            }
            return;
        }
    }
}
