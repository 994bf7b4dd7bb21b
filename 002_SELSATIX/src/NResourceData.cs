/*
 * Serializable pair of a resource symbol and its path; unlike the other records, it does not
 * derive from NData.
 */
using System;
using UnityEngine;

/// <summary>
/// 资源标识与路径
/// </summary>
[System.Serializable]
public class NResourceData
{
    public string res_symbol;
    public string path;
}
