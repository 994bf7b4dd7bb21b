/*
 * Hands out spawn points from a list filled from child components, each point at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TP_SingleBattleBornPoint : MonoBehaviour
{
    [SerializeField]
    private List<TP_BornPointData> BornPoints;
    // Use this for initialization
    void Awake()
    {
        if (BornPoints == null || BornPoints.Count < 1)
            BornPoints.AddRange(GetComponentsInChildren<TP_BornPointData>(true));
    }

    public TP_BornPointData PickBornPoint(NUnit.UnitBattleClass _BC)
    {
        TP_BornPointData ret = null;
        if (BornPoints == null || BornPoints.Count < 1)
        {
            BornPoints = new List<TP_BornPointData>();
            BornPoints.AddRange(GetComponentsInChildren<TP_BornPointData>(true));
        }
        if (BornPoints != null && BornPoints.Count > 0)
        {
            List<TP_BornPointData> tempList = new List<TP_BornPointData>();
            foreach (TP_BornPointData bp in BornPoints)
            {
                if (bp != null && bp.m_Picked == false)
                {
                    // An exact class match wins, and the last unpicked one found is kept;
                    // otherwise the first unpicked point of the same base type is used.
                    if (bp.m_UnitClass == _BC)
                        ret = bp;
                    else if (NUnit.GetBCBaseType(_BC) == NUnit.GetBCBaseType(bp.m_UnitClass))
                        tempList.Add(bp);
                }
            }
            if (ret == null && tempList.Count > 0)
                ret = tempList[0];
        }
        if (ret != null)
            ret.m_Picked = true;
        return ret;
    }

}
