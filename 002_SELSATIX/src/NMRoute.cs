/*
 * A route built from the NMRouteNode components under its GameObject, kept in the order
 * GetComponentsInChildren returns them. Awake numbers the nodes, tags the first and last, and
 * gives the route an index and a name from a static counter. Objects register to follow the route,
 * and an ObjRouteMessage per object tracks its last and next node, whether it is on the route, and
 * where it left. RegisterObj, getNextWay, NotifyPathBack and the GetWay overloads return NFWay
 * polylines stitched from NMap.Nav.FindPath calls between positions, so they need an awake NMap
 * with a navigator. getNearNode maps a position onto the node sequence; GetWay(Vector3) and
 * GetForNearestDis build on it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 路径结构
/// </summary>
[ExecuteInEditMode]
public class NMRoute : MonoBehaviour
{
    /// <summary>
    /// Serialized, but Awake rebuilds the list from the children each time it runs.
    /// </summary>
    [SerializeField]
    protected List<NMRouteNode> PathNodes;//路径结点

    protected Dictionary<GameObject, ObjRouteMessage> UseRouteObjDic;//当前实体对象和路径信息 的映射

    [SerializeField]
    protected string RouteName = string.Empty;//路径名
    [SerializeField]
    protected int RouteIndex = -1;//路径Index

    /// <summary>
    /// Shared by all NMRoute instances. Awake adds one and OnDestroy subtracts one, so the value
    /// counts routes that have awoken and not yet been destroyed.
    /// </summary>
    private static int RouteNum = 0;//路径ID

    /// <summary>
    /// 获取路径Index
    /// </summary>
    public int GetIndex { get { return RouteIndex; } }
    /// <summary>
    /// 获取路径名称
    /// </summary>
    public string GetName { get { return RouteName; } }

    /// <summary>
    /// 新建Route
    /// -1">记录路径数量
    /// </summary>
    static void RecordRouteNum()
    {
        RouteNum += 1;
    }

    /// <summary>
    /// 删除Route
    /// -1">记录路径数量-1
    /// </summary>
    static void DeleteRouteNum()
    {
        RouteNum -= 1;
    }

    protected virtual void Awake()
    {
        //获取所有的路劲结点
        if(PathNodes == null)
            PathNodes = new List<NMRouteNode>();
        // Clearing first keeps a repeated Awake (the class runs in edit mode too) from adding the
        // nodes twice.
        PathNodes.Clear();
        PathNodes.AddRange(GetComponentsInChildren<NMRouteNode>());
        // With 4 nodes the types are Begin, Normal, Normal, End and the indices 0 to 3. With a
        // single node the i == 0 branch wins, so that node is BenginNode and no EndNode exists.
        for (int i = 0; i < PathNodes.Count; i++)
        {
            if (i == 0)
                PathNodes[i].m_NodeTpye = NMRouteNode.RouteNodeTpye.BenginNode;
            else if (i == PathNodes.Count - 1)
                PathNodes[i].m_NodeTpye = NMRouteNode.RouteNodeTpye.EndNode;
            else
                PathNodes[i].m_NodeTpye = NMRouteNode.RouteNodeTpye.NormalNode;

            // NodeIndex always equals the node's position in PathNodes; the int indexer,
            // getNextWay, PathSegments and GetWay(Vector3) depend on that.
            PathNodes[i].NodeIndex = i;
        }

        if (UseRouteObjDic == null)
            UseRouteObjDic = new Dictionary<GameObject, ObjRouteMessage>();

        RecordRouteNum();

        // A negative index (the serialized default is -1) takes the counter value after the
        // increment, so the first route to awake gets 1. A serialized non-negative index is kept.
        if (RouteIndex < 0)
            RouteIndex = RouteNum;

        // For example, index 2 gives "Route2" when no name was set.
        if ( string.IsNullOrEmpty(RouteName) )
            RouteName = "Route" + RouteIndex;
    }

    /// <summary>
    /// 通过路劲结点名找到路径结点
    /// </summary>
    /// <param name="name">结点名</param>
    /// <returns></returns>
    public NMRouteNode this[string name]
    {
        get
        {
            // Substring match, and the first node in list order wins, so a query of "A" would
            // return a node named "NodeA1".
            foreach (var item in PathNodes)
            {
                if (item.NodeName.Contains(name))
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 通过index找到路径节点
    /// </summary>
    /// <param name="index"></param>
    /// <returns>路由节点</returns>
    public NMRouteNode this[int index]
    {
        get
        {
            // Because NodeIndex matches the list position, this equals PathNodes[index], except
            // that an out-of-range index returns null instead of throwing.
            foreach (var item in PathNodes)
            {
                if (item.NodeIndex == index)
                {
                    return item;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// 通过路劲结点类型获取
    /// </summary>
    /// <param name="tpye">结点类型</param>
    /// <returns>路由节点</returns>
    public NMRouteNode this[NMRouteNode.RouteNodeTpye tpye]
    {
        get
        {
            // Returns the first node with that type, so BenginNode gives node 0.
            foreach (var item in PathNodes)
            {
                if (item.m_NodeTpye == tpye)
                {
                    return item;
                }
            }
            return null;
        }
    }



    /// <summary>
    /// 家入对象
    /// </summary>
    /// <param name="Obj">加入的对象</param>
    /// <returns>新添加的路径</returns>
    public NFWay RegisterObj(GameObject Obj)
    {
        // A new entry starts heading for node 0 with no last node, and counts as on the route.
        ObjRouteMessage objmsg = new ObjRouteMessage();
        if (PathNodes != null && PathNodes.Count >= 1)
        {
            objmsg.NextNode = PathNodes[0];
            objmsg.LastNode = null;
            objmsg.isAtPath = true;

            // Dictionary.Add throws if the object is already registered.
            if (UseRouteObjDic != null)
                UseRouteObjDic.Add(Obj, objmsg);
            //根据对象生成该路径的最短路径
            if (NMap.Instance != null && NMap.Nav != null )
            {
                // The returned way leads from the object's current position to the first node
                // only; later legs come from getNextWay.
                List<Vector3> paths = NMap.Nav.FindPath(Obj.transform.position, PathNodes[0].transform.position);
                NFWay way = new NFWay(paths.ToArray());
                return way;
            }
        }
        // Null when the route has no nodes. It is also null when there is no map or navigator, and
        // in that case the object stays registered.
        return null;
    }

    /// <summary>
    /// 移除对象
    /// </summary>
    /// <param name="Obj">移除对象</param>
    public void UnRegisterObj(GameObject Obj)
    {
        UseRouteObjDic.Remove(Obj);
    }

    /// <summary>
    /// 外部控制脱离路径
    /// </summary>
    /// <param name="Obj">目标对象</param>
    /// <returns>始终返回 false</returns>
    public bool NotifyPathLeave(GameObject Obj)
    {
        if (UseRouteObjDic.ContainsKey(Obj))
        {
            // The recorded LeavePos is what NotifyPathBack routes through.
            ObjRouteMessage msg = UseRouteObjDic[Obj];
            if (msg != null)
            {
                msg.isAtPath = false;
                msg.LeavePos = Obj.transform.position;
            }
        }
        return false;
    }

    /// <summary>
    /// 外部控制回路径
    /// </summary>
    /// <param name="Obj">目标对象</param>
    /// <returns>产生新的路径</returns>
    public NFWay NotifyPathBack(GameObject Obj, RoutePahtBackTpyes Tpye)
    {
        //如果字典里找到返回键值
        if (UseRouteObjDic.ContainsKey(Obj))
        {
            // Checked before anything changes, so without a navigator the entry is untouched and
            // null is returned.
            if ( NMap.Instance != null && NMap.Nav != null )
            {
                ObjRouteMessage msg = UseRouteObjDic[Obj];
                if (msg != null)
                {
                    msg.isAtPath = true;
                    //临时链表
                    List<Vector3> tempPathList = new List<Vector3>();
                    // If a node has already been passed, the way returns to LastNode and then
                    // continues to NextNode. If the object is still heading for node 0, it goes
                    // via LeavePos instead, which stays Vector3.zero until NotifyPathLeave records
                    // a position.
                    if (Tpye == RoutePahtBackTpyes.NoSet)
                    {
                        if (msg.LastNode != null)
                        {
                            tempPathList.AddRange(NMap.Nav.FindPath(Obj.transform.position, msg.LastNode.transform.position));
                            tempPathList.AddRange(NMap.Nav.FindPath(msg.LastNode.transform.position, msg.NextNode.transform.position));
                        }
                        else
                        {
                            tempPathList.AddRange(NMap.Nav.FindPath(Obj.transform.position, msg.LeavePos));
                            tempPathList.AddRange(NMap.Nav.FindPath(msg.LeavePos, msg.NextNode.transform.position));
                        }
                    }
                    else if (Tpye == RoutePahtBackTpyes.ToLeaveNode)
                    {
                        // Retraces to where the object left the route, then heads for the node it
                        // was approaching.
                        tempPathList.AddRange(NMap.Nav.FindPath(Obj.transform.position, msg.LeavePos));
                        tempPathList.AddRange(NMap.Nav.FindPath(msg.LeavePos, msg.NextNode.transform.position));
                    }
                    else if (Tpye == RoutePahtBackTpyes.ToNextNode)
                    {
                        // Goes straight to the pending node. For any other Tpye value the list
                        // stays empty and an empty NFWay is returned.
                        tempPathList.AddRange(NMap.Nav.FindPath(Obj.transform.position, msg.NextNode.transform.position));
                    }
                    NFWay way = new NFWay(tempPathList.ToArray());
                    return way;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取下个节点的的最短路径
    /// </summary>
    /// <param name="Obj">目标对象</param>
    /// <returns>最短路径</returns>
    public NFWay getNextWay(GameObject Obj)
    {
        // Advances the object by one node. For example, with NextNode at index 2 of 5, LastNode
        // becomes node 2 and NextNode becomes node 3, and the way runs from node 2 to node 3, not
        // from the object's position.
        ObjRouteMessage msg = null;
        UseRouteObjDic.TryGetValue(Obj, out msg);
        if (msg != null)
        {
            if ( msg.NextNode != null )
            {
                int index = msg.NextNode.NodeIndex;
                // When NextNode is already the last node, the entry is left unchanged and null is
                // returned, which marks the end of the route.
                if (index + 1 < PathNodes.Count)
                {
                    msg.LastNode = msg.NextNode;
                    msg.NextNode = PathNodes[index + 1];
                    List<Vector3> paths = NMap.Nav.FindPath(msg.LastNode.transform.position, msg.NextNode.transform.position);
                    NFWay way = new NFWay(paths.ToArray());
                    return way;
                }
            }
        }
        else
        {
            Debug.LogError("Not Find Obj Path Message");
        }
        return null;
    }




    /// <summary>
    /// 获取离此位置最近的节点
    /// </summary>
    /// <param name="pos">目标位置</param>
    public NMRouteNode getNearNode(Vector3 pos)
    {
        // Walks the segments in order and stops at the first node the position lies behind or
        // level with relative to the segment direction (cosine <= 0). If none qualifies, the last
        // node is returned; with one node that is node 0. An empty list throws.
        int result = PathNodes.Count - 1;
        int n0 = 0;
        int n1 = 1;
        while (n1 < PathNodes.Count)
        {
            // Worked case with nodes on the x axis at 0, 10 and 20 and pos at x=15. Segment 0-1
            // gives cosines 1 and 1, so the loop moves on. Segment 1-2 gives 1 for node 1 and -1
            // for node 2, so node 2 is returned. A pos exactly on a node normalizes to a zero
            // vector, its dot product is 0, and that node is chosen.
            Vector3 dirPath = (PathNodes[n1].transform.position - PathNodes[n0].transform.position).normalized;
            Vector3 dirNode0 = (pos - PathNodes[n0].transform.position).normalized;
            Vector3 dirNode1 = (pos - PathNodes[n1].transform.position).normalized;
            float costheta0 = Vector3.Dot(dirNode0, dirPath);
            float costheta1 = Vector3.Dot(dirNode1, dirPath);
            if (costheta0 <= 0)
            {
                result = n0;
                break;
            }
            if (costheta1 <= 0)
            {
                result = n1;
                break;
            }
            ++n1;
            ++n0;
        }
        return PathNodes[result];
    }

    /// <summary>
    /// 获取目标位置离规定最近的节点
    /// </summary>
    /// <param name="Index">节点开始的位置</param>
    /// <param name="pos">目标位置</param>
    /// <returns></returns>
    public NMRouteNode getNearNode(int Index, Vector3 pos)
    {
        int result = 0;
        if (Index < 0)
        {
            return PathNodes[result];
        }
        if (Index >= PathNodes.Count - 1)
        {
            result = PathNodes.Count - 1;
            return PathNodes[result];
        }

        // The search starts at the segment from node Index to node Index+1. With nodes at x = 0,
        // 10, 20, 30 and Index 1, a pos at x=5 returns node 1 and a pos at x=25 returns node 3.
        int n0 = 0 + Index;
        int n1 = 1 + Index;
        // Past the last node along the route, the last node is the nearest.
        result = PathNodes.Count - 1;

        if (Index == PathNodes.Count - 1)
        {
            result = PathNodes.Count - 1;
            return PathNodes[result];
        }

        while (n1 < PathNodes.Count)
        {

            Vector3 dirPath = (PathNodes[n1].transform.position - PathNodes[n0].transform.position).normalized;
            Vector3 dirNode0 = (pos - PathNodes[n0].transform.position).normalized;
            Vector3 dirNode1 = (pos - PathNodes[n1].transform.position).normalized;
            float costheta0 = Vector3.Dot(dirNode0, dirPath);
            float costheta1 = Vector3.Dot(dirNode1, dirPath);
            if (costheta0 <= 0)
            {
                result = n0;
                break;
            }
            if (costheta1 <= 0)
            {
                result = n1;
                break;
            }
            ++n1;
            ++n0;
        }
        if (result <= Index)
        {
            result = Index;
        }
        return PathNodes[result];
    }



    /// <summary>
    /// 获取路径段
    /// </summary>
    /// <param name="Begin">开始节点</param>
    /// <param name="Target">目标节点</param>
    /// <returns></returns>
    public List<NMRouteNode> PathSegments(NMRouteNode Begin, NMRouteNode Target)
    {
        List<NMRouteNode> results = new List<NMRouteNode>();
        results.Clear();
        // Walks index by index from Begin toward Target in whichever direction is needed, so the
        // list comes out in travel order.
        if (Begin.NodeIndex == Target.NodeIndex)
        {
            results.Add(Begin);
        }
        else if (Begin.NodeIndex > Target.NodeIndex)
        {
            int StartIndex = Begin.NodeIndex;
            results.Add(Begin);
            while (StartIndex > Target.NodeIndex)
            {
                StartIndex -= 1;
                results.Add(PathNodes[StartIndex]);
            }
            results.Add(Target);
        }
        else if (Begin.NodeIndex < Target.NodeIndex)
        {
            int StartIndex = Begin.NodeIndex;
            results.Add(Begin);
            while (StartIndex < Target.NodeIndex)
            {
                StartIndex += 1;
                results.Add(PathNodes[StartIndex]);
            }
            results.Add(Target);
        }
        return results;
    }

    /// <summary>
    /// 根据节点生成最短路径
    /// </summary>
    /// <param name="NewNode">节点链表</param>
    /// <returns>最短路径</returns>
    protected NFWay GetWay(List<NMRouteNode> NewNode)
    {
        if (NMap.Instance != null && NMap.Nav != null )
        {
            // Calls FindPath between each consecutive pair and concatenates the results; 3 nodes
            // make two calls. With fewer than two nodes the loop does not run and an empty NFWay
            // is returned.
            int n0 = 0;
            int n1 = 1;
            List<Vector3> paths = new List<Vector3>();
            paths.Clear();

            while (n1 < NewNode.Count)
            {
                NMNagivate nav = NMap.Nav;
                List<Vector3> nodePath = nav.FindPath(NewNode[n0].transform.position, NewNode[n1].transform.position);
                paths.AddRange(nodePath);
                n1++;
                n0++;
            }

            NFWay TempNW = new NFWay(paths.ToArray());
            return TempNW;
        }
        return null;
    }



    /// <summary>
    /// 获取路线总路径 不是最短路径
    /// </summary>
    public NFWay GetWay()
    {
        return GetWay(PathNodes);
    }

    /// <summary>
    /// 获取离此位置以最近节点开始的路径段 不是最短路径
    /// </summary>
    public NFWay GetWay(Vector3 _Pos)
    {
        // Runs from the node getNearNode picks to the end. For example, nearest index 2 of 5 gives
        // GetRange(2, 3), which is nodes 2, 3 and 4.
        NMRouteNode Begin = getNearNode(_Pos);
        List<NMRouteNode> MNode = PathNodes.GetRange(Begin.NodeIndex, PathNodes.Count - Begin.NodeIndex);
        return GetWay(MNode);
    }


    /// <summary>
    /// 获取该点离此路径最近的距离
    /// </summary>
    /// <param name="_Pos">目标点</param>
    /// <returns>到最近节点的点</returns>
    public float GetForNearestDis(Vector3 _Pos)
    {
        NMRouteNode minNode = getNearNode(_Pos);
        // The distance is to the node getNearNode picks, not to a point on a segment. In the x =
        // 0, 10, 20 example with pos 15 that node is node 2, giving 5.
        float dis = (_Pos - minNode.transform.position).magnitude;
        return dis;
    }


    /// <summary>
    /// 删除
    /// </summary>
    public void OnDestroy()
    {
        //记录Route个数
        DeleteRouteNum();
    }


    /// <summary>
    /// Per-object progress along the route, stored in UseRouteObjDic.
    /// </summary>
    public class ObjRouteMessage
    {
        public NMRouteNode LastNode;
        public NMRouteNode NextNode;
        /// <summary>
        /// 设置好走的位置
        /// </summary>
        public Vector3 LeavePos;
        /// <summary>
        /// False between NotifyPathLeave and the next NotifyPathBack.
        /// </summary>
        public bool isAtPath;
    }
}
