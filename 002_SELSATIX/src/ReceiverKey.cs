/// <summary>
/// Message receiver keys.
/// </summary>
public static class ReceiverKey
{
    public const string NO_ALL = "NO_ALL";
}
