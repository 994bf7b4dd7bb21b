using UnityEngine;
using ObteTia;

/// <summary>
/// 系统使用的常量
/// </summary>
public class LayerConst
{
    /// <summary>
    /// A const is compiled into its callers, so they must be rebuilt after a change.
    /// </summary>
    public const string Round = "Round";
}
