/// <summary>
/// Frame message ids and the broadcast receiver key.
/// </summary>
public static class EM
{
    public static class MESSAGE_ACTION_TYPE
    {
        public const int MAKE_VISIBLE = SELSATIX.U3D.Frame.NFMessage.FM_SetVisible;
        public const int ON_VISIBLE_NOTIFY = SELSATIX.U3D.Frame.NFMessage.FM_Visible;
        public const int MAKE_AVAILABLE = SELSATIX.U3D.Frame.NFMessage.FM_SetAvailable;
        public const int ON_AVAILABEL_NOTIFY = SELSATIX.U3D.Frame.NFMessage.FM_Available;
        public const int SHOW_LOADING_UI = 2021;
        public const int HIDE_LOADING_UI = 2022;
    }

    public static class MESSAGE_MOUDLE_ID
    {
        public const string NO_ALL = "NO_ALL";
    }
}
