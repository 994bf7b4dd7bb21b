/// <summary>
/// Message ids of the NI controls.
/// </summary>
public static class CommDef
{
    public static class Defines
    {
        public enum MessageID
        {
            ID_NILogicObjectActive = 12501,
            ID_NIEventButtonClick = 12502,
            ID_NIImageIn = 12503,
            ID_NIImageOut = 12504,
            ID_NIInputEnd = 12505,
        }
    }
}
