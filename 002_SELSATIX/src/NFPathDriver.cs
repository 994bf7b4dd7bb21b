/*
 * Drives an object along a named route of nodes. It asks the navigation component for a way from
 * the object's position to each node, then feeds the way's points to the driven object one at a
 * time. MoveOnRoute picks the target node and requests its way, the request finishes in
 * OnWayLoaded, and PathDriverUpdate, called by the owner each frame, advances to the next point
 * once the current one is reached. Five points before a way ends it requests the way to the
 * following node, so reaching the end can switch straight onto it. While m_DriverState is
 * LoadingWay, new way requests are refused and points are not advanced.
 */
using UnityEngine;

/// <summary>
/// 用于介绍 路径驱动器。 输入目标和路径，移动目标， 以及监控目标移动情况
/// 使用时 记得 关闭 Agent components
/// </summary>
public class NFPathDriver : MonoBehaviour {

    NMRouteManager m_RouteManager;
    public string RouteName;

    [SerializeField]
    private NFWay m_CurrentWay;
    NMRoute m_CurrentRoute;
    NMRouteNode m_TargetNode;

    [SerializeField]
    private NFWay m_NextWay;
    NMRouteNode m_NextTargetNode;

    [SerializeField]
    private int m_CurrentIndex;

    private Vector3 m_CurrentTargetWayPoint;

    public enum DriverState {
        LoadingWay,ReadyForMove, ReachNode, ReachEnd,
        /// <summary>
        /// Discovering is an alias with the same value as LoadingWay.
        /// </summary>
        Discovering = LoadingWay
    }

    DriverState m_DriverState = DriverState.ReadyForMove;
    public DriverState driverState
    {
        get
        {
            return m_DriverState;
        }

    }

    IIPathDriveTarget m_DriveTarget;
    Transform m_TargetTrans;

    public bool AutoMoveToNextNode = true;
    NMNagivate_Astart m_NV;//寻路用组件

    public void Start()
    {
        // When no target was given through SetTarget before Start, the first component on this
        // GameObject that implements IIPathDriveTarget is used.
        if (m_DriveTarget == null)
        {
            Component[] items = GetComponents<Component>();
            foreach (var item in items)
            {
                if (item is IIPathDriveTarget)
                {
                    m_DriveTarget = item as IIPathDriveTarget;
                    break;
                }
            }
        }

        if (m_DriveTarget != null)
        {
            m_TargetTrans = m_DriveTarget.GetTrans();
        }

        // Stays null if the navigation service is not of this type, and then every way request
        // below returns without doing anything.
        m_NV = NMap.Nav as NMNagivate_Astart;
    }

    public void SetTarget(IIPathDriveTarget _Target)
    {
        m_DriveTarget = _Target;
    }

    public void MoveOnRoute()
    {
        if (m_RouteManager == null)
        {
            m_RouteManager = NMap.RouteMan;
            if (m_RouteManager == null)
            {
                return;
            }
        }

        // The route is looked up by RouteName only once, so changing RouteName later has no effect
        // while m_CurrentRoute is set.
        if (m_CurrentRoute == null)
        {
            m_CurrentRoute = m_RouteManager[RouteName];
        }

        // Drops any preloaded next leg, because the target node may change below. Setting
        // ReadyForMove before SelectNode lets LoadWayToTargetNode start a request, and lets a
        // ReachEnd set inside SelectNode stand.
        m_NextTargetNode = null;
        m_NextWay = null;

        m_DriverState = DriverState.ReadyForMove;

        SelectNode();
        if (m_TargetNode != null)
        {
            LoadWayToTargetNode();
        }
    }

    private void LoadWayToTargetNode()
    {
        // Refuses a second request while one is pending, so only one way request started here is
        // in flight at a time.
        if (m_DriverState == DriverState.LoadingWay || m_NV == null ||
            m_TargetTrans == null || m_TargetNode == null)
        { return;  }

        m_DriverState = DriverState.LoadingWay;
        m_NV.GetWay(OnWayLoaded, m_TargetTrans.position, m_TargetNode.transform.position);
    }

