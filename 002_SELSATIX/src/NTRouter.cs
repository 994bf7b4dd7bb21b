/*
 * Moves the owning team along a named route from NMap.RouteMan, one node at a time. Load finds the
 * route and the node nearest the owner. Open re-resolves the nearest node around the stored index
 * and aims at it. While the owner's state is Routing and the router is open, Runer steps the owner
 * along CurrentDir and advances to the next node on arrival. RouteEnd is set when the route or a
 * node cannot be found, and nothing here clears it.
 */
using UnityEngine;

public class NTRouter : NBTeamSub {
    public string RouterName;

    public float MoveSpeed;

    protected NMRoute Route;

    protected int RountNodeIndex;

    protected bool Runing;

    protected NMRouteNode CurrentNode;

    /// <summary>
    /// 目标位置
    /// </summary>
    protected UnityEngine.Vector3 TagetPos;

    /// <summary>
    /// 移动方向
    /// </summary>
    protected UnityEngine.Vector3 CurrentDir;

    protected bool RouteEnd;

    /// <summary>
    /// 检查路点系统是否可用
    /// </summary>
    public bool Aviliable
    {
        get
        {
            // True once Load has found the named route.
            return Route != null;
        }
    }

	
    public override void Load()
    {
        base.Load();
        if (NMap.Instance != null)
        {
            Route = NMap.RouteMan[RouterName];
            if (Route == null) 
            {
                RouteEnd = true;
                return;
            }

            CurrentNode = Route.getNearNode(Owner.transform.position);

            if (CurrentNode == null)
            {
                RouteEnd = true;
                return;
            }

            RountNodeIndex = CurrentNode.NodeIndex;
        }
    }

    public override void Open()
    {
        base.Open();
        if (NMap.Instance != null && Route != null)
        {
            // Open needs Load to have set Route; otherwise only Runing is set.
            CurrentNode = Route.getNearNode(RountNodeIndex, Owner.transform.position);
            if (CurrentNode != null && RountNodeIndex != CurrentNode.NodeIndex)
            {
                RountNodeIndex = CurrentNode.NodeIndex;
            }

            if (CurrentNode == null)
            {
                RouteEnd = true;
                return;
            }

            TagetPos = CurrentNode.transform.position;
            // The direction is fixed per node and not recomputed while stepping.
            CurrentDir = (TagetPos - Owner.transform.position).normalized;
        }
        Runing = true;
    }

    public override void Close()
    {
        base.Close();
        Runing = false;
    }

    public override void Runer()
    {
        base.Runer();
        if (RouteEnd) return;
        if (Owner.GetState() == NBTeam.TeamState.Routing && Runing)
        {
            // Arrival is tested before the step, so the owner snaps to the node instead of
            // overshooting it.
            CheckPosReach();
            Owner.transform.position = Owner.transform.position + CurrentDir * MoveSpeed * Time.fixedDeltaTime;
            Owner.transform.rotation = Quaternion.LookRotation(CurrentDir);
        }
    }

    public void ChangeRoutNode()
    {
        if (NMap.Instance != null)
        {
            RountNodeIndex += 1;
            // Running past the last node yields null and ends the route.
            CurrentNode = Route[RountNodeIndex];
            if (CurrentNode == null)
            {
                RouteEnd = true;
                return;
            }

            TagetPos = CurrentNode.transform.position;
            CurrentDir = (TagetPos - Owner.transform.position).normalized;
        }
        
    }

    /// <summary>
    /// 检查是否到达目标位置
    /// </summary>
    protected void CheckPosReach()
    {
        // Example: MoveSpeed 5 with fixedDeltaTime 0.02 gives a 0.1 step. If the position after
        // the next step is within 0.1 of the node, the owner snaps there and the next node becomes
        // the target.
        float CurrentDis = Vector3.Distance(Owner.transform.position + CurrentDir * MoveSpeed * Time.fixedDeltaTime , TagetPos);
        if (CurrentDis <= MoveSpeed * Time.fixedDeltaTime)
        {
            Owner.transform.position = TagetPos;
            ChangeRoutNode();
        }
    }
}
