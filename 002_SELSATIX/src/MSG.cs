/// <summary>
/// AI decision message ids.
/// </summary>
public enum MSG
{
    POSTRESURRECT = TPIMessage.TPI_OnBossAIStepChange,    // 11202: TPIWin_BossSkillMessage rebuilds on the boss's step change
    AI_STEP_FORCENORMAL = 12802,
    AI_STEP_FORCENORMAL_END = 12803,
    HITPORT = 12804,
}