    public bool CheckTargetNode()
    {
        if (m_TargetNode == null)
        {
            return true;
        }
        if (m_DriveTarget == null)
        {
            return true;
        }

        // A missing node or a missing drive target counts as reached. Otherwise the drive target
        // is asked with 3 as the second argument, where the waypoint check passes 0.
        return m_DriveTarget.IsReach(m_TargetNode.transform.position, 3);

    }

    public bool IsReachTargetNode()
    {
        if (m_TargetNode == null)
        {
            return true;
        }
        if (m_DriveTarget == null)
        {
            return true;
        }
        // Reports the state set by the waypoint logic rather than measuring any distance.
        return (m_DriverState == DriverState.ReachNode || m_DriverState == DriverState.ReachEnd);
       
    }

    private void SelectNode()
    {
        if (m_CurrentRoute != null)
        {
            // The first call starts at the route node nearest the driven object. Later calls move
            // to the node after the current one only once that node has been reached. A null
            // result past the last node sets ReachEnd.
            if (m_TargetNode == null)
            {
                m_TargetNode = m_CurrentRoute.getNearNode(m_TargetTrans.position);
                m_CurrentWay = null;   //需要根据新的节点寻路
            }
            else if (CheckTargetNode())
            {
                m_TargetNode = m_CurrentRoute[m_TargetNode.NodeIndex + 1];
                if (m_TargetNode == null)
                {
                    OnReachRouteEnd();
                    //到达终点
                }
                m_CurrentWay = null;   //需要根据新的节点寻路
            }
        }
    }

    private void OnReachRouteEnd()
    {
        m_DriverState = DriverState.ReachEnd;
    }

    public void MoveTo(Vector3 _Pos)
    {

        if (m_DriverState == DriverState.LoadingWay || m_NV == null ||
            m_TargetTrans == null) 
        {  return;   }

        m_DriverState = DriverState.LoadingWay;
        m_NV.GetWay(OnWayLoaded, m_TargetTrans.position, _Pos);
    }

    private void OnWayLoaded(NFWay _Way)
    {
        if (_Way != null)
        {
            // Starting at -1 lets OnReachCurrentWayPoint step to index 0 and send the object to
            // the way's first point.
            m_CurrentIndex = -1;
            m_CurrentWay = _Way;
            OnReachCurrentWayPoint();
        }
        m_DriverState = DriverState.ReadyForMove;
    }

    public void UpdateCurrentWayEnd(Vector3 _Pos)
    {
        if (m_DriverState == DriverState.LoadingWay || m_NV == null ||
            m_TargetTrans == null)
        { return;   }

        if (m_CurrentWay == null)
        {
            MoveTo(_Pos);
            return;
        }

        m_DriverState = DriverState.LoadingWay;
        // The extra way starts from the end of the current way and is joined onto it, so the
        // object keeps following the same run of indices.
        m_NV.GetWay(OnWayLoaded_ForUpdateCurrent, m_CurrentWay.GetWayEndPoint(), _Pos);

    }

    private void OnWayLoaded_ForUpdateCurrent(NFWay _Way)
    {
        if (_Way != null)
        {
            m_CurrentWay.Combine(_Way);
        }
        m_DriverState = DriverState.ReadyForMove;
    }

    public bool IsWayLoaded()
    {
        return m_CurrentWay != null && m_DriverState != DriverState.LoadingWay;
    }

    private bool IsReachCurrentWayPoint()
    {
        if (m_DriveTarget == null)
        {
            return false;
        }
        return m_DriveTarget.IsReach(m_CurrentTargetWayPoint, 0f);
    }

