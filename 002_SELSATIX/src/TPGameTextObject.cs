/// <summary>
/// Name and text row from the game text table.
/// </summary>
public class TPGameTextObject  {
    public string name;
    public string text;
}
