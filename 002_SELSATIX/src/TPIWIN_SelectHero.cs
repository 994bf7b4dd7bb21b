/*
 * Hero selection window that, on save, opens the battle data window with the remembered scene and
 * then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPIWIN_SelectHero : TPIWindow 
{
    public TPIWIN_SingleBattleDataMsg DataMsg;
    public SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro SaveScenData;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {

            return true;
        }
        else
            return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    /// <summary>
    /// 保存并跳转
    /// </summary>
    /// <param name="Button"></param>
    public void OnSaveClick(NIButton Button)
    {
        // Without a DataMsg prefab the click does nothing and this window stays open.
        if (DataMsg != null)
        {
            var go = (TPIWIN_SingleBattleDataMsg)Instantiate(DataMsg);
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // Hands the scene back so the data window's battle button loads the same stage.
            go.CurSelectScenc = SaveScenData;
            Destroy(gameObject);
        }
    }
}
