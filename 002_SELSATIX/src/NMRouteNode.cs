using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 路线结点
/// </summary>
public class NMRouteNode : MonoBehaviour
{
    /// <summary>
    /// 站位的KEY
    /// </summary>
    public const string StandCharKey = "StandPos";

    public enum RouteNodeTpye
    {
        BenginNode,
        NormalNode,
        EndNode
    }
    /// <summary>
    /// Set by NMRoute.Awake from list position.
    /// </summary>
    public RouteNodeTpye m_NodeTpye;//前节点类型     0是起始点，最后一个点是2，中间是1
    public int NodeIndex;//结点Index
    public string NodeName;//结点名

    /// <summary>
    /// 游戏对象根据目标查询站位数组 自动站位
    /// </summary>
    public Dictionary<string, Transform> StandPosDic;//站位数组

	void Awake () 
    {
        
        
    }

    /// <summary>
    /// 初始化结点
    /// </summary>
	public void InitNode () 
    {

    }
}
