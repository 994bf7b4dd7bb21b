/// <summary>
/// AI decision message ids.
/// </summary>
public enum MSG
{
    POSTRESURRECT = 12801,
    AI_STEP_FORCENORMAL = 12802,
    AI_STEP_FORCENORMAL_END = 12803,
    HITPORT = 12804,
}
