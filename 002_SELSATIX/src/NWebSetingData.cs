using UnityEngine;

/// <summary>
/// 网络地址配置
/// </summary>
public class NWebSetingData
{
    /// <summary>
    /// Maps a symbol to a network address.
    /// </summary>
    public string symbol;
    public string URL;
}
