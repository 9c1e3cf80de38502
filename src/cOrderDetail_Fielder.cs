/*
 * Fielder variant of the order detail panel: SetInformation runs the shared Set, and then, for a
 * non-null member, fills six status numbers, with Meet shown as a formatted label instead of a
 * plain number.
 */
using UnityEngine;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Common/Order Detail Fielder")]
public sealed class cOrderDetail_Fielder : cOrderDetail
{
    [HeaderAttribute("ステータス")]
    [SerializeField]
    private cNumber m_StatusTechnique;
    [SerializeField]
    private cNumber m_StatusPower;
    [SerializeField]
    private cNumber m_StatusDefence;
    [SerializeField]
    private cNumber m_StatusMeet;
    [SerializeField]
    private cNumber m_StatusHomerun;
    [SerializeField]
    private cNumber m_StatusRbi;

    public cOrderDetail_Fielder()
    {
    }

    public void SetInformation(cOrderController.cAccessStatusSetInfo member)
    {
        string meet;
        this.Set(member);
        if (member == null)
        {
            return;
        }
        cNumber.Create(ref this.m_StatusTechnique, member.Technique);
        cNumber.Create(ref this.m_StatusPower, member.Power);
        cNumber.Create(ref this.m_StatusDefence, member.Defence);
        // Meet is formatted with three decimals and its leading "0." shortened to ".", e.g. 0.285
        // becomes "0.285" and then ".285", which is set as a label string.
        meet = member.Meet.ToString("f3");
        cNumber.SetLabelString(ref this.m_StatusMeet, meet.Replace("0.", "."));
        cNumber.Create(ref this.m_StatusHomerun, member.Homerun);
        cNumber.Create(ref this.m_StatusRbi, member.Rbi);
        return;
    }
}
