/*
 * Names a skill by symbol together with a float percent value.
 */
using UnityEngine;

public class SkillData
{
    public string ClassName = "SkillData";
    //SkillData
    public string SkillSymbol;
    public float percent;
}
