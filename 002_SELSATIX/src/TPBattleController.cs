/// <summary>
/// Raid command codes carried in L of MsgID.RaidCommond (2 stops and 3 resumes the attack, as in TP_RaidBattle_CmdSystem).
/// </summary>
public static class TPBattleController
{
    public const int RaidCommond_Check = 0;
    public const int RaidCommond_Speed150 = 1;
    public const int RaidCommond_StopAttack = 2;
    public const int RaidCommond_ContinueAttack = 3;
}
