/// <summary>
/// Garrison worker message ids.
/// </summary>
public enum MgsEnum
{
    Msg_PlayerOpt_Notice = TPIMessage.WorkerNumLow,     // ErroTipsManager shows "not enough workers" on it
    Msg_WorkerMoveItem = 12701,
}
