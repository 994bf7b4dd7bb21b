/// <summary>
/// Main city message ids.
/// </summary>
public enum NSMainCitytMessage
{
    LoadTargetWindow = 11211,       // TestUIManager opens the window named in Data on 11211
    OpenNpcTaskTalkWindow = TPIMessage.TPI_CreatMessageBox,   // TPIWIN_MainCity_BackGround opens the task tip on 11208
}
