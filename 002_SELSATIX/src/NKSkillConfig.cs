/*
 * Skill table keyed by SkillSymbol. Read takes HeroSkillDic from NFrame.ResourceManager, and the
 * indexer returns null for unknown symbols.
 */
using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

[Serializable]
public class NKSkillConfig
{
    //技能配置数据表
    public Dictionary<string,NKSkillObject> ConfigObjects;
    public NKSkillObject this[string SkillSymbol]
    {
        get
        {
            if (ConfigObjects.ContainsKey(SkillSymbol))
                return ConfigObjects[SkillSymbol];
            return null;
        }
    }

    /// <summary>
    /// ConfigObjects stays null until this finds a resource manager, so Read must succeed before
    /// the indexer is used.
    /// </summary>
    public void Read()
    {
        if(NFrame.ResourceManager!= null)
        ConfigObjects = NFrame.ResourceManager.HeroSkillDic;
    }
}
