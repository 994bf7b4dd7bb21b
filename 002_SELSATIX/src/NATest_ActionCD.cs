/*
 * Inspector aid that copies the manager's countdown and cooldown percent for ActionType into
 * public fields every frame; both of those manager methods return 0 in NActionManager.
 */
using UnityEngine;

public class NATest_ActionCD : MonoBehaviour 
{
    public NActionManager m_Manager;

    public NAType ActionType;

    public float CountDown;

    public float Percent;

	// Update is called once per frame
	void Update () 
    {
        if (m_Manager==null)
        {
            return;
        }
        CountDown = m_Manager.GetActionCountDown(ActionType);
        Percent = m_Manager.GetActionCDPercent(ActionType);
	}
}
