/// <summary>
/// Holds one static integer, FightArrayType, starting at zero; instances carry nothing.
/// </summary>
public class FightArray
{
    public static int FightArrayType = 0;
    public FightArray()
    {

    }
}
