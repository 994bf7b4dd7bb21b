/// <summary>
/// Raid battle scene message ids.
/// </summary>
public static class NMessageDefine
{
    public const int MID_SCENE_RAIDBATTLE_BEGIN = TPIMessage.TPI_OnBattleBegin;     // TP_RaidBattle_BattleZone posts 11301
    public const int MID_SCENE_RAIDBATTLE_RESULT = TPIMessage.TPI_OnBattleEnd;      // TP_RaidBattle_BattleZone posts 11302, L = result
    public const int MID_SCENE_SETTLEMENT = TPIMessage.TPI_SettlementMessage;       // 11303, as TPIWin_SingleBattleSettlement reads it
    public const int MID_WIN_BOSSMESSAGE = TPIMessage.TPI_SetBossMessageOwner;     // 11201: the boss is shown, the start mask fades
    public const int MID_WIN_CD_TOKEN_CLICKEVENT = 12202;
}
