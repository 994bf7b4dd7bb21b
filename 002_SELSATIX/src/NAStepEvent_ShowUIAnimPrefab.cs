/*
 * Step event that posts message 11204 with the UI prefab.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class NAStepEvent_ShowUIAnimPrefab :  NAStepEvent
{
    public GameObject m_UIPrefab;
    public float m_Time;
    public override void Do()
    {
        base.Do();
        // m_Time is sent in hundredths as an int, so 1.5 becomes 150.
        NFrame.MessagePool.Add(11204, string.Empty, "NO_ALL", (int)(m_Time * 100), 0, m_UIPrefab);
    }
}
