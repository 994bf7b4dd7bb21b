/*
 * Collects every NTPosNode beneath this object, inactive ones included, into PosNodes on Awake,
 * appending to any list already assigned.
 */
using UnityEngine;

using System.Collections.Generic;


/// <summary>
/// 战场中阵型的位置节点信息
/// </summary>
public class NTPosController : MonoBehaviour 
{
    /// <summary>
    /// 位置节点的集合
    /// </summary>
    public List<NTPosNode> PosNodes;

    void Awake()
    {
        if(PosNodes == null)
        {
            PosNodes = new List<NTPosNode>();
        }
        PosNodes.AddRange(GetComponentsInChildren<NTPosNode>(true));
    }
}
