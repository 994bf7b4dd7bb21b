/*
 * Keeps the player's unlocked passive (genius) skills in GeniusSkillDic, keyed by base symbol with
 * a level and a type code, and saves them through NSavingManager under a key built from the
 * account name. Skill database keys join base symbol and level as "symbol@level", or use the bare
 * symbol at level 0. UpDataGeniusData splits such keys to add a skill or raise its level, while
 * SkillList and getSkilldata rebuild them to look records up in NResourceManager.SkillDataDic.
 * Init must receive the account name before reading, since SaveKey depends on it, and IsReady
 * turns true once ReadDataToTable has run. Newly unlocked TT_TEAM skills also apply their property
 * to the account's role.
 */
using System.Collections.Generic;
using SELSATIX;
using SELSATIX.U3D.Frame;
using UnityEngine;

/// <summary>
/// 玩家技能获取管理类  点击获得某项天赋技能 添加某项技能 或者通过前几项天赋技能的升级 额外增加后续技能
/// </summary>
public class NGeniusSkills : NSaveBaseData
{
    /// <summary>
    /// Stored as an int in NGeniusData.ChangePropTpye, and compared with a skill's
    /// passive_skill_type by enum name, such as "TT_TEAM".
    /// </summary>
    public enum SkillTpye
    {
        TT_EVERYONE = 0, //自身属性
        TT_TEAM = 1, //队伍属性
        EPT_Null = -1,
    }
    private const string GeniusKey = "GeniusSkills";

    /// <summary>
    /// 玩家天赋技能获取key为符号 value为对应技能数据
    /// </summary>
    public Dictionary<string, NGeniusData> GeniusSkillDic;
    protected bool m_Ready;
    protected string m_AccountName = string.Empty;

