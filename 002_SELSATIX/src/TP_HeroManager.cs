/*
 * Handles hero ownership and team membership for the current account's role. Leveling up and
 * recruiting pay the formula cost through NFormulaFactory, then grant each reward to the role's
 * saved data, record it for statistics and PvP, show a tip and save. Instance methods use the role
 * cached in Start, so they need Start to have run. The static helpers read the account role on
 * each call and return 0, null or a full team when it is missing. Hero names, icons and revive
 * costs come from the resource manager's hero table.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 英雄管理器
/// </summary>
public class TP_HeroManager : MonoBehaviour 
{
	#region 私有成员
	/// <summary>
	/// 角色
	/// </summary>
	private NRole m_Role;
	#endregion

	public void Start()
	{
        // Cached once; the instance methods below read this field, so calls made before Start find
        // it null.
        m_Role = SELSATIX.U3D.Frame.NFrame.Account.Role;
	}

    /// <summary>
    /// 查找下一级的英雄
    /// </summary>
    public NFormula[] FindNextLevel(string _Symbol)
    {
        // Passes the symbol and the "herolist" string to the formula system; the empty string and
        // -1 are fixed arguments.
        return NFormulaSystem.Instance.FindFormulas(string.Empty, -1, _Symbol, "herolist");
    }

    /// <summary>
    /// 提升英雄级别
    /// </summary>
    /// <returns>提升是否成功</returns>
    public bool HeroLevelUp(NFormula _Form)
    {
        if (_Form == null)
        {
            return false;
        }

        // The cost is paid first, and a failed payment returns false before anything is removed or
        // granted.
        if (!NFormulaFactory.DoFormulasCost(_Form, m_Role))
        {
            return false;
        }

        // Leveling up consumes the hero it came from: one copy leaves the saved data under the
        // parent symbol's Original value and one leaves the expedition team under its Symbol
        // value.
        if (_Form.m_Parent != null)
        {
            m_Role.SubSaveData(_Form.m_Parent.m_Symbol.Original, 1);
            m_Role.RoleExpeditionTeamPacket.RemoveHero(_Form.m_Parent.m_Symbol.Symbol, 1);
        }

        if (_Form.m_Reward != null)
        {
            foreach (FmlItem _Item in _Form.m_Reward)
            {
                if (_Item != null)
                {
                    // Each reward item is granted, logged under HAVE_HERO, added to the PvP heroes
                    // and announced, so a formula with two rewards shows the success tip twice.
                    m_Role.AddSaveData(_Item.m_Symbol, _Item.m_Number);
                    // 数据统计
                    NGameDataCollector.AddLog("HAVE_HERO", _Item.m_Symbol, _Item.m_Number);
                    // add hero to pvp heros
                    BattleGroundLogic.AddHerosToPVPHeros(_Item.m_Symbol, _Item.m_Number);

					TipBox.AddInfo ("升级成功");
                }
            }
        }           

        // Saving happens once, after all rewards, and only on the success path.
        NSavingManager.Instance.Save();

        return true;
    }

    /// <summary>
    /// 招募英雄
    /// </summary>
    public void ExeRecruit(NFormula _Form)
    {
        if (_Form == null)
        {
            return;
        }

        // Same cost check as leveling up, but recruiting consumes no parent hero, and a failure is
        // silent because nothing is returned.
        if (!NFormulaFactory.DoFormulasCost(_Form, m_Role))
        {
            return;
        }

        if (_Form.m_Reward != null)
        {
            foreach (FmlItem _Item in _Form.m_Reward)
            {
                if (_Item != null)
                {
                    m_Role.AddSaveData(_Item.m_Symbol, _Item.m_Number);

                    // 数据统计
                    NGameDataCollector.AddLog("HAVE_HERO", _Item.m_Symbol, _Item.m_Number);
                    // add hero to pvp heros
                    BattleGroundLogic.AddHerosToPVPHeros(_Item.m_Symbol, _Item.m_Number);

                    // 展示获得的英雄
					TipBox.ShowGetHeroMSG(_Item.m_Symbol, "招募成功：");
                }
            }
        }

        NSavingManager.Instance.Save();
    }	

    /// <summary>
    /// 获得所有的英雄symbol
    /// </summary>
    public static List<string> GetAllHeroSymbol()
    {
        if(NResourceManager.Instance == null || NResourceManager.Instance.HeroStaticDic == null)
        {
            return null;
        }

        return NResourceManager.Instance.GetAllHeroSymbol();
    }

    /// <summary>
    /// 获得玩家拥有的所有英雄的列表
    /// </summary>
    public static List<KeyValuePair<string, int>> GetAllHerosInRole()
    {
        List<string> _Symbols = GetAllHeroSymbol();
        // Returns null, not an empty list, when the hero table is missing or empty.
        if (_Symbols == null || _Symbols.Count < 1)
        {
            return null; ;
        }

        NRole _Role = SELSATIX.U3D.Frame.NFrame.Account.Role;
        if (_Role == null)
        {
            return null;
        }

        List<KeyValuePair<string,int>> _Result = new List<KeyValuePair<string,int>>();

        foreach (string _Symbol in _Symbols)
        {
            if (string.IsNullOrEmpty(_Symbol))
            {
                continue;
            }

            int _Count = _Role.CheckDataInSave(_Symbol);
            // Only heroes the role holds at least one of are listed, each paired with its saved
            // count.
            if (_Count > 0)
            {
                _Result.Add(new KeyValuePair<string, int>(_Symbol, _Count));
            }           
        }

        return _Result;
    }


    /// <summary>
    /// 获得拥有的英雄数量
    /// </summary>
    public int GetHeroCoutInRole(string _Symbol)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            // -1 marks an empty symbol, separate from the count of 0 for a hero that is not held.
            return -1;
        }

        return m_Role.CheckDataInSave(_Symbol);
    }

    /// <summary>
    /// 获得在队上的英雄
    /// </summary>
    public Dictionary<string, NHeroBaseData> GetHeroInTeam()
    {
        return m_Role.RoleExpeditionTeamPacket.TakeHero;
    }

    /// <summary>
    /// 获得英雄队最大容量
    /// </summary>
    public int GetMaxHeroCount()
    {
        return m_Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;
    }
    /// <summary>
    /// 获得当前带上的英雄数量
    /// </summary>
    public int GetCurrentheroInTeam()
    {
        return m_Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum;
    }

    /// <summary>
    /// 获得单支英雄在队伍的数量
    /// </summary>
    public static int GetHeroCountInTeam(string _Symbol)
    {
        if(SELSATIX.U3D.Frame.NFrame.Account.Role == null || SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket == null)
        {
            return 0;
        }

        NHeroBaseData _Hero = null;
        // A symbol that is not on the team counts as 0 rather than an error.
        if (!SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero.TryGetValue(_Symbol,out _Hero))
        {
            return 0;
        }

        return _Hero.m_Count; 
    }

    /// <summary>
    /// 是否满人
    /// </summary>
    public static bool IsTeamFull()
    {
        if (SELSATIX.U3D.Frame.NFrame.Account.Role == null || SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket == null)
        {
            // With no role or team packet the team counts as full, so callers that check this
            // before adding will not add.
            return true;
        }

        int _CurrentHeroCount = SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum;
        int _MaxHeroCount = SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;

        // The team is full once the carried count reaches the team size: 5 of 5 is full, 4 of 5 is
        // not.
        return _CurrentHeroCount >= _MaxHeroCount;
    }

    /// <summary>
    /// 给队伍加英雄
    /// </summary>
    public static void AddHeroInTeam(string _Symbol, int _Count)
    {
        if (SELSATIX.U3D.Frame.NFrame.Account.Role == null || SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket == null)
        {
            return;
        } 

        SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.AddHero( _Symbol, _Count);
    }

    /// <summary>
    /// 从队伍中减指定的英雄
    /// </summary>
    public static void SubHeroInTeam(string _Symbol, int _Count)
    {
        if (SELSATIX.U3D.Frame.NFrame.Account.Role == null || SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket == null)
        {
            return;
        }
         
        SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveHero(_Symbol, _Count);      
    }

    /// <summary>
    /// 检查是否有死亡的英雄
    /// </summary>
    public bool CheckHasDeadHero(string _Symbol)
    {
        return true;
    }

    /// <summary>
    /// 复活英雄
    /// </summary>
    public bool ReviveHeroInBattle(string _Symbol, bool _InBattle)
    {
        // CheckHasDeadHero returns true for every symbol, so this test passes for all of them.
        if (!CheckHasDeadHero(_Symbol))
        {
            return false;
        }

        NHeroData _HeroData = null;
        if(!NResourceManager.Instance.HeroStaticDic.TryGetValue(_Symbol, out _HeroData))
        {
            return false;
        }

        FmlItem _Revive;

        // The revive cost text is chosen by location, battle or city, and turned into an FmlItem
        // whose symbol and number give the cost.
        if (_InBattle)
        {
            _Revive = new FmlItem(_HeroData.revive_battle);
        }
        else
        {
            _Revive = new FmlItem(_HeroData.revive_city);
        }

        // If the role holds fewer of the cost item than required, nothing is spent; otherwise the
        // cost is subtracted and one copy of the hero is added back to the saved data.
        if (_Revive.m_Number > m_Role.CheckDataInSave(_Revive.m_Symbol))
        {
            return false;
        }

        m_Role.SubSaveData(_Revive.m_Symbol, _Revive.m_Number);
        m_Role.AddSaveData(_Symbol, 1);
        return true;
    }

    /// <summary>
    /// 获取英雄数据
    /// </summary>
    public static NHeroData GetHeroData(string _Symbol)
    {
        if(string.IsNullOrEmpty(_Symbol))
        {
            return null;
        }

        NHeroData _HeroData = null;
        if (!NResourceManager.Instance.HeroStaticDic.TryGetValue(_Symbol, out _HeroData))
        {
            _HeroData = null;
        }

        return _HeroData;
    }

    /// <summary>
    /// 获取英雄的名字
    /// </summary>
    public static string GetHeroName(string _Symbol)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            return string.Empty;
        }

        string _Name = string.Empty;
        NHeroData _Data = null;
        // Unknown symbols give an empty name; known ones are localized from the table's name key.
        if (NResourceManager.Instance.HeroStaticDic.TryGetValue(_Symbol, out _Data))
        {
            _Name = NLocalize.Text(_Data.hero_name);
        }

        return _Name;
    }
    

    /// <summary>
    /// 获取英雄的icon
    /// </summary>
    public static string GetHeroIcon(string _Symbol)
    {
        if (string.IsNullOrEmpty(_Symbol))
        {
            return string.Empty;
        }

        string _Name = string.Empty;
        NHeroData _Data = null;
        // The icon string is returned as stored, without localization.
        if (NResourceManager.Instance.HeroStaticDic.TryGetValue(_Symbol, out _Data))
        {
            _Name = _Data.icon;
        }

        return _Name;
    }
}
