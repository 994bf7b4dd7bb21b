using UnityEngine;

/// <summary>
/// 他可以驱动一条路径，沿着路径走
/// </summary>
public class NPTranser_DriveOnPath : NPTranser, IIPathDriveTarget
{
    public float ReachDistance = 2;

    /// <summary>
    /// 获取角色Transform
    /// </summary>
    /// <returns></returns>
    public Transform GetTrans()
    {
        if (mTrans == null)
        {
            mTrans = this.transform;
        }
        return mTrans;
    }
    /// <summary>
    /// 移动到路径点
    /// </summary>
    /// <param name="_Pos"></param>
    public void MoveToWayPoint(Vector3 _Pos)
    {
        // Always turns before moving toward each waypoint.
        MoveTo(_Pos, true);
    }
    /// <summary>
    /// 是否到达点
    /// </summary>
    /// <param name="_Pos"></param>
    /// <param name="_OffSet"></param>
    /// <returns></returns>
    public bool IsReach(Vector3 _Pos, float _OffSet)
    {
        if (mTrans != null)
        {
            Vector3 tTarget = this.mTrans.position - _Pos;
            tTarget.y = 0;
            // Compares squared horizontal distance; with ReachDistance 2 and offset 1, points
            // closer than 3 units count as reached.
            return Vector3.SqrMagnitude(tTarget) < (ReachDistance + _OffSet) * (ReachDistance + _OffSet);
        }
        return false;
    }
    /// <summary>
    /// 到达终点的时候
    /// </summary>
    /// <param name="_Integer"></param>
    /// <param name="_Float"></param>
    /// <param name="_String"></param>
    /// <param name="_Object"></param>
    public void OnReachWayEnd(int _Integer,float _Float,string _String,Object _Object)
    {
        StopMove();
    }

    /// <summary>
    /// 当前是否在移动
    /// </summary>
    /// <returns></returns>
    public bool IsMoving()
    {
        return !this.IsReachTarget;
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public void Stop()
    {
        StopMove();
    }
}
