/*
 * Runs one raid encounter as a three-state machine. Prepare sets up the boss and the raid
 * positions, announces the zone and schedules FightBegin after PrepareTime. FixedUpdate then
 * checks each physics step for boss death, timeout, a missing boss or a raid wipe, and calls
 * FightEnd with a result code. FightEnd reports through the message pool, child broadcasts and the
 * battle manager, and disables the boss AI.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TP_RaidBattle_BattleZone : MonoBehaviour
{
    public enum BattleState
    {
        Prepare = 0,
        Fighting = 1,
        End = 2
    }

    public BattleState m_State;
    public TP_RaidBattle_BossPos m_BossPos;
    public TP_RaidBattle_RaidPos[] m_RaidPositions;
    public float m_ZoneAngle = 60;
    public float m_Radius = 10;
    public float PrepareTime = 0;
    public float BattleTimeSetting = 99;
    private float m_BattleStarTime = 0;


    public void BattleZoneBegin()
    {
        Prepare();
    }

    public float RestTime
    {
        get
        {
            switch (m_State)
            {
                case BattleState.Prepare:
                    // Before the fight the full BattleTimeSetting is reported; during it, e.g.
                    // with 99 s set, the fight started at Time.time 10 and the time now 40, the
                    // result is 69.
                    return BattleTimeSetting;
                case BattleState.Fighting:
                    return BattleTimeSetting - (Time.time - m_BattleStarTime);
                case BattleState.End:
                    return 0;
                default:
                    return 0;
            }
        }
    }

    public void Prepare()
    {
        m_State = BattleState.Prepare;


        // Invoke finds FightBegin by its name, so renaming that method stops the switch to
        // Fighting.
        this.Invoke("FightBegin", PrepareTime);
        //Boss召唤
        NResourceManager rm = null;
        if (TP_RaidBattle_BattleManager.Instance != null)
            rm = NResourceManager.Instance;
        if (m_BossPos != null && m_BossPos.m_Boss != null)
        {
            if (rm != null)
                m_BossPos.m_Boss.InitAttribute(rm.MonsterDynamicDic[m_BossPos.BH].c_props, string.Empty, 1);
            NFrame.MessagePool.Add(11201, "BattleZone_" + gameObject.name, "NO_ALL", 0, 0, m_BossPos.m_Boss);
        }

        //初始化队员
        if (m_RaidPositions != null && m_RaidPositions.Length > 0)
        {
            GameObject Leader = null;
            foreach (TP_RaidBattle_RaidPos rp in m_RaidPositions)
            {
                if (rp != null)
                {
                    // Each member gets the boss attribute props when rm and m_BossPos are available.
                    rp.InitPos(null, m_BossPos != null ? m_BossPos.m_Boss : null,
                        (rm != null && m_BossPos != null) ? rm.MonsterDynamicDic[m_BossPos.BH].c_props : null);

                    // The boss targets the first position that produced a unit, not the position
                    // flagged Leader.
                    if (Leader == null && rp.mUnit != null)
                        Leader = rp.mUnit.gameObject;
                }
            }
            if (m_BossPos != null && m_BossPos.m_Boss != null)
                m_BossPos.m_Boss.Target = Leader;

        }

        //准备战斗
        transform.BroadcastMessage("RequestFightPrepare", SendMessageOptions.DontRequireReceiver);

        if (TP_RaidBattle_CameraControler.sInstance != null)
            TP_RaidBattle_CameraControler.sInstance.OpenCamera();
        NFrame.MessagePool.Add(11300, "BattleZone_" + gameObject.name, "NO_ALL", 0, 0, null);
        if (NFrame.AudioManager != null)
            NFrame.AudioManager.GetListener(transform);
    }

    public void FightBegin()
    {
        m_State = BattleState.Fighting;
        m_BattleStarTime = Time.time;
        transform.BroadcastMessage("RequestFightBegin");
        NFrame.MessagePool.Add(11301, "BattleStart" + gameObject.name, "NO_ALL", 0, 0, null);

    }

    public void FightEnd(int _Result)
    {
        if (m_State == BattleState.End)
            return;
        m_State = BattleState.End;
        NFrame.MessagePool.Add(11302, "BattleEnd" + gameObject.name, "NO_ALL", _Result, 0, null);
        transform.BroadcastMessage("RequestFightEnd", SendMessageOptions.DontRequireReceiver);
        // The battle manager's Instance must exist, because it is used here without a null check.
        TP_RaidBattle_BattleManager.Instance.EndBattle(this, _Result);
        NFrame.MessagePool.Add(55002, string.Empty, "NO_ALL", 2, 0, null);
        if (m_BossPos != null && m_BossPos.m_Boss != null)
        {
            TPAI_DecisionControlor ai = m_BossPos.m_Boss.gameObject.GetComponentInChildren<TPAI_DecisionControlor>();
            if (ai != null)
                ai.enabled = false;
        }
    }


    public void FixedUpdate()
    {
        // Nothing is checked until FightBegin has set Fighting.
        if (m_State == BattleState.End || m_State == BattleState.Prepare)
            return;

        if (m_BossPos != null && m_BossPos.m_Boss != null)
        {
            // Boss death is checked before the timer, so a kill in the last 0.1 s still ends with
            // result 0; a timeout gives 1 and a missing boss gives -1.
            if (m_BossPos.m_Boss.UnitLifeState() == NCLifeState.lsDead)
            {
                enabled = false;
                FightEnd(0);
                return;
            }
            else if (RestTime <= 0.1f)
            {
                FightEnd(1);
                return;
            }
        }
        else
        {
            FightEnd(-1);
            return;
        }

        bool isDead = true;
        // m_RaidPositions must be non-null here. With no positions, or no living unit among them,
        // the raid counts as wiped and the result is 2.
        foreach (TP_RaidBattle_RaidPos rp in m_RaidPositions)
        {
            if (rp != null && rp.mUnit != null && rp.mUnit.UnitLifeState() != NCLifeState.lsDead)
            {
                isDead = false;
                break;
            }
        }
        if (isDead)
        {
            FightEnd(2);
            return;
        }

    }


    public TP_RaidBattle_RaidPos[] GetAvailablePosition()
    {
        System.Collections.Generic.List<TP_RaidBattle_RaidPos> tempList = new System.Collections.Generic.List<TP_RaidBattle_RaidPos>();
        foreach (TP_RaidBattle_RaidPos rp in m_RaidPositions)
        {
            // Only positions whose units are alive by Attribute.LifeState are kept; the array is
            // empty when there are none.
            if (rp != null && rp.mUnit != null)
                if (rp.mUnit.Attribute != null && rp.mUnit.Attribute.LifeState != NCLifeState.lsDead)
                    tempList.Add(rp);
        }
        return tempList.ToArray();
    }
    public NUnit GetUnitForName(string UnitName)
    {
        foreach (TP_RaidBattle_RaidPos rp in m_RaidPositions)
        {
            if (rp != null && rp.mUnit != null)
                if (rp.mUnit.Attribute != null && rp.mUnit.Attribute.LifeState != NCLifeState.lsDead)
                    if (rp.mUnit.m_UnitName.Equals(UnitName))
                        return rp.mUnit;
        }
        return null;
    }
}
