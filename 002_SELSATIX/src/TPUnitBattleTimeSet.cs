/*
 * On Start, posts message 11801 from "SetBattleTime" to "NO_ALL", passing battleTime in the first
 * integer slot.
 */
using UnityEngine;
using ObteTia;
using SELSATIX.U3D.Frame;
 
public class TPUnitBattleTimeSet : MonoBehaviour
{
    public int battleTime;

    void Start ()
    {
        NFrame.AddMessage(11801, "SetBattleTime", "NO_ALL", battleTime,0, null);
    }

}
