/// <summary>
/// Raid battle window message ids.
/// </summary>
public enum MESSAGE
{
    CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL = TPIMessage.TPI_SetGroupOrderController,  // TP_RaidBattle_CmdSystem posts itself on 11001
    CM_COMPLETE_LOGIN_PROTOCAL = TPIMessage.TPI_SetBossMessageOwner,                  // boss units post their NUnit on 11201
    CM_BATTLE_ENDED = TPIMessage.TPI_OnBattleEnd,                                     // TPIWin_HexgonWorldMap opens the drop window on 11302
    CM_RTS_BATTLE_GROUP_ORDER = 55001,                                                // skill index, read by the CmdSystems
    CM_RTS_BATTLE_GROUP_COMMAND = 55002,                                              // raid command code, read by the CmdSystems
    CM_BATTLE_GROUP_SKILL_TIPS = TPIMessage.TPI_TipShowSkill,                        // 11204, L = hundredths of a second, as NAStepEvent_ShowUIAnimPrefab posts it
    CM_BATTLE_GROUP_SKILL_TIPS_DELTTIPS = 12102,
    CM_BATTLE_GROUP_SKILL_RELEASED = 12103,
    CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL_DONE = 12104,
    CM_BOSS_SKILL = 12105,
    CM_GAME_FLUSH_ENERGYPOINT = (int)MsgID.UnitDead,                                  // after the revives NBattle moves the still dead heroes to the dead list
}
