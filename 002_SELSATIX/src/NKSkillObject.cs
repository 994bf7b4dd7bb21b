/*
 * Serializable row for one skill. NKManager keys skills by SkillSymbol, which also names each
 * skill's GameObject.
 */
using System;

[Serializable]
public class NKSkillObject
{
    public string SkillSymbol;
    public string TargetModel; 
    public Int32 TargetCount;

    public string AM;
    public string TargetMount;

    public string SP_Path;
    public string SP_Mod;
    public float Speed;
    public Int32 SyncMountPosition;
    public string MountName;
    public string state;
    public string flag;
    public float percent;
}
