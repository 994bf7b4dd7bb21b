using System;
using UnityEngine;



/// <summary>
/// 巡逻路径管理器
/// </summary>
public class NMRouteManager : NMSub
{
    /// <summary>
    /// Includes inactive child routes; array order follows the hierarchy, not RouteIndex.
    /// </summary>
    public NMRoute[] Paths;

    #region MonoBehaviour 回调

    /// <summary>
    /// Awake
    /// -子路径名称
    /// </summary>
    private void Awake()
    {
        Paths = GetComponentsInChildren<NMRoute>(true);
    }

    #endregion

    #region 方法

    /// <summary>
    /// 通过路径名获取路径
    /// </summary>
    public NMRoute this[string RouteName]
    {
        get
        {
            foreach (var item in Paths)
            {
                // An exact name wins over any route whose name only appears in the query.
                if (RouteName == item.GetName)
                {
                    return item;
                }
            }
            foreach (var item in Paths)
            {
                // The query must contain the route name, so a team's list of route points finds
                // its route; the first route in the array wins.
                if (RouteName.Contains(item.GetName))
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 通过Index获取路径
    /// </summary>
    public NMRoute this[int RouteIndex]
    {
        get
        {
            foreach (var item in Paths)
            {
                if (RouteIndex == item.GetIndex)
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Index here is an array position, not RouteIndex; out-of-range values are clamped to the
    /// first or last route. With no routes, this throws.
    /// </summary>
    public NFWay GetWay(int Index)
    {
        if (Index < 0)
        {
            return Paths[0].GetWay();
        }
        else if (Index >= Paths.Length)
        {
            return Paths[Paths.Length-1].GetWay();
        }
        else
        {
            return Paths[Index].GetWay();
        }
    }

    /// <summary>
    /// 根据位置和路线ID获取路线(非最短路径)
    /// </summary>
    /// <param name="pos">目标位置</param>
    /// <param name="Index">路线ID</param>
    /// <returns></returns>
    public NFWay GetWay(Vector3 pos, int Index)
    {
        if (Index < 0)
        {
            return Paths[0].GetWay(pos);
        }
        else if (Index >= Paths.Length)
        {
            return Paths[Paths.Length - 1].GetWay(pos);
        }
        else
        {
            return Paths[Index].GetWay(pos);
        }
    }

    /// <summary>
    /// 获取该点离此路径最近的点
    /// </summary>
    /// <param name="pos">目标点</param>
    /// <returns>最近点路径的坐标</returns>
    public NFWay GetWay(Vector3 pos)
    {
        // Picks the route whose nearest node is closest; on ties the earlier route wins.
        float ds = Paths[0].GetForNearestDis(pos);
        int index1 = 0;
        for (int i = 1; i < Paths.Length; i++)
        {
            float d1 = Paths[i].GetForNearestDis(pos);
            if ( ds > d1 )
            {
                ds = d1;
                index1 = i;
            }
        }
        return Paths[index1].GetWay(pos);
    }

    #endregion




    /// <summary>
    /// 始末距离结构体
    /// </summary>
    public class RoutePathMsg
    {
        public int index;
        public float Dis;
    }
}
