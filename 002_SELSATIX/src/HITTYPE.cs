/// <summary>
/// L values of MSG.HITPORT.
/// </summary>
public static class HITTYPE
{
    public const int SWITCHSTEP = 1;
    public const int SWITCHSTEPEND = 2;
}
