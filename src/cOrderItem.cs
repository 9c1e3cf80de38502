/*
 * One draggable member row on the order screen. The Set overloads build a cAccessSetInfo from
 * server team-member or pro-player data and show the name plate; the four-argument forms also set
 * the defence icon and RealDefencePosition. Pointer handlers on the name part and the defence part
 * record which part was touched in DragTarget, then raise per-type UnityEvents that callers manage
 * through AddEvent, RemoveEvent, SetEvent and ClearEvent. Swap exchanges the contents of two rows
 * according to a drag mode.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Common/Order Item")]
public sealed class cOrderItem : cMonoBehaviourEx
{
    /// <summary>
    /// One event slot per eEventType value, indexed by casting the enum, so this relies on the
    /// values running from 0 to 7 without gaps; GetEvent creates the slots lazily.
    /// </summary>
    private cPointerEvent[] m_PointerEvent = new cPointerEvent[Enum.GetNames(typeof(eEventType)).Length];
    [HeaderAttribute("名前")]
    [SerializeField]
    private Image m_NamePlate;
    [SerializeField]
    private cText m_MemberName;
    [HeaderAttribute("守備位置")]
    [SerializeField]
    private Image m_Defence;

    public cOrderItem()
    {
    }

    public int MemberID { get; private set; }

    public int UniformNumber { get; private set; }

    public cOrderController.cAccessSetInfo MemberInfo { get; private set; }

    /// <summary>
    /// Position the row is placed at; only the four-argument Set writes it. It can differ from
    /// MemberInfo.DefencePosition, which chooses the name plate.
    /// </summary>
    public cCharactorData.ePOSITION RealDefencePosition { get; private set; }

    /// <summary>
    /// Records which part was last touched: the pointer handlers set Plate or Defenced, and the
    /// three-argument Set resets it to None.
    /// </summary>
    public cOrderController.eDragMode DragTarget { get; private set; }

    /// <summary>
    /// value1's member is saved first because value1.Set overwrites its properties before value2 is
    /// filled. Plate mode moves members: if either row is BATTER, each row keeps its own position
    /// and icon; otherwise each member carries its position along. Defenced mode leaves members in
    /// place and trades only positions, and does nothing if either row is BATTER. Any other mode
    /// changes nothing.
    /// </summary>
    public static void Swap(cOrderController.eDragMode mode, ref cOrderItem value1, ref cOrderItem value2)
    {
        var memberInfo = value1.MemberInfo;
        var memberId = value1.MemberID;
        var uniformNumber = value1.UniformNumber;
        switch (mode)
        {
            case cOrderController.eDragMode.Plate:
            {
                if ((value1.RealDefencePosition == cCharactorData.ePOSITION.BATTER) || (value2.RealDefencePosition == cCharactorData.ePOSITION.BATTER))
                {
                    value1.Set(value2.MemberInfo, value2.MemberID, value2.UniformNumber);
                    value2.Set(memberInfo, memberId, uniformNumber);
                }
                else
                {
                    var position = value1.RealDefencePosition;
                    value1.Set(value2.MemberInfo, value2.MemberID, value2.UniformNumber, value2.RealDefencePosition);
                    value2.Set(memberInfo, memberId, uniformNumber, position);
                }
                break;
            }
            case cOrderController.eDragMode.Defenced:
            {
                if ((value1.RealDefencePosition != cCharactorData.ePOSITION.BATTER) && (value2.RealDefencePosition != cCharactorData.ePOSITION.BATTER))
                {
                    var position = value1.RealDefencePosition;
                    value1.Set(memberInfo, memberId, uniformNumber, value2.RealDefencePosition);
                    value2.Set(value2.MemberInfo, value2.MemberID, value2.UniformNumber, position);
                }
                break;
            }
        }
        return;
    }

    /// <summary>
    /// Requires a non-null member_info, and an m_NamePlate with a sprite whenever the position maps
    /// to a plate, since both are read without checks. This overload leaves RealDefencePosition and
    /// the defence icon untouched.
    /// </summary>
    public void Set(cOrderController.cAccessSetInfo member_info, int id, int uniform_number)
    {
        int plateNo;
        cGraphicAutoBind bind;
        string name;
        this.DragTarget = cOrderController.eDragMode.None;
        this.MemberID = id;
        this.UniformNumber = uniform_number;
        this.MemberInfo = member_info;
        plateNo = -1;
        switch (member_info.DefencePosition)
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
        // Comparing sprite names skips the reload when the same plate is already shown, e.g. a
        // pitcher row given another pitcher keeps "ks_shi_ord_d023", and its name text stays
        // visible.
        if ((plateNo != -1) && (this.m_NamePlate.sprite.name != "ks_shi_ord_d" + plateNo.ToString("000")))
        {
            bind = cGraphicAutoBind.Create(this.m_NamePlate, "atlas/order", "OrderSelect", "ks_shi_ord_d" + plateNo.ToString("000"));
            bind.SetTransparency(this.m_NamePlate.sprite);
            // The name text is hidden while the new plate loads and is shown again from
            // OnLoadFinished.
            cExtensions.SafeSetActivate(this.m_MemberName, false, false);
            bind.OnLoadFinished = () => cExtensions.SafeSetActivate(this.m_MemberName, true, false);
        }
        name = member_info.Name;
        if (name.Length == 2)
        {
            name = name.Insert(1, "　");
        }
        if (this.m_MemberName != null)
        {
            this.m_MemberName.SetMessage(name);
        }
        return;
    }

    /// <summary>
    /// These server overloads convert their data with cAccessStatusSetInfo.Create and return with
    /// no change on null input; a team member supplies its own id and number, while a pro player's
    /// uniform number comes from the caller.
    /// </summary>
    public void Set(cServerConnectManager.cTeammemberInfo member)
    {
        cOrderController.cAccessSetInfo info;
        if (member == null)
        {
            return;
        }
        info = null;
        info = cOrderController.cAccessStatusSetInfo.Create(member);
        this.Set(info, member.id, member.number);
        return;
    }

    public void Set(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo player, int uniform_number)
    {
        cOrderController.cAccessSetInfo info;
        if (player == null)
        {
            return;
        }
        info = null;
        info = cOrderController.cAccessStatusSetInfo.Create(player);
        this.Set(info, player.id, uniform_number);
        return;
    }

    /// <summary>
    /// Same conversion as the overloads above, but routed through the four-argument Set, so the
    /// defence icon and RealDefencePosition are set as well.
    /// </summary>
    public void Set(cServerConnectManager.cTeammemberInfo member, cCharactorData.ePOSITION real_defence_type)
    {
        cOrderController.cAccessSetInfo info;
        if (member == null)
        {
            return;
        }
        info = null;
        info = cOrderController.cAccessStatusSetInfo.Create(member);
        this.Set(info, member.id, member.number, real_defence_type);
        return;
    }

    public void Set(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo player, cCharactorData.ePOSITION real_defence_type, int uniform_number)
    {
        cOrderController.cAccessSetInfo info;
        if (player == null)
        {
            return;
        }
        info = null;
        info = cOrderController.cAccessStatusSetInfo.Create(player);
        this.Set(info, player.id, uniform_number, real_defence_type);
        return;
    }

    /// <summary>
    /// Runs the three-argument Set first, which also resets DragTarget, and then the defence icon.
    /// Each of the nine fielding positions has its own sprite number from 27 to 35, and any other
    /// position, such as BATTER, leaves the icon as it was. RealDefencePosition is stored even when
    /// m_Defence is unassigned.
    /// </summary>
    public void Set(cOrderController.cAccessSetInfo member_info, int id, int uniform_number, cCharactorData.ePOSITION real_defence_type)
    {
        var defenceNo = -1;
        this.Set(member_info, id, uniform_number);
        if (this.m_Defence != null)
        {
            switch (real_defence_type)
            {
                case cCharactorData.ePOSITION.PITCHER:
                {
                    defenceNo = 27;
                    break;
                }
                case cCharactorData.ePOSITION.CATCHER:
                {
                    defenceNo = 28;
                    break;
                }
                case cCharactorData.ePOSITION.FIRST:
                {
                    defenceNo = 29;
                    break;
                }
                case cCharactorData.ePOSITION.SECOND:
                {
                    defenceNo = 30;
                    break;
                }
                case cCharactorData.ePOSITION.THIRD:
                {
                    defenceNo = 31;
                    break;
                }
                case cCharactorData.ePOSITION.SHORT:
                {
                    defenceNo = 32;
                    break;
                }
                case cCharactorData.ePOSITION.RIGHT:
                {
                    defenceNo = 33;
                    break;
                }
                case cCharactorData.ePOSITION.LEFT:
                {
                    defenceNo = 34;
                    break;
                }
                case cCharactorData.ePOSITION.CENTER:
                {
                    defenceNo = 35;
                    break;
                }
            }
            if (defenceNo != -1)
            {
                cGraphicAutoBind.Create(this.m_Defence, "atlas/order", "OrderSelect", "ks_shi_ord_d" + defenceNo.ToString("000"));
            }
        }
        this.RealDefencePosition = real_defence_type;
        return;
    }

    /// <summary>
    /// Name-part handlers set DragTarget to Plate before raising their event, so listeners that
    /// receive this row can read which part was touched.
    /// </summary>
    public void OnMemberPointerDown(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Plate;
        this.CallEvent(eEventType.MemberPointerDown);
        return;
    }

    public void OnMemberPointerUp(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Plate;
        this.CallEvent(eEventType.MemberPointerUp);
        return;
    }

    public void OnMemberPointerEnter(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Plate;
        this.CallEvent(eEventType.MemberPointerEnter);
        return;
    }

    public void OnMemberPointerExit(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Plate;
        this.CallEvent(eEventType.MemberPointerExit);
        return;
    }

    /// <summary>
    /// Defence-part handlers set DragTarget to Defenced, the mode in which Swap trades only
    /// positions.
    /// </summary>
    public void OnDefencePointerDown(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Defenced;
        this.CallEvent(eEventType.DefencePointerDown);
        return;
    }

    public void OnDefencePointerUp(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Defenced;
        this.CallEvent(eEventType.DefencePointerUp);
        return;
    }

    public void OnDefencePointerEnter(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Defenced;
        this.CallEvent(eEventType.DefencePointerEnter);
        return;
    }

    public void OnDefencePointerExit(BaseEventData e)
    {
        this.DragTarget = cOrderController.eDragMode.Defenced;
        this.CallEvent(eEventType.DefencePointerExit);
        return;
    }

    /// <summary>
    /// Creates the array and the requested slot on first use, so AddEvent, RemoveEvent and
    /// ClearEvent always receive a non-null event.
    /// </summary>
    private cPointerEvent GetEvent(eEventType type)
    {
        if (this.m_PointerEvent == null)
        {
            this.m_PointerEvent = new cPointerEvent[Enum.GetNames(typeof(eEventType)).Length];
        }
        if (this.m_PointerEvent[(int)type] == null)
        {
            this.m_PointerEvent[(int)type] = new cPointerEvent();
        }
        return this.m_PointerEvent[(int)type];
    }

    /// <summary>
    /// Applies fnc, which is either AddListener or RemoveListener, to each non-null call; a null
    /// fnc or a null call array does nothing.
    /// </summary>
    private void RegisterEvent(UnityAction<UnityAction<cOrderItem>> fnc, params UnityAction<cOrderItem>[] calls)
    {
        if ((fnc == null) || (calls == null))
        {
            return;
        }
        foreach (var call in calls)
        {
            if (call != null)
            {
                fnc.Invoke(call);
            }
        }
        return;
    }

    /// <summary>
    /// Creates no slots, so an event type with no registered listeners is skipped without error;
    /// the row passes itself to every listener.
    /// </summary>
    private void CallEvent(eEventType type)
    {
        if ((this.m_PointerEvent != null) && (this.m_PointerEvent.Length > (int)type) && (this.m_PointerEvent[(int)type] != null))
        {
            this.m_PointerEvent[(int)type].Invoke(this);
        }
        return;
    }

    public void AddEvent(eEventType type, params UnityAction<cOrderItem>[] calls)
    {
        var pointerEvent = this.GetEvent(type);
        if (pointerEvent == null)
        {
            return;
        }
        this.RegisterEvent(new UnityAction<UnityAction<cOrderItem>>(pointerEvent.AddListener), calls);
        return;
    }

    public void RemoveEvent(eEventType type, params UnityAction<cOrderItem>[] calls)
    {
        var pointerEvent = this.GetEvent(type);
        if (pointerEvent == null)
        {
            return;
        }
        this.RegisterEvent(new UnityAction<UnityAction<cOrderItem>>(pointerEvent.RemoveListener), calls);
        return;
    }

    public void ClearEvent(eEventType type)
    {
        var pointerEvent = this.GetEvent(type);
        if (pointerEvent != null)
        {
            pointerEvent.RemoveAllListeners();
        }
        return;
    }

    /// <summary>
    /// Replaces all listeners for the type by clearing first and then adding the given calls.
    /// </summary>
    public void SetEvent(eEventType type, params UnityAction<cOrderItem>[] calls)
    {
        this.ClearEvent(type);
        this.AddEvent(type, calls);
        return;
    }

    [Serializable]
    private sealed class cPointerEvent : UnityEvent<cOrderItem>
    {
        public cPointerEvent()
        {
        }
    }

    /// <summary>
    /// The values also serve as indices into m_PointerEvent, whose length comes from the number of
    /// names in this enum.
    /// </summary>
    public enum eEventType
    {
        MemberPointerDown = 0,
        MemberPointerUp = 1,
        MemberPointerEnter = 2,
        MemberPointerExit = 3,
        DefencePointerDown = 4,
        DefencePointerUp = 5,
        DefencePointerEnter = 6,
        DefencePointerExit = 7,
    }
}
