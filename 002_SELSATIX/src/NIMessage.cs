/*
 * Message ids for the UI controls, extending the framework's NFMessage, with values 10001 to 10016
 * grouped by the kind of control. The Re and Set ids come in pairs. In the code here, NILabel
 * handles the Set ids for text, color and size, and NIWindow handles IM_WindowShow and
 * IM_WindowClose.
 */
using UnityEngine;

public class NIMessage : SELSATIX.U3D.Frame.NFMessage  
{
    //label
    /// <summary>
    /// 修改Text
    /// </summary>
    public const int IM_ReText = 10001;
    public const int IM_SetText = 10002;
    /// <summary>
    /// 修改字体大小
    /// </summary>
    public const int IM_ReSize = 10003;
    public const int IM_SetSize = 10004;
    /// <summary>
    /// 修改字体颜色
    /// </summary>
    public const int IM_ReColor = 10005;
    public const int IM_SetColor = 10006;
    /// <summary>
    /// 修改控件状态
    /// </summary>
    public const int IM_ReCan = 10007;
    public const int IM_SetCan = 10008;

    //button
    public const int IM_OnClick = 10009;
    public const int IM_Click = 10010;

    //window
    public const int IM_WindowShow = 10011;
    public const int IM_OnWindowShow = 10012;

    //InputField
    public const int IM_InputFile = 10013;
    public const int IM_InputFiledEnd = 10014;

    public const int IM_WindowClose        = 10015;
    public const int IM_OnWindowClose     = 10016;
}
