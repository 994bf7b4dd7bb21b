/*
 * Keeps a static game-center ID and persists a server ID in PlayerPrefs under the "ServerID" key.
 * Reads return empty while the game-center ID is empty. Writes ignore empty input and never
 * replace a stored value.
 */
using UnityEngine;

/// <summary>
/// 缓存相关的基类
/// </summary>
public class NGameCenterSaving
{
    protected static string GameCenterID = "8888";

    protected static string SavingServerID = string.Empty;
    protected const string SaveServerID = "ServerID";

    public static void SetGameCenter(string _GameCenterID)
    {
        GameCenterID = _GameCenterID;
    }
    /// <summary>
    /// 取Game center的ID
    /// </summary>
    public static string GetGameCenterID
    {
        get
        {
            return GameCenterID;
        }
    }
    /// <summary>
    /// 取当前选择的服务器的ID
    /// </summary>
    public static string GetSavingServerID()
    {
        // An empty game-center ID hides any server ID already in PlayerPrefs.
        if (string.IsNullOrEmpty(GameCenterID))
        {
            return string.Empty;
        }
        return PlayerPrefs.GetString(SaveServerID,string.Empty);
    }
    /// <summary>
    /// 设置默认测试服的ID
    /// </summary>
    public static void SetSavingServerID(string _ID)
    {
        //赋值ShowID
        if (string.IsNullOrEmpty(_ID))
            return;

        JW_ShowID.Update_User_ID(_ID);

        string SaveValue = PlayerPrefs.GetString(SaveServerID, string.Empty);
        // The first stored ID wins. After setting "3" and then "5", reads still give "3", though
        // Update_User_ID received "5".
        if (string.IsNullOrEmpty(SaveValue))
        {
            PlayerPrefs.SetString(SaveServerID, _ID);
        }
    }
}
