/*
 * Step event that posts the configured message ID, its two integers and its object to
 * NFrame.MessagePool, with an empty string and the "NO_ALL" label.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;

public class NAStepEvent_SendSystemMessage : NAStepEvent
{
    public int m_MessageID;
    public int m_LP;
    public int m_HP;
    public Object m_Ob;

    public override void Do()
    {
        base.Do();
        NFrame.MessagePool.Add(m_MessageID, string.Empty, "NO_ALL", m_LP, m_HP, m_Ob);
    }
}
