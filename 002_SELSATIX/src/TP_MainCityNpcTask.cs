/*
 * Lets a main-city NPC offer a task talk tied to the game's current process step. Start disables
 * the trigger collider. Update enables it only while the current process equals
 * CurrenUseTriggerProcess and the hero has not yet walked in, and disables it once the process
 * reaches Over. Entering the trigger or calling OnOpenTaskTalk posts an OpenNpcTaskTalkWindow
 * message carrying one entry of CurTaskData.
 */
using System;
using UnityEngine;

public class TP_MainCityNpcTask : MonoBehaviour
{
    [Serializable]
    public class TaskData
    {
        public string TaskDscription;
        public Sprite Icon;
        public string ButtonDscription;
        public string WhoName;
        public AudioClip UseSpeakClip;
    }
	public Transform TaskTriggerPoint;
	public  int CurrenUseTriggerProcess;
	public Collider Triger;
    /// <summary>
    /// Set when a hero enters the trigger; nothing in this class clears it, so Update never enables
    /// the collider again afterwards.
    /// </summary>
    bool IsTriger = false;
    public TaskData[] CurTaskData;
	public NUnit NpcUnit;
    void Start()
    {
        if (Triger == null)
        {
            // Falls back to a capsule collider on the same object when none is assigned in the
            // inspector.
            Triger = GetComponent<CapsuleCollider>();
        }

	    NpcUnit = GetComponentInChildren<NUnit>();
        Triger.enabled = false;
    }
    void Update()
    {

		if (TT_GameProcessControl.m_Instance.CurrentProcess == (int)TT_GameProcessControl.emProcessTpye.Over && Triger.enabled==true)
		{
			Triger.enabled = false;
			return;
		}

        if (TT_GameProcessControl.m_Instance.CurrentProcess == CurrenUseTriggerProcess && Triger.enabled == false && IsTriger==false)
        {
            Triger.enabled = true;
        }
    }
    public void OnOpenTaskTalk()
    {
        // The entry index follows the current process relative to CurrenUseTriggerProcess: equal
        // uses [0], one behind uses [1], one ahead uses [2] and Over uses [3]. For example, with 3
        // configured, process 4 picks [2]. Each case needs the array to be long enough, or nothing
        // is posted.
        if (CurrenUseTriggerProcess == TT_GameProcessControl.m_Instance.CurrentProcess)
        {
            if (CurTaskData != null && CurTaskData.Length >= 1)
            {
                SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.OpenNpcTaskTalkWindow, "ChangeToDungu000", ReceiverKey.NO_ALL, CurrenUseTriggerProcess, 0, CurTaskData[0]);
            }
			Triger.enabled = false;
        }
        else 
        {
            if (CurrenUseTriggerProcess - 1 == TT_GameProcessControl.m_Instance.CurrentProcess)
            {
                if (CurTaskData != null && CurTaskData.Length >= 2)
                {
                    SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.OpenNpcTaskTalkWindow, "ChangeToDungu000", ReceiverKey.NO_ALL, CurrenUseTriggerProcess, 0, CurTaskData[1]);
                }
            }
            if (CurrenUseTriggerProcess + 1 == TT_GameProcessControl.m_Instance.CurrentProcess)
            {
                if (CurTaskData != null && CurTaskData.Length >= 3)
                {
                    SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.OpenNpcTaskTalkWindow, "ChangeToDungu000", ReceiverKey.NO_ALL, CurrenUseTriggerProcess, 0, CurTaskData[2]);
                }
            }

			if (TT_GameProcessControl.m_Instance.CurrentProcess == (int)TT_GameProcessControl.emProcessTpye.Over)
			{
                if (CurTaskData != null && CurTaskData.Length >= 4)
                {
                    SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.OpenNpcTaskTalkWindow, "ChangeToDungu000", ReceiverKey.NO_ALL, CurrenUseTriggerProcess, 0, CurTaskData[3]);
                }
			}
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (LayerMask.LayerToName(other.gameObject.layer) == "Unit")
        {
            NUnit OtherUnit = other.GetComponent<NUnit>();

            // Only a hero-camp unit on the Unit layer starts the talk, and only when at least one
            // entry exists.
            if (OtherUnit.m_Camp == NUCamp.CAMPTYPE.ciHero)
            {
                if (CurTaskData != null && CurTaskData.Length >= 1)
                {
                    Triger.enabled = false;
                    IsTriger = true;
                    SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.OpenNpcTaskTalkWindow, "ChangeToDungu000", ReceiverKey.NO_ALL, CurrenUseTriggerProcess, 0, CurTaskData[0]);
                }
            }
        }
    }
}
