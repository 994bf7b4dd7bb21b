/*
 * Keyboard test driver for an action manager. Pressing the test key plays the chosen action type,
 * and pressing the stop key stops the current action; both keys are ignored while no manager is
 * set.
 */
using UnityEngine;

public class NTest_AminTest : MonoBehaviour {

    public NActionManager m_Aim;
    public NAType m_ActiomType;
    public KeyCode m_TestKey;
    public KeyCode m_StopKey;
    

    public void Update()
    {
        if (Input.GetKeyDown(m_TestKey)&&m_Aim!=null)
        {
            m_Aim.Play(m_ActiomType);
        }
        if (Input.GetKeyDown(m_StopKey) && m_Aim != null)
        {
            m_Aim.Stop();
        }
    }
}
