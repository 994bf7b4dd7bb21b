/*
 * World map window whose back button replaces it with a new stage selection window under the same
 * parent; without a SelectWin prefab the click does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPIWIN_WorldMap : TPIWindow 
{
    public TPIWIN_SingleBattleSelect SelectWin;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Like the stage selection window, returns the base result inverted.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {

            return false;
        }
        return true;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }
    public void OnGotoBackClick(NIButton Button)
    {
        if (SelectWin != null)
        {
            var go = (TPIWIN_SingleBattleSelect)Instantiate(SelectWin);
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            Destroy(gameObject);
        }
    }
}
