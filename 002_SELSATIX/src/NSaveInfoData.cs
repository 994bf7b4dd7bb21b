/*
 * Serializable save entry holding a save ID string and an integer count.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// 描述一个存档信息
/// </summary>
[System.Serializable]
public class NSaveInfoData : NData
{
    public string SaveID;
    public int Num;
}
