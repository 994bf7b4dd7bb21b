/*
 * Stage selection window, opened from the main city background with the hero set. It can switch to
 * the world map, close, or open the battle data window for a stage chosen by the name of the
 * clicked button's parent object. Each switch instantiates the next window under this window's
 * parent at local origin, with no rotation and unit scale, then destroys this one.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D;
public class TPIWIN_SingleBattleSelect : TPIWindow 
{
    public TPIWIN_WorldMap WorldMap;
    public TPIWIN_SingleBattleDataMsg BattleDataMsg;

    public NUnit CurrenHero;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Returns the base result inverted: false when the base accepted the message, true
        // otherwise.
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
    /// <summary>
    /// 跳转到世界地图
    /// </summary>
    /// <param name="Button"></param>
    public void OnGotoWorldMapClick(NIButton Button)
    {
        if (WorldMap != null)
        {
            var go = (TPIWIN_WorldMap)Instantiate(WorldMap);
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            Destroy(gameObject);
        }
    }

    public void OnColseWindowClick(NIButton Button)
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// 选择关卡并打开战斗数据窗口
    /// </summary>
    /// <param name="Button"></param>
    public void OnSelectButtonClick(NIButton Button)
    {
        if (BattleDataMsg != null)
        {
            var go = (TPIWIN_SingleBattleDataMsg)Instantiate(BattleDataMsg);
            // The hero is passed on so the data window can queue his position before the battle.
            go.CurrenHero = CurrenHero;
            go.transform.SetParent(transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // The parent's name picks the scene; for example, a button under map_stage_2 selects
            // sc_5H_003, and any other name leaves CurSelectScenc at the prefab's value.
            switch (Button.transform.parent.gameObject.name)
            {
                case "map_stage_1":
                    go.CurSelectScenc = SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_5H_002;
                    break;
                case "map_stage_2":
                    go.CurSelectScenc = SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_5H_003;
                    break;
                case "map_stage_3":
                    go.CurSelectScenc = SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_5H_004;
                    break;
            }
            Destroy(gameObject);
        }
    }

}
