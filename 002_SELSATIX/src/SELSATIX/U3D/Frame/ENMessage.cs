namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// Input system message ids (NFPlayerInput).
    /// </summary>
    public enum ENMessage
    {
        InputSys = NFMessage.FM_InputSystemMSG,
        InputStop,
        InputResume,
    }
}
