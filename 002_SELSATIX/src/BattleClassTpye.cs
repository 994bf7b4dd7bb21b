using UnityEngine;

/// <summary>
/// None is -1, so it is outside the 0-based range of the real classes.
/// </summary>
public enum BattleClassTpye
{
    Tanker=0,		//坦克
    Curer=1,		//治疗师
    Fighter=2,		//输出
    None=-1,

}
