/*
 * Holds a demo scene back until a message arrives. Awake disables the camera animators and hides
 * the key objects. Init registers with the message pool and switches on the logic nodes one per
 * step. When message 1304 arrives, ActiveAllNode enables the animators, shows the key objects and
 * starts the raid battle if a manager exists. OnDestroy unregisters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.Message;

public class TP_scDemo_ProcedureSequence : NFSLocalSceneManager, IMessageReceiver
{
    public GameObject[] m_LogicNodes;
    public Animator[] m_CameraControler;
    public GameObject[] m_KeyObjects;

    public void Awake()
    {
        if(m_CameraControler != null && m_CameraControler.Length > 0)
        {
            foreach(Animator token in m_CameraControler)
            {
                if(token != null)
                {
                    token.enabled = false;
                }
            }
        }

        if(m_KeyObjects != null && m_KeyObjects.Length > 0)
        {
            foreach(GameObject token in m_KeyObjects)
            {
                if(token != null)
                {
                    token.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Yields after each activated node, so activation spreads across the caller's steps. Null
    /// entries cost no step, and with no nodes it finishes without yielding.
    /// </summary>
    public override IEnumerator<int> Init()
    {
        if (NFrame.MessagePool != null)
        {
            // Registering here lets OnHandleMSG receive the IDs that GetInterestMSGsID lists, and
            // OnDestroy undoes it.
            NFrame.MessagePool.Register(this);
        }

        if (m_LogicNodes != null && m_LogicNodes.Length > 0)
        {
            foreach (GameObject token in m_LogicNodes)
            {
                if (token != null)
                {
                    token.SetActive(true);
                    yield return 0;
                }
            }
        }
      
    }

    private void ActiveAllNode()
    {
        if (m_CameraControler != null && m_CameraControler.Length > 0)
        {
            foreach (Animator token in m_CameraControler)
            {
                if (token != null)
                {
                    token.enabled = true;
                }
            }
        }

        if (m_KeyObjects != null && m_KeyObjects.Length > 0)
        {
            foreach (GameObject token in m_KeyObjects)
            {
                if (token != null)
                {
                    token.gameObject.SetActive(true);
                }
            }
        }

        // The battle starts only after the cameras and key objects are live, and only when a
        // battle manager instance exists.
        if (TP_RaidBattle_BattleManager.Instance != null)
        {
            TP_RaidBattle_BattleManager.Instance.StartBattle();
        }
    }

    /// <summary>
    /// Builds a new list on each call, holding the only ID this class reacts to.
    /// </summary>
    public List<int> GetInterestMSGsID()
    {
        List<int> _InterestList = new List<int>();
        _InterestList.Add(1304);
        return _InterestList;
    }

    public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
    {
        switch (_ID)
        {
            case 1304:
                {
                    ActiveAllNode();
                }
                break;
            // Any other ID is ignored, so only 1304 triggers ActiveAllNode.
            default:
                break;
        }
    }


    public void OnDestroy()
    {
        if (NFrame.MessagePool != null)
        {
            NFrame.MessagePool.Unregister(this);
        }
    }
}
