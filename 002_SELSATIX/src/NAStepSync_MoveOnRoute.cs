/*
 * Step sync that drives an NFPathDriver along its route through an iterator stepped by hand.
 * jsDoing creates the iterator, each SyncUpdate advances it once, and when it runs out the step is
 * stopped. jsDone stops the driver and drops the iterator.
 */
using System.Collections;
using UnityEngine;

public class NAStepSync_MoveOnRoute : NAStepSyncCompont
{
    public NFPathDriver m_Driver;
    IEnumerator MoveIT;
    public override void Init(NAStep _Owner)
    {
        base.Init(_Owner);
        if (m_Driver == null)
        {
            m_Driver = m_Owner.Action.Manager.Owner.GetComponent<NFPathDriver>();
        }
    }

    public override void SyncUpdate(float _Percent)
    {
        // MoveNext returning false means the route finished, or no driver was found.
        if (MoveIT!=null&&!MoveIT.MoveNext())
        {
            m_Owner.Stop();
        }
    }

    public override void OnStepStateChange(SELSATIX.U3D.NLDoingState _State)
    {
        if (_State==SELSATIX.U3D.NLDoingState.jsDoing)
        {
            MoveIT = MoveProcess();
            
        }
        else if (_State==SELSATIX.U3D.NLDoingState.jsDone)
        {
            if (m_Driver!=null)
            {
                m_Driver.Stop();
            }
            MoveIT = null;
        }
    }

    private IEnumerator MoveProcess()
    {
        if (m_Driver==null)
        {
            yield break;
        }
        m_Driver.MoveOnRoute();

        // One update is skipped after MoveOnRoute before the driver state is read.
        yield return null;
        // While the driver is in the Discovering state, the iterator waits until the way is
        // loaded.
        if (m_Driver.driverState==NFPathDriver.DriverState.Discovering)
        {
            while (!m_Driver.IsWayLoaded())
            {
               yield return null;
            }
        }

        // Each advance runs one driver update, until the target node is reached.
        while (!m_Driver.IsReachTargetNode())
        {
            m_Driver.PathDriverUpdate();
            yield return null;
        }
    }
} 
