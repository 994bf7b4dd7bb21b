using UnityEngine;

/// <summary>
/// Sends level start and finish events to Umeng and remembers the last started level.
/// </summary>
public class JW_UM : MonoBehaviour {

    /// <summary>
    /// 记录当前的关卡，以及开启的时间
    /// 关卡完成的时候，可以播报当前的关卡完成
    /// </summary>
    public static string m_Level = string.Empty;


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 开启UM游戏统计
    /// </summary>
    public static void Start_UM(string _UserID) {
        print("Start_UM");

        print(Umeng.Analytics.GetDeviceInfo());

        Umeng.Analytics.StartWithAppKeyAndChannelId("UMENG_APP_KEY", "Android");

        Umeng.GA.ProfileSignIn(_UserID);

    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public static void StartLevel(string _Level) {
        Umeng.GA.StartLevel(_Level);
        m_Level = _Level;
    }


    /// <summary>
    /// 游戏完成关卡
    /// </summary>
    public static void FinishLevel(string _Level) {
        Umeng.GA.FinishLevel(_Level);
    }


    /// <summary>
    /// 完成当前的记录关卡
    /// </summary>
    public static void FinishLevel() {
        // Finishes the remembered level at most once, because it is cleared after reporting.
        if (m_Level != string.Empty) {
            FinishLevel(m_Level);
            m_Level = string.Empty;
        }
    }

}
