/*
 * Ties one team slot to a unit. It gives the slot a trigger collider, reports the unit's camp and
 * life, and passes team-level commands to the unit's target, AI and attributes. Clear removes the
 * unit from NFUnitManager and destroys both the unit and this slot after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class NBTeamMember : MonoBehaviour
{
    public NBTeam m_Team;
    public NUnit m_Unit;
    public Transform m_DefaultPos;

    void Start()
    {
        // A missing collider is replaced by a sphere of radius 5; whichever collider is used is
        // made a trigger.
        Collider SelfCollider = GetComponent<Collider>();
        if(SelfCollider == null)
        {
            SphereCollider tmpCol = gameObject.AddComponent<SphereCollider>();
            tmpCol.radius = 5f;
            SelfCollider = tmpCol;
        }
        SelfCollider.isTrigger = true;
    }
    /// <summary>
    /// Without a unit the member counts as ciNPC.
    /// </summary>
    public NUCamp.CAMPTYPE GetCamp()
    {
        if (m_Unit == null)
        {
            return NUCamp.CAMPTYPE.ciNPC;
        }
        return m_Unit.m_Camp;
    }
    /// <summary>
    /// A null object leaves m_Unit unchanged; an object without NUnit sets m_Unit to null.
    /// </summary>
    public void SetMemberObject(GameObject _Object)
    {
        if (_Object != null)
        {
            m_Unit = _Object.GetComponent<NUnit>();
        }
    }
    public bool MemberState()
    {
        if (m_Unit == null)
        {
            return false;
        }
        return m_Unit.UnitLifeState() != NCLifeState.lsDead;
    }
    // 移动状态
    public void OnRoute()
    {
        if (m_Unit == null)
        {
            return;
        }
        // m_DefaultPos must be set, since its GameObject becomes the unit's target.
        m_Unit.Target = m_DefaultPos.gameObject;
    }
    // 行军状态
    public void Routing()
    {
        if (m_Unit == null)
        {
            return;
        }
    }

    public void OnFight() 
    {
        // 开始自动战斗 
        m_Unit.m_AIManager.StartAI();
    }
    /// <summary>
    /// Rebuilds the enemy list from every opponent member that has a unit and syncs it into the AI
    /// target selector; with no opponent the selector receives an empty array.
    /// </summary>
    public void UpdateEnemy()
    {
        List<NUnit>  Enemys = new List<NUnit>();
        NBTeam OpponentTeam = m_Team.GetOpponentTeam();
        if(OpponentTeam != null && OpponentTeam.m_Members != null && OpponentTeam.m_Members.Count > 0)
        {
            foreach(var member in OpponentTeam.m_Members)
            {
                if(member != null && member.m_Unit != null)
                {
                    Enemys.Add(member.m_Unit);
                }
            }
        }
        m_Unit.m_AIManager.m_TargetSelector.SyncUnits(Enemys.ToArray());
    }
    public void Fighting()
    {

    }
    // 重置状态
    public void Reset()
    {
        // Only living units are reset: animation and AI are stopped, HP is set to MaxHP and buffs
        // are cleared; dead units are left untouched. Unity also calls a method named Reset in the
        // editor when the component is added or reset.
        if (m_Unit != null && m_Unit.UnitLifeState() != NCLifeState.lsDead)
        {
            if (m_Unit.AM != null)
            {
                m_Unit.AM.Stop();
            }
            if (m_Unit.m_AIManager != null)
            {
                m_Unit.m_AIManager.StopAI();
            }
            if (m_Unit.Attribute != null)
            {
                m_Unit.Attribute.NowHP = m_Unit.Attribute.MaxHP;
            }
            if(m_Unit.BuffManager != null)
            {
                m_Unit.BuffManager.ClearBuff();
            }
        }
    }

    //恢复停尸体的生命
    public void RestoreLife()
    {
        // Only dead units are affected: HP is set to a fixed 500 and buffs are cleared.
        if (m_Unit != null && m_Unit.UnitLifeState() == NCLifeState.lsDead)
        {
            if (m_Unit.Attribute != null)
            {
                m_Unit.Attribute.NowHP = 500;
            }
            if (m_Unit.BuffManager != null)
            {
                m_Unit.BuffManager.ClearBuff();
            }
        }
    }

    public void Clear()
    {
        Clear(0f);
    }

    /// <summary>
    /// With no unit nothing happens, and this object is not destroyed either. Otherwise the unit is
    /// destroyed 0.1 s and this member 0.2 s after _Delay; a delay of 1 gives 1.1 and 1.2 seconds.
    /// </summary>
    public void Clear(float _Delay)
    {
        if (m_Unit != null)
        {
            NFUnitManager.Instance.RemoveUnit(m_Unit.transform);
            float DA1 = _Delay + 0.1f;
            float DA2 = _Delay + 0.2f;
            GameObject.Destroy(m_Unit.gameObject, DA1);
            GameObject.Destroy(this.gameObject, DA2);
        }
    }

}
