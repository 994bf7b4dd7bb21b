/*
 * State table keyed by state symbol and taken from HeroStateInfoDic in Read. Unknown symbols give
 * null, and Read must succeed before any lookup.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class NKStateConfig
{
    //状态配置数据表

    public Dictionary<string, NKStateObject> ConfigObjects;
    public NKStateObject this[string StateSymbol]
    {
        get
        {
            if (ConfigObjects.ContainsKey(StateSymbol))
                return ConfigObjects[StateSymbol];
            return null;
        }
    }

    public void Read()
    {
        if (NFrame.ResourceManager != null)
            ConfigObjects = NFrame.ResourceManager.HeroStateInfoDic;
    }
}
