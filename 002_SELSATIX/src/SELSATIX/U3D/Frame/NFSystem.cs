/*
 * Gathers OS, CPU, GPU and memory details once in Start. While mDebug is true, OnGUI draws them in
 * a 300x100 label at the top-right corner. Clearing mDebug disables the component on its next
 * OnGUI call.
 */
using UnityEngine;
namespace SELSATIX.U3D.Frame
{
/// <summary>
/// 用户与系统功能
/// </summary>
[AddComponentMenu("NFrame/System")]
public class NFSystem : MonoBehaviour {

    public struct NLSystemInfo
    {
        /// <summary>
        /// ToString joins the fields with newlines in the order OS, CPU, GPU, memory.
        /// </summary>
        public string Dily;
        public string Cily;
        public string Gily;
        public string Mily;

        public void GetInfo()
        {
            Dily = SystemInfo.operatingSystem;
            Gily = SystemInfo.graphicsDeviceVendor + "_" + SystemInfo.graphicsDeviceName;
            Cily = SystemInfo.processorType + "_CoreX" + SystemInfo.processorCount;
            Mily = "RAM:" + SystemInfo.systemMemorySize + "M GRAM:" + SystemInfo.graphicsMemorySize + "M TextureSize:" + SystemInfo.maxTextureSize;
        }

        public override string ToString()
        {
            return string.Format("{0}\n{1}\n{2}\n{3}", Dily, Cily, Gily, Mily);
        }
    }

    /// <summary>
    ///系统信息
    /// </summary>
    NLSystemInfo Info;

    string InfoString = string.Empty;

    Rect InfoRect;

    /// <summary>
    /// 是否展示信息
    /// </summary>
    public bool mDebug = true;

	// Use this for initialization
	void Start () 
    {
	    Info.GetInfo();
	}

    void OnGUI()
    {
        if (!mDebug)
        {
            // Disabling the component stops OnGUI calls, so setting mDebug back to true does not
            // bring the label back by itself.
            enabled = false;
            return;
        }

        // The text and rect are built on the first drawn frame and then reused, so later screen
        // resizes do not move the label.
        if (string.IsNullOrEmpty(InfoString))
        {
            InfoString = Info.ToString();
            InfoRect = new Rect(Screen.width - 300, 0, 300, 100);
        }

        GUI.Label(InfoRect, InfoString);
    }
}
}
