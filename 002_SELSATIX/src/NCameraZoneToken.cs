/*
 * Marks a camera zone. When a collider on the layer named by mTrigerLayName enters this trigger,
 * NCameraManager is told about the zone, and SetTargetAndCamera wires the zone's controller and
 * target detector to the camera. Release and GetCameraPos pass through to the controller and
 * detector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 用来配置摄像机数据的类，新关卡可以将该脚本脱到场景里摄像机触发器上
/// </summary>
public class NCameraZoneToken : MonoBehaviour {

    /// <summary>
    /// 所有的摄像机控制器必须转为这个类，用来设置兼容
    /// </summary>
    public NCameraPosControler mControler;
    /// <summary>
    /// 摄像机目标探测器
    /// </summary>
    public NCameraTargetDector mDector;

    //-------------------------

    /// <summary>
    /// 摄像机的移动模式
    /// </summary>
    public NCameraManager.CameraMoveMode mCameraMoveMode;

    /// <summary>
    /// 是否摄像机屏蔽摄像机角度的修改
    /// </summary>
    public bool mFixedCameraAngle = false;

    /// <summary>
    /// 如果摄像机屏蔽角度，那么根据该目标长度和配置的目标朝向方向取出摄像机位置
    /// </summary>
    public Vector3 mFixedCameraLookDir;

    /// <summary>
    /// 摄像机距离
    /// </summary>
    public float mCameraDistance;

    /// <summary>
    /// LookAtPoint的偏移量
    /// </summary>
    public Vector3 mLookAtOffSet = Vector3.zero;

    /// <summary>
    /// 摄像机移动的速度
    /// </summary>
    public float mCameraMoveSpeed = 5f;

    public string mTrigerLayName = "Hero";

    public void SetTargetAndCamera(Transform _Target, NPCameraFollow _Camera, NCameraZoneToken _OldOne)
    {
        bool mIsImmSwitch = false;
        // A snap happens only when the zone being left is listed in mImmSwitchList; otherwise the
        // camera glides as usual.
        if (_OldOne != null && mImmSwitchList != null && mImmSwitchList.Count > 0)
        { 
            if(mImmSwitchList.Contains(_OldOne) )
                mIsImmSwitch = true;
        }

        // Without both a controller and a detector the call does nothing, even when a snap was
        // asked for.
        if (mControler != null && mDector != null)
        {
            mControler.SetCamera(mDector, _Camera);
            mDector.SetTarget(_Target);
            if (mIsImmSwitch) { _Camera.MoveToImmediately(); }
        }
    }

    //---------------------

    public List<NCameraZoneToken> mImmSwitchList;   //立即切换到的摄像机设定

    public void OnTriggerEnter(Collider other)
    {
        if (other == null) { return; }

        // Colliders on any other layer are ignored.
        if (other.gameObject.layer != LayerMask.NameToLayer(mTrigerLayName))
        {
            return; 
        }

        NCameraManager.Instance.OnTargetEnterZone(this);
    }

    public void Release()
    {
        if (mControler != null) { mControler.Release(); }
        if (mDector != null) { mDector.Release(); }
    }

    public Vector3 GetCameraPos()
    {
        // Needs mControler to be set.
        return mControler.GetCameraPos();
    }
}
