using UnityEngine;
using System.Text;

/// <summary>
/// 数据本地缓存
/// </summary>
public class NLocalSaving : UnityEngine.MonoBehaviour
{

    #region 处理用户信息的接口
    /// <summary>
    /// 本地存储
    /// </summary>
    /// <param name="_Key">键值</param>
    /// <param name="_Data">缓存数据</param>
    public void LocalSaving(string _Key, string _Data)
    {
        // Null or empty keys are ignored.
        if (string.IsNullOrEmpty(_Key))
        {
            return;
        }

        NSavingManager.SaveString(_Key, _Data);
    }
    /// <summary>
    /// 本地读数阿里
    /// </summary>
    /// <param name="_Key">键值</param>
    /// <returns></returns>
    public string LocalReading(string _Key)
    {
        if (PlayerPrefs.HasKey(_Key))
        {
            return PlayerPrefs.GetString(_Key);
        }
        // A missing key returns the literal "KeyNone", not null, so callers must compare against
        // that string.
        return "KeyNone";
    }
    #endregion
}
