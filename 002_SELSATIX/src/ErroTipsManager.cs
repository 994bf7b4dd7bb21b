/*
 * Turns game messages about failed player actions into on-screen tips. InterestAdd subscribes to a
 * fixed set of tip message IDs, and HandleMessage routes each one to a method that builds a text
 * and passes it to TipBox.AddInfo. The item-related messages carry a List<string> in _Data and
 * produce one tip per entry. Some texts are hard-coded literals, and others are fetched by key
 * through NLocalize.Text.
 */
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using UnityEngine;

public class ErroTipsManager : NMessageObject
{
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {

        // The base class decides whether this message applies. If it rejects the message, no tip
        // is shown and false is returned. Once the message is accepted, true is returned for every
        // ID, including IDs with no matching case.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case (int)TheGameMessageID.ReTip_ItemNeed:
                    if (_Data != null)
                    {
                        // _Data must be a List<string>, and any other type makes this cast throw.
                        // Null data is skipped without a tip, and an empty list produces no tips.
                        List<string> needItemList = (List<string>)_Data;
                        ItemNeedErro(needItemList.ToArray());
                    }
                    break;

                case (int)TheGameMessageID.ReTip_UnPickItem:
                    if (_Data != null)
                    {
                        List< string> unPickUp_itemlist = (List<string>)_Data;
                        NeedPickUpErro(unPickUp_itemlist.ToArray()); 
                    }
                    break;

                // This ID is subscribed in InterestAdd, but it is accepted here without showing
                // any tip.
                case (int)TheGameMessageID.ReTip_CostNoEnough:
                    break;

                case (int)TheGameMessageID.ReTip_WorkerAdd:
                    WorkerAddErro();
                    break;

                case (int)TheGameMessageID.ReTip_PackNoSpace:
                    PacketNoSpace();
                    break;

                case (int)TheGameMessageID.ReTip_HeroteamFull:
                    HeroTakeFull();
                    break;

                case (int)TheGameMessageID.ReTip_Needfoodchunk:
                    NoBread();
                    break;

                case (int)TheGameMessageID.ReTip_Needfoodchunk_map:
                    NoBread_Map();
                    break;

                case (int)TheGameMessageID.ReTip_NohaveHero:
                    NoHero();
                    break;               
            }
            return true;
            
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        // The base IDs come first. A message ID only reaches HandleMessage if it is added to this
        // list, so any new case in the switch also needs a line here.
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)TheGameMessageID.ReTip_ItemNeed);
        _ListOfID.Add((int)TheGameMessageID.ReTip_UnPickItem);
        _ListOfID.Add((int)TheGameMessageID.ReTip_CostNoEnough);
        _ListOfID.Add((int)TheGameMessageID.ReTip_WorkerAdd);
        _ListOfID.Add((int)TheGameMessageID.ReTip_PackNoSpace);
        _ListOfID.Add((int)TheGameMessageID.ReTip_HeroteamFull);
        _ListOfID.Add((int)TheGameMessageID.ReTip_Needfoodchunk);
        _ListOfID.Add((int)TheGameMessageID.ReTip_Needfoodchunk_map);
        _ListOfID.Add((int)TheGameMessageID.ReTip_NohaveHero);


    }

    public void ItemNeedErro(string[] NeedItems)
    {
        // Each entry gets its own tip, in list order. For example, two missing items produce two
        // separate tips, each with the same fixed prefix.
        foreach (var item in NeedItems)
        {
            string tempInfo = "缺少" + item;
            TipBox.AddInfo(tempInfo);
        }
    }


    public void WorkerAddErro()
    {
        string tempInfo = "工人数量不足";
        TipBox.AddInfo(tempInfo);

    }

    public void PacketNoSpace()
    {
        string tempInfo = "背包已满";
        TipBox.AddInfo(tempInfo);
    }

    public void HeroTakeFull()
    {
        string tempInfo = "您的探险队伍已满";
        TipBox.AddInfo(tempInfo);
    }

    public void NeedPickUpErro(string[] PickUpItems)
    {
        // Each item name is placed between two fixed text pieces, giving one tip per item that has
        // not been picked up.
        foreach (var item in PickUpItems)
        {
            string tempInfo = "您有关键道具" + item + "未拾取";
            TipBox.AddInfo(tempInfo);
        }
    }


    public void NoBread()
    {
        // These three tips come from the localization table by key, unlike the literal texts
        // above. NoBread and NoBread_Map use different keys.
        string tempInfo = SELSATIX.U3D.Utilities.NLocalize.Text("SystemText_NeedBread"); 
        TipBox.AddInfo(tempInfo);
    }

    public void NoBread_Map()
    {
            string tempInfo =SELSATIX.U3D.Utilities.NLocalize.Text("SystemText_NoBread"); 
        TipBox.AddInfo(tempInfo);
    }

    public void NoHero()
    {
        string tempInfo = SELSATIX.U3D.Utilities.NLocalize.Text("SystemText_NeedHero"); 
        TipBox.AddInfo(tempInfo);
    }
}
