/*
 * Window with no message handling of its own: HandleMessage passes the base result through and
 * registers no IDs. The back button and CloseWindow both destroy the window's game object.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TPIWin_StopGame : TPIWindow
{
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            { 
 
            }

            return true;
        }

        return false;
    }
    

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

    }

    //退出游戏

    public void OnQuitSingleClick(NIButton Button) 
    { 
        
    }

    public void OnBackSingleBattleClick(NIButton Button) 
    { 
        Destroy( gameObject);
    }

    public void CloseWindow()
    {
        Destroy(gameObject);
    }
}