    private void OnReachCurrentWayPoint()
    {
        m_CurrentIndex++;
        if (m_CurrentWay.IsWayEnd(m_CurrentIndex))
        {
            OnReachWayEnd();
        }
        else
        {
            m_CurrentTargetWayPoint = m_CurrentWay.GetWayPoint(m_CurrentIndex);
            if (m_DriveTarget != null)
            {
                m_DriveTarget.MoveToWayPoint(m_CurrentTargetWayPoint);
            }
        }

        // When AutoMoveToNextNode is off, the way has just been cleared, hence the null check.
        // Example: if IsWayEnd reports true from index 12 on, advancing to index 7 tests index 12
        // and starts preloading the next leg. SelectNextNode ignores repeat calls while a next
        // node is set.
        if (m_CurrentWay != null && m_CurrentWay.IsWayEnd(m_CurrentIndex + 5))
        {
            SelectNextNode();
        }
    }

    private void OnReachWayEnd()
    {
        //在结束位置预加载下一段路径
        if (AutoMoveToNextNode) //是否要自动寻找下一结点
        {

            // Switches to the preloaded leg only when both its node and its way have arrived.
            // Otherwise the driven object is told the way ended and the state becomes ReachNode,
            // after which MoveOnRoute must be called to go on.
            if (m_NextTargetNode != null && m_NextWay != null)
            {
                m_TargetNode = m_NextTargetNode;
                m_CurrentWay = m_NextWay;
                m_NextTargetNode = null;
                m_NextWay = null;
                m_CurrentIndex = -1;

                OnReachCurrentWayPoint();
                return;
            }
        }
        else
        {
            m_CurrentWay = null;
        }
        if (m_DriveTarget != null)
        {
            m_DriveTarget.OnReachWayEnd(0, 0, string.Empty, m_TargetNode);
        }
        m_DriverState = DriverState.ReachNode;

    }

    public void PathDriverUpdate()
    {
        if (m_DriverState != DriverState.ReadyForMove)
        {
            // While a way is loading, or after a node or the route end was reached, an idle object
            // is only sent again to the current point; no point is advanced.
            if (m_CurrentWay != null && !m_DriveTarget.IsMoving())
            {
                m_CurrentTargetWayPoint = m_CurrentWay.GetWayPoint(m_CurrentIndex); ;
                if (m_DriveTarget != null)
                {
                    m_DriveTarget.MoveToWayPoint(m_CurrentTargetWayPoint);
                }
            }
            
            return;
        }
         
        // Reaching a point is tested with 0 as the second argument. An object that stopped short
        // of the point is sent to the same point again.
        if (IsReachCurrentWayPoint())
        {
            OnReachCurrentWayPoint();
        }
        else if (m_CurrentWay != null && !m_DriveTarget.IsMoving())
        {
            m_CurrentTargetWayPoint = m_CurrentWay.GetWayPoint(m_CurrentIndex); ;
            if (m_DriveTarget != null)
            {
                m_DriveTarget.MoveToWayPoint(m_CurrentTargetWayPoint);
            }
        }

    }

    private void SelectNextNode()
    {
        if (m_NextTargetNode != null)
        {
            return;
        }
        if (m_CurrentRoute != null)
        {
            if (m_TargetNode == null)
            {
                m_NextTargetNode = null;
            }
            else 
            {
                m_NextTargetNode = m_CurrentRoute[m_TargetNode.NodeIndex + 1];
                if (m_NextTargetNode != null)
                {
                    // The next leg is requested from the current node's position rather than the
                    // object's, because it is used only once the object is there. This request
                    // does not change m_DriverState.
                    m_NV.GetWay(OnNextWayLoaded, m_TargetNode.transform.position, m_NextTargetNode.transform.position);

                }
            }

        }
    }

    private void OnNextWayLoaded(NFWay _Way)
    {
        if (_Way != null)
        {
            m_NextWay = _Way;
        }
    }

    public void Stop() {
        m_DriveTarget.Stop();
    }

}
