/*
 * Battle data window for a chosen stage. It can start the battle by changing to CurSelectScenc, go
 * back to stage selection, or open hero selection. Each move replaces this window with the next
 * one under the same parent. CurSelectScenc arrives from the select window or from hero selection,
 * and CurrenHero from the select window.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D;
public class TPIWIN_SingleBattleDataMsg : TPIWindow 
{
    public SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro CurSelectScenc;
    public TPIWIN_SingleBattleSelect SelectWin;
    public TPIWIN_SelectHero HeroSelect;
    public NUnit CurrenHero;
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

    public void OnGotoBattleClick(NIButton Button)
    {
        // The scene change is requested before the save point is queued, and the hero position is
        // queued only when a hero was handed over.
        SELSATIX.U3D.Frame.NFrame.SceneManager.ChangeScene(CurSelectScenc);
        if (CurrenHero != null)
        {
            Vector3 Saver = CurrenHero.transform.position;
            TT_GameProcessControl.m_Instance.SavePoint.Enqueue(Saver);
        }
        Destroy(gameObject);

    }
    public void OnBackSelectClick(NIButton Button)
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
    public void OnGotoHeroSelectClick(NIButton Button)
    {
        if (HeroSelect != null)
        {
            var go = (TPIWIN_SelectHero)Instantiate(HeroSelect);
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // Hero selection keeps the scene so it can pass it back on save.
            go.SaveScenData = CurSelectScenc;
            Destroy(gameObject);
        }
    }
}
