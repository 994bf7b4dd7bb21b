using System;
using UnityEngine;

/// <summary>
/// 数据基类
/// </summary>
[System.Serializable]
public class NData
{
}
