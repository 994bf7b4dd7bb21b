/*
 * Message id constants. PGInput posts PM_Skill (90011) to NFrame.MessagePool while J is held.
 */
using System;
using UnityEngine;
using SELSATIX.U3D.Frame;
// 移动定义
public class PGMessage : NIMessage
{
    public const Int32 PM_Move = 90000;
    public const Int32 PM_MoveStop = 90001;

    public const Int32 PM_Turn = 90003;
    public const Int32 PM_TurnStop = 90004;

    public const Int32 PM_Skill = 90011;

    public const int PM_VDPoint = 810101;
    public const int PM_VDDirect = 810102;
}
