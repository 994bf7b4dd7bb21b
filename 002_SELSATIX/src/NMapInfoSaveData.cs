/*
 * Serializable save record pairing a map symbol with a save time held as text.
 */
using System;
using UnityEngine;

/// <summary>
/// 地图存档信息
/// </summary>
[System.Serializable]
public class NMapInfoSaveData : NData
{
    public string MapSymbol;
    public string SaveTime;
}
