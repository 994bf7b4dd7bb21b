/*
 * Integer message IDs grouped in ranges. The 1000s cover app lifecycle, 1101 system ready, 1300
 * scene, the 2000s visibility and availability, and 3000 input. Round values from 10000 upward
 * cover UI, user, map, network and SDK messages. All of them are positive, so the queue runner
 * does not discard them.
 */
using UnityEngine;

namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// 消息ID声明
    /// </summary>
    public class NFMessage
    {
        /// <summary>
        /// 消息ID
        /// FM:Frame Message
        /// </summary>
        public const int FM_AppStart = 1001;
        public const int FM_AppQuit = 1002;
        public const int FM_AppPause = 1003;
        public const int FM_AppResume = 1004;

        public const int FM_SystemOK = 1101;

        public const int FM_SceneMSG = 1300;

        /// <summary>
        /// 设置可见性
        /// </summary>
        public const int FM_SetVisible = 2001;
        /// <summary>
        /// 可见性变化的消息
        /// </summary>
        public const int FM_Visible = 2002;
        /// <summary>
        /// 设置可用性
        /// 菜单启动和关闭
        /// </summary>
        public const int FM_SetAvailable = 2011;
        /// <summary>
        /// 可用性变化
        /// </summary>
        public const int FM_Available = 2012;

        public const int FM_InputSystemMSG = 3000;


        /// <summary>
        /// UguI消息
        /// </summary>
        public const int FM_UIMSG = 10000;
        public const int FM_UIEXMSG = 20000;

        public const int FM_USER = 50000;

        public const int FM_MAP = 60000;

        public const int FM_NETWROK = 70000;
        public const int FM_SDKWROK = 80000;
    }
}