    public bool IsReady
    {
        get
        {
            return m_Ready;
        }
    }
    public void Init(string _AccountName)
    {
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.ResgisterSaveInterface(this);
        }
        // The name is set before Read because SaveKey builds on it.
        m_AccountName = _AccountName;
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.Read(this);
        }
    }
    private void InitDefalutData()
    {
        if (GeniusSkillDic == null)
        {
            GeniusSkillDic = new Dictionary<string, NGeniusData>();
            GeniusSkillDic.Clear();
        }
    }

    public override NLTable SaveDataToTable()
    {
        if (!NLTable.CharSplit.Equals(','))
        {
            NLTable.CharSplit = ',';
        }
        // Column names must match the NGeniusData fields for ReadDataToTable's deserialization.
        // There is one row per skill, null entries are skipped, and the type is written as its
        // integer.
        NLTable itable = new NLTable();
        itable.AddColumn("GeniusSkilSymbol");
        itable.AddColumn("Level");
        itable.AddColumn("ChangePropTpye");
        if (GeniusSkillDic != null)
        {
            foreach (NGeniusData data in GeniusSkillDic.Values)
            {
                if (data != null)
                {
                    NTRow row = new NTRow(itable, new string[] { data.GeniusSkilSymbol, data.Level.ToString(), data.ChangePropTpye.ToString() });
                    itable.Rows.Add(row);
                }
            }
        }
        return itable;
    }

    public override string SaveKey()
    {
        // Example: account "acc" gives the key "accGeniusSkills".
        return m_AccountName + GeniusKey;
    }

    /// <summary>
    /// 获取天赋类技能用 分类技能类表 现分队员技能 之后可加更多类型
    /// </summary>
    public List<NPassiveSkillData> SkillList(SkillTpye Tpye)
    {
        // Rebuilds each database key (symbol "atk" at level 2 gives "atk@2") and keeps the records
        // whose passive_skill_type equals the requested type's name; keys absent from SkillDataDic
        // are skipped.
        List<NPassiveSkillData> tmpskilldata = new List<NPassiveSkillData>();
        if (GeniusSkillDic != null)
        {
            foreach (NGeniusData data in GeniusSkillDic.Values)
            {
                SkillTpye tmpskillTpye = (SkillTpye)data.ChangePropTpye;
                string tmpInfoSymbol = string.Empty;
                if (data.Level > 0)
                {
                    tmpInfoSymbol = data.GeniusSkilSymbol + "@" + data.Level;
                }
                else
                {
                    tmpInfoSymbol = data.GeniusSkilSymbol;
                }
                if (NResourceManager.Instance.SkillDataDic.ContainsKey(tmpInfoSymbol) && NResourceManager.Instance.SkillDataDic[tmpInfoSymbol].passive_skill_type==Tpye.ToString())
                {
                    tmpskilldata.Add(NResourceManager.Instance.SkillDataDic[tmpInfoSymbol]);
                }
            }
        }
        return tmpskilldata;
    }

    public void UpDataGeniusData(string _SKillSymbol)
    {
        if (string.IsNullOrEmpty(_SKillSymbol))
        {
            return ;
        }
        // An unknown symbol or a missing resource manager leaves the skills unchanged, and no save
        // is requested.
        if (NResourceManager.Instance != null && NResourceManager.Instance.SkillDataDic != null && NResourceManager.Instance.SkillDataDic.ContainsKey(_SKillSymbol))
        {
            UpDataGeniusData(NResourceManager.Instance.SkillDataDic[_SKillSymbol]);
        }
    }

    public void UpDataGeniusData(NPassiveSkillData _skillData)
    {
        // A levelled symbol must split into exactly two parts, and the second must be an integer
        // for int.Parse.
        if (_skillData.passive_skill_symbol.Contains("@"))
        {
            string[] ReStr = _skillData.passive_skill_symbol.Split('@');
            if (ReStr.Length == 2)
            {
                if (GeniusSkillDic != null)
                {
                    if (GeniusSkillDic.ContainsKey(ReStr[0]))
                    {
                        NGeniusData tmpData = GeniusSkillDic[ReStr[0]];
                        int compaerdata = int.Parse(ReStr[1]);
                        // Levels only rise: with level 3 stored, "atk@2" keeps 3 while "atk@5"
                        // sets 5. The update message is posted either way.
                        if (tmpData.Level < compaerdata)
                        {
                            tmpData.Level = compaerdata;
                        }

                        NFrame.MessagePool.Add(11730, "SkillData", "NO_ALL", 0, 0, tmpData);
                    }
                    else
                    {
                        //看看是不是队伍技能
                        NGeniusData tmpData = new NGeniusData();
                        tmpData.GeniusSkilSymbol = ReStr[0];
                        tmpData.Level = int.Parse(ReStr[1]);
                        // For a new skill the type comes from passive_skill_type; a TT_TEAM skill
                        // adds its i_prop to the account's role once, at unlock, when that role
                        // exists.
                        if (SkillTpye.TT_EVERYONE.ToString() == _skillData.passive_skill_type)
                        {
                            tmpData.ChangePropTpye = (int)NGeniusSkills.SkillTpye.TT_EVERYONE;
                        }
                        else if (SkillTpye.TT_TEAM.ToString() == _skillData.passive_skill_type)
                        {
                            tmpData.ChangePropTpye = (int)NGeniusSkills.SkillTpye.TT_TEAM;
                            //加属性
                            if (NFrame.Account != null && NFrame.Account.Role != null)
                            {
                                NFrame.Account.Role.UpProperty(_skillData.i_prop);
                            }
                        }
                        int compaerdata = int.Parse(ReStr[1]);
                        if (tmpData.Level < compaerdata)
                        {
                            tmpData.Level = compaerdata;
                        }
                        GeniusSkillDic.Add(tmpData.GeniusSkilSymbol, tmpData);


                        NFrame.MessagePool.Add(11730, "SkillData", "NO_ALL", 0, 0, tmpData);
                    }
                    NGameDataCollector.AddLog("HAVE_PASSIVE_SKILL", _skillData.passive_skill_symbol, 1);
                }
            }
        }
        else
        {
            // An unlevelled symbol is added at level 0 only if absent. An existing one is left as
            // is with no message, though the log entry is still written.
            if (!GeniusSkillDic.ContainsKey(_skillData.passive_skill_symbol))
            {
                NGeniusData tmpData = new NGeniusData();
                tmpData.GeniusSkilSymbol = _skillData.passive_skill_symbol;
				tmpData.Level = 0;
                if (SkillTpye.TT_EVERYONE.ToString() == _skillData.passive_skill_type)
                {
                    tmpData.ChangePropTpye = (int)NGeniusSkills.SkillTpye.TT_EVERYONE;
                }
                else if (SkillTpye.TT_TEAM.ToString() == _skillData.passive_skill_type)
                {
                    tmpData.ChangePropTpye = (int)NGeniusSkills.SkillTpye.TT_TEAM;
                    //加属性
                    if (NFrame.Account != null && NFrame.Account.Role != null)
                    {
                        NFrame.Account.Role.UpProperty(_skillData.i_prop);
                    }
                }
                GeniusSkillDic.Add(tmpData.GeniusSkilSymbol, tmpData);
                NFrame.MessagePool.Add(11730, "SkillData", "NO_ALL", 0, 0, tmpData);
            }
            NGameDataCollector.AddLog("HAVE_PASSIVE_SKILL", _skillData.passive_skill_symbol, 1);
        }
        // This overload ends every call with a save request, whether or not anything changed.
        NSavingManager.Instance.Save();
    }

    public NPassiveSkillData getSkilldata(string _SkillSaveSymbol)
    {
        if (string.IsNullOrEmpty(_SkillSaveSymbol))
        {
            return null;
        }
        // Takes the stored base symbol, not the "symbol@level" database key; the key is rebuilt
        // from the stored level.
        if (!GeniusSkillDic.ContainsKey(_SkillSaveSymbol))
        {
            return null;
        }
        NGeniusData tmpdata = GeniusSkillDic[_SkillSaveSymbol];
        if (tmpdata == null)
        {
            return null;
        }
        string tmpDBKeySymbol = string.Empty;
        if (tmpdata.Level > 0)
        {
            tmpDBKeySymbol = tmpdata.GeniusSkilSymbol + "@" + tmpdata.Level;
        }
        else
        {
            tmpDBKeySymbol = tmpdata.GeniusSkilSymbol;
        }
        if (string.IsNullOrEmpty(tmpDBKeySymbol))
        {
            return null;
        }
        if (NResourceManager.Instance != null && NResourceManager.Instance.SkillDataDic.ContainsKey(tmpDBKeySymbol))
        {
            return NResourceManager.Instance.SkillDataDic[tmpDBKeySymbol];
        }
        return null;
    }


    public override void ReadDataToTable(NLTable _Data)
    {
        if (_Data != null)
        {
            if (GeniusSkillDic == null)
            {
                GeniusSkillDic = new Dictionary<string, NGeniusData>();
                GeniusSkillDic.Clear();
            }
            foreach (NTRow pro in _Data.Rows)
            {
                NLIni pini = pro.ToIni();
                Debug.Log(pini.ToString());
                NGeniusData tmpData = NLSerialer.DeSerial<NGeniusData>(pini);
                // Rows whose symbol is already present are ignored, so the first row wins.
                if (!GeniusSkillDic.ContainsKey(tmpData.GeniusSkilSymbol))
                {
                    GeniusSkillDic.Add(tmpData.GeniusSkilSymbol, tmpData);
                }
            }
        }
        else
        {
            // Without saved data the skill set starts empty and is saved at once.
            InitDefalutData();
            if (NSavingManager.Instance != null)
            {
                NSavingManager.Instance.Save(this);
            }
        }
        // Set on both paths, so IsReady means a read has completed, not that any skills exist.
        m_Ready = true;
    }

}
