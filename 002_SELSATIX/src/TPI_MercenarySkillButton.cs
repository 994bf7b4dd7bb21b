using UnityEngine;

/// <summary>
/// 雇佣格斗家技能Bar
/// </summary>
public class TPI_MercenarySkillButton : TPI_ButtonTeamSkillColder
{ 

}
