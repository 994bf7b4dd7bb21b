/*
 * Sets up a unit once it has been spawned. Init stores the card symbol and starts a coroutine,
 * which waits for the unit's NUnit to reach its normal state, loads its attributes and registers
 * it with NFUnitManager. It then switches a battle AI into combat and finally applies any hero
 * link skill. These stages run a frame apart, so the unit is registered before its AI state
 * changes. OnDestroy removes the unit from the same manager.
 */
using UnityEngine;
using System.Collections;

using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using SELSATIX.U3D;
using System;

/// <summary>
/// activate after creation of unit
/// 这个类的初始化需要NBatch支持
/// </summary>
public class NBAliving : MonoBehaviour
{
    public NUnit AliveUnit;

    public NBTeam m_Team;
    /// <summary>
    /// 用于卡片配置的物体代号
    /// </summary>
    public string UnitSymbol;

    /// <summary>
    /// The symbol must be set before the coroutine runs, since both the attribute step and the link
    /// skill read UnitSymbol.
    /// </summary>
    public void Init(NBGenarater.UnitBronData _data,string _UnitSymbol)
    {
        UnitSymbol = _UnitSymbol;
        StartCoroutine(__Init(_data));
    }

    private IEnumerator __Init(NBGenarater.UnitBronData _data)
    {
        // Without an NUnit on this object the setup stops here and nothing is registered.
        if (AliveUnit == null) { AliveUnit = GetComponent<NUnit>(); }
        if (AliveUnit == null) { yield break; }

        yield return new WaitForFixedUpdate();
        //初始化问题导致初始化单位属性时有BUG，在这里进行修正
        while (AliveUnit.m_ObState != NObject.NObjectState.niNormal) { yield return null; }

        if (AliveUnit != null) 
        {
            // The last InitAttribute argument is 1 when the symbol has an entry in
            // MonsterDynamicDic and 0 otherwise.
            if (NFrame.ResourceManager.MonsterDynamicDic.ContainsKey(UnitSymbol))
            {
                AliveUnit.InitAttribute(_data.C_Atrribute, _data.I_Attribute, 1);
            }
            else
            {
                AliveUnit.InitAttribute(_data.C_Atrribute, _data.I_Attribute, 0);
            }
        }

        if (AliveUnit != null && NFUnitManager.Instance != null)
        {
            NFUnitManager.Instance.AddUnit(AliveUnit.transform);
        }

        //critical
        yield return null;

        //执行AI层操作开始
        if (AliveUnit.m_AIManager is TPAI_BattleAIManager)
        {
            TPAI_BattleAIManager AiMan = AliveUnit.m_AIManager as TPAI_BattleAIManager;
            if (AiMan != null)
            {
                AiMan.CurBattleState = TPAI_BattleAIManager.BattleState.m_Battle;
            }
        }

        yield return null;

        //执行卡片CALL
        ProcessUnitLinkSkill();
    }

	/// <summary>
	/// 处理战斗过程中的连携技
	/// </summary>
	private void ProcessUnitLinkSkill()
    {
        // Only applies when the symbol starts with h_, the account's expedition team holds that
        // hero and its m_Count is at least 3; any missing piece returns quietly.
        if (string.IsNullOrEmpty(UnitSymbol)) { return; }
        //非主角角色不做判断
        if (!UnitSymbol.StartsWith("h_")) { return; }

        if (NFrame.Account == null || NFrame.Account.Role == null || NFrame.Account.Role.RoleExpeditionTeamPacket == null)
        { return; }

        NHeroBaseData CurHero = null;
        if (!NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero.TryGetValue(UnitSymbol, out CurHero)) { return; }
        if (CurHero.m_Count < 3) { return; }
        NHeroData HeroData = CurHero.m_DataSource;
        if (string.IsNullOrEmpty(HeroData.linkskill)) { return; }

        string linkskill = HeroData.linkskill;
        int TypeIndex = linkskill.IndexOf(";");
        if (TypeIndex < 0) { return; }

        // The type is the text after the first five characters up to the first semicolon, so
        // "type=chg_cprop;atk=10" yields "chg_cprop"; any other type falls through the switch and
        // does nothing.
        string ProcessType = linkskill.Substring(5, TypeIndex - 5);
        ProcessType = ProcessType.Trim();

        switch (ProcessType)
        {
            case "chg_skill"://进入战斗前切换技能
                ProcessSkill(linkskill);
                break;
            case "chg_cprop"://修改战斗属性
                ProcessProp(linkskill);
                break;
        }
    }

    /// <summary>
    /// 处理技能方面的链接技
    /// </summary>
    /// <param name="_Data"></param>
    private void ProcessSkill(string _Data)
    {
        int m_SkillIndex = _Data.IndexOf("skill_symbol=");
        string m_Symbol = _Data.Substring(m_SkillIndex + 14, _Data.Length - m_SkillIndex - 14);
        if (AliveUnit.m_AIManager == null) { return; }

        if (AliveUnit.m_AIManager is TPAI_BattleAIManager)
        {
            TPAI_BattleAIManager AiMan = AliveUnit.m_AIManager as TPAI_BattleAIManager;
            if (AiMan != null)
            {
                // Only the AI state changes here; a unit whose AI manager is not a
                // TPAI_BattleAIManager is left as it is.
                AiMan.CurBattleState = TPAI_BattleAIManager.BattleState.m_LinkBattle;
            }
        }
    }

    /// <summary>
    /// 处理属性方面的链接技
    /// </summary>
    /// <param name="_Data"></param>
    private void ProcessProp(string _Data)
    {
        // Rebuilds every key=value pair except the type entry into a bracketed list, e.g.
        // "type=chg_cprop;atk=10;def=5" becomes "[atk:10;def:5]"; segments without '=' are
        // dropped.
        string[] _Sources = _Data.Split(';');
        string _Out = string.Empty;
        foreach (string _element in _Sources)
        {
            string[] _Array = _element.Split('=');
            if (_Array.Length < 2) { continue; }
            if (_Array[0] == "type") { continue; }
            if (_Out.Length > 1) { _Out += ";"; }
            _Out += _Array[0].Trim() + ":" + _Array[1].Trim();
        }

        if (string.IsNullOrEmpty(_Out)) { return; }

        _Out = "[" + _Out + "]";
        AliveUnit.Attribute.AddAnnexGroup(_Out);
        // HP is refilled after the annex group is added, so any change to MaxHP shows in the
        // current HP.
        AliveUnit.Attribute.NowHP = AliveUnit.Attribute.MaxHP;
    }

    private void OnDead()
    { }

    private void OnDestroy()
    {
        if (NFUnitManager.Instance != null) { NFUnitManager.Instance.OnUnitDestroy(AliveUnit.transform);  }
    }
}
