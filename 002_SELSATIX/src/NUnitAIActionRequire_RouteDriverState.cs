/*
 * Tests the owning unit's NFPathDriver state: with m_Equal set the check passes when the state
 * equals m_DriverState, otherwise when it differs. The driver is looked up once and cached; a
 * missing owner chain or driver fails the check, and the lookup is retried on the next call.
 */
using UnityEngine;

public class NUnitAIActionRequire_RouteDriverState : NUnitAIActionRequire
{

    public bool m_Equal;
    public NFPathDriver.DriverState m_DriverState = NFPathDriver.DriverState.ReachEnd;
    NFPathDriver Driver = null;
    public override bool CheckRequire()
    {
        // 获取寻路组件
        if (Driver == null)
        {
            if (m_OwnerAction == null || m_OwnerAction.m_Collection == null || m_OwnerAction.m_Collection.m_Manager == null || m_OwnerAction.m_Collection.m_Manager.m_Owner == null)
            {
                return false;
            }
            Driver = m_OwnerAction.m_Collection.m_Manager.m_Owner.gameObject.GetComponent<NFPathDriver>();
            if (Driver == null)
            {
                return false;
            }
        }
        if (m_Equal)
        {
            return (Driver.driverState == m_DriverState);
        }
        return (Driver.driverState != m_DriverState);
    }
}
