/// <summary>
/// Main city message ids.
/// </summary>
public enum NSMainCitytMessage
{
    LoadTargetWindow = 11211,       // TestUIManager opens the window named in Data on 11211
    OpenNpcTaskTalkWindow = 12401,
}
