/*
 * Serializable prop save entry: a type string with an integer value.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具存档
/// </summary>
[System.Serializable]
public class NPropSaveData : NData
{
    public string PropTpye;
    public int Value;
}
