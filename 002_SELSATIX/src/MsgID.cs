/// <summary>
/// NBattle message ids; each is the id its other side uses.
/// </summary>
public enum MsgID
{
    BattleStart = TPIMessage.TPI_OnBattleBegin,
    OpenBattleResultMessage = TPIMessage.TPI_OnBattle_Win_Window,         // TPIWin_HexgonWorldMap opens the result window on 11304
    BattleEndPlayBossAMMessage = TPIMessage.TPI_OnBattle_EndState,        // 11306 carries the TPBossUnitDeadData
    BattleEndPlayBoss = TPIMessage.TPI_OnBattle_EndBattleState,           // 11307, L = NBattle.BattleEndState
    BossDeadCarryRoleMessage = TPIMessage.TPI_BossDeadinfo,               // NUnit posts its TPBossUnitDeadData on 11710
    BattleInitTeamMessage = TPIMessage.BattleHeroMessage,                 // TPIWin_HeroTeamBattleMessage reads the NBTeam on 11800
    BattleEnd = TPIMessage.BattleFinshTimeCountStop,                      // 11802 closes that window
    RaidCommond = 55002,                                                  // raid command code, as TP_RaidBattle_CmdSystem
    UnitDead = 12301,                                                     // TPIWIN_UIBattleResult sends it after the revives
}
