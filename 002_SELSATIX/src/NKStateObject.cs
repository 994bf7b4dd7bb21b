/// <summary>
/// One state table row, found by NKStateConfig and handed to AddBuff.
/// </summary>
public class NKStateObject  {
    public string state_symbol;
    public string type;
    public string power;
    public float interval;
    public float life;
    public string overlay;

    public string prefab;
    public string mount;

}
