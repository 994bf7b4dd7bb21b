/*
 * Message IDs that UmengSDKConnecter subscribes to for user level, bonus, sign-in and sign-out
 * events.
 */
using UnityEngine;
using SELSATIX.Message;
using SELSATIX.U3D.Frame;

public class TP_SDKMessage : NFMessage
{
    public const int UMSDK_SetUserLevel = 80002;
    public const int UMSDK_BounsSet = 80003;
    public const int UMSDK_UserSignIn = 80004;
    public const int UMSDK_UserSignOut = 80005;
}
