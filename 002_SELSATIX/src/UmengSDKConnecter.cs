/*
 * Forwards game events to Umeng analytics. Awake starts the SDK, and sets IsOnline, only when both
 * AppKey and ChannelId are set. HandleMessage dispatches the messages registered through
 * InterestAdd to the sign-in, level and bonus wrappers. Sign-in needs IsOnline and sets IsLogin,
 * and level and bonus reports are dropped until then.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.Message;
using SELSATIX.U3D.Frame;

public class UmengSDKConnecter : NMessageObject
{
    public string AppKey;
    public string ChannelId;
    public bool DEBUG;

    private static UmengSDKConnecter m_Instance;
    private bool IsLogin = false;//是否登入
    private bool  IsOnline = false;//是否在线
    public static UmengSDKConnecter Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        if (string.IsNullOrEmpty(AppKey) || string.IsNullOrEmpty(ChannelId))
        {
            return;
        }

        Umeng.Analytics.StartWithAppKeyAndChannelId(AppKey, ChannelId);
        Umeng.Analytics.SetLogEnabled(DEBUG);
        IsOnline = true;
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Handles nothing when the base returns false, and then returns false itself.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case TP_SDKMessage.UMSDK_BounsSet:
                    if (_Data != null)
                    {
                        // _Data must be a BunusData here, or the cast throws.
                        BunusData arg = (BunusData)_Data;
                        SetBouns(arg.ItemName, arg.Amount, arg.Price, arg.BonusTpye);
                    }
                    break;
                case TP_SDKMessage.UMSDK_SetUserLevel:
                    {
                        // The level arrives in the low integer parameter, not in _Data.
                        SetUserLevel(_L);
                    }
                    break;
                case TP_SDKMessage.UMSDK_UserSignIn:
                    {
                        if (_Data != null)
                        {
                            // The user ID must arrive as a string in _Data.
                            string userID = (string)_Data;
                            UserSignIn(userID);
                        }
                    }
                    break;
                case TP_SDKMessage.UMSDK_UserSignOut:
                    {
                        UserSignOut();
                    }
                    break;
                default:
                    break;
            }

            return true;
        }

        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add(TP_SDKMessage.UMSDK_BounsSet);
        _ListOfID.Add(TP_SDKMessage.UMSDK_SetUserLevel);
        _ListOfID.Add(TP_SDKMessage.UMSDK_UserSignIn);
        _ListOfID.Add(TP_SDKMessage.UMSDK_UserSignOut);
    }

    public void UserSignIn(string UserID)
    {
        if (string.IsNullOrEmpty(UserID))
        {
            return;
        }

        if (!IsOnline)
            return;
        // This flag gates SetUserLevel and SetBouns, which report nothing until a sign-in
        // succeeds.
        IsLogin = true;
        Umeng.GA.ProfileSignIn(UserID);
    }

    public void UserSignOut()
    {
        Umeng.GA.ProfileSignOff();
    }

    public void SetUserLevel(int Level)
    {
        if (IsLogin) 
        Umeng.GA.SetUserLevel(Level);
    }

    public void SetBouns(string item, int amount, double price, int BounsTpye)
    {
        if (!IsLogin) return;
        // Drops empty item names, non-positive amounts and negative prices; a zero price passes.
        if (string.IsNullOrEmpty(item) || amount <= 0 || price < 0) return;
        // The integer is cast straight to the SDK's bonus source enum, so callers must send that
        // enum's values.
        Umeng.GA.BonusSource isouse = (Umeng.GA.BonusSource)BounsTpye;
        Umeng.GA.Bonus(item, amount, price, isouse);
    }
}

/// <summary>
/// Payload for UMSDK_BounsSet, which HandleMessage reads and passes field by field to SetBouns.
/// </summary>
public class BunusData
{
    public string ItemName;
    public int Amount;
    public double Price;
    public int BonusTpye;
}
