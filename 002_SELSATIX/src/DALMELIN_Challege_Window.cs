/*
 * Refreshes the challenge screen each time it is enabled. It redraws the formation labels from
 * their stored values, then rebuilds the ranking list. InitRankData clears pkList's children, asks
 * skyTowerLogic to fetch its data, and adds one list node per entry of
 * SkyTowerLogic.STD.skyTowerDataList.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;

public class DALMELIN_Challege_Window : MonoBehaviour {

    public DALMELIN_Challege_FormationTextControl formationTextControl;
    public DALMELIN_AddButtonGround addButtonGround;

    public JW_Win_Challenges win_Challenges;

    public Text PlayerBattleValue;
    public GameObject pvpLogicObj;
    public SkyTowerLogic skyTowerLogic;

    public DALMELIN_PKList pkList;

    public DALMELIN_Challege_Window()
    {
    
    }
    public void InitRankData()
    {
        Transform[] objs = pkList.GetComponentsInChildren<Transform>();
        // The loop starts at 1 because GetComponentsInChildren puts pkList's own transform at
        // index 0, and the list itself must survive.
        for (int i = 1; i < objs.Length; i++)
        {
            Destroy(objs[i].gameObject);
        }
        skyTowerLogic.GetSkyTowerData();

        foreach (AttackerData _var in SkyTowerLogic.STD.skyTowerDataList)
        {
            pkList.CreatePlayerlistNode(_var.attackerRanking, _var.attackerMark, _var.attackerShowName, _var.attackerID);
        }
    }

    void Awake()
    {
        PlayerBattleValue.text = "0";
    }
    void OnEnable()
    {
        formationTextControl._UpdateText();
        InitRankData();
    }
}
