/*
 * Moves a camera every LateUpdate in one of three modes: gliding toward a position supplied by
 * NCameraManager, following a target at a set distance while a raycast pulls it in front of
 * blocking geometry, or stepping an enumerator supplied for effects. ResetCamera copies speed,
 * distance, angle settings and mode from NCameraManager, so a zone change or refocus reloads them.
 * SetCameraMode remembers the previous mode for RollBackMode, which the effect mode uses when its
 * enumerator ends. It also starts a 0.7 second look-at blend used by the plane mode.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 可调节摄像机的跟随物体计算类
/// 重新计算了一下算法的实现，这个摄像机会超时空
/// </summary>
public class NPCameraFollow : MonoBehaviour
{
    /// <summary>
    /// 跟随的最大距离|如果不为特殊模式则会作为算法中的一个因子>0
    /// </summary>
    public float mMaxDis = 12f;

    /// <summary>
    /// 摄像机是否锁定Y方向
    /// </summary>
    public bool mFixedAngle = true;

    /// <summary>
    /// 根据摄像机视角方向决定的摄像机位置
    /// </summary>
    public Vector3 mFixedCamDirection = Vector3.one;

    /// <summary>
    /// 摄像机的Y方向偏移量
    /// </summary>
    public Vector3 mLookAtAngleOffSet = Vector3.zero;

    public Camera mCamera;
//--------------------------------
    public Transform mTarget;

    /// <summary>
    /// 当前的Lookat Point
    /// </summary>
    private Vector3 mCurrentLookAtPoint = Vector3.zero;

    private float mMoveSpeed = 5f;

    private Vector3 mMoveDirection = Vector3.zero;
//--------------------------------
    public LayerMask m_PhyTestMask;

    /// <summary>
    /// Distance actually used in follow mode, shortened when the raycast hits something.
    /// </summary>
    private float mPhyDis;
    /// <summary>
    /// Last horizontal camera-to-target direction, used as a fallback when the current offset is
    /// too short to give one.
    /// </summary>
    private Vector3 LastCamToTarVector = Vector3.zero;
//--------------------------------
    public delegate void CameraMSG(NPCameraFollow _Cam);
    public CameraMSG OnCameraChangeZone;
//--------------------------------
    private Vector3 mTargetPos;
    private Transform mTrans;
    private bool mChangingLookAtPoint = false;
    private float mChangingLookAtTimer = 0f;
    private Vector3 mChangingLookAtStartPos = Vector3.zero;
    /// <summary>
    /// 特殊模式下的协程
    /// </summary>
    private IEnumerator mFXCameraDriver;

    [SerializeField]
    private NCameraManager.CameraMoveMode mMoveMode;
    [SerializeField]
    private NCameraManager.CameraMoveMode mLastMoveMode;

    protected void Start()
    {
        mTrans = transform;
        if (mCamera == null) { mCamera = GetComponentInChildren<Camera>(); }

        mPhyDis = mMaxDis;
        if (mTarget != null)
            LastCamToTarVector = mTarget.forward;
    }

	/// <summary>
	/// 设置摄像机的焦点
	/// </summary>
	/// <param name="focus">Focus.</param>
	public void SetFocus(Transform focus)
    {
        // A child named LookAtPoint, when present, becomes the target instead of the focus itself.
        Transform lookAt = focus.FindChild("LookAtPoint");
        if (lookAt == null)
        {
            mTarget = focus;
        }
        else 
        {
            mTarget = lookAt;
        }
        ResetCamera();
    }

	/// <summary>
	/// 切换摄像机逻辑时调用
	/// </summary>
	public void OnChangeZone()
    {
        if (OnCameraChangeZone != null) { OnCameraChangeZone(this); }
        ResetCamera();
    }

	/// <summary>
	/// 进入特效模式时调用
	/// </summary>
	public void SetFXMode(IEnumerator _Dirver)
    {
        mFXCameraDriver = _Dirver;
        SetCameraMode(NCameraManager.CameraMoveMode.FXControl);
    }

	/// <summary>
	/// 设置摄像机的移动模式
	/// </summary>
	public void SetCameraMode(NCameraManager.CameraMoveMode _Mode)
    {
        // Example: from FollowTarget, SetCameraMode(FXControl) stores FollowTarget as the last
        // mode, so RollBackMode returns to it; calling RollBackMode twice swaps back and forth
        // between the two modes.
        mLastMoveMode = mMoveMode;
        mMoveMode = _Mode;

        mChangingLookAtPoint = true;
        mChangingLookAtTimer = 0f;
        mChangingLookAtStartPos = mCurrentLookAtPoint;

        // Setting a mode re-enables the component, so LateUpdate runs again if it was switched
        // off.
        if (enabled == false) { enabled = true; }
    }

    /// <summary>
    /// 获取当前摄像机模式
    /// </summary>
    public NCameraManager.CameraMoveMode GetCameraMode()
    {
        return mMoveMode;
    }

    /// <summary>
    /// 回滚到上一个模式
    /// </summary>
    public void RollBackMode()
    {
        SetCameraMode(mLastMoveMode);
    }

    public void ResetCamera()
    {
        mTargetPos = NCameraManager.Instance.GetCameraPos();
        mMoveSpeed = NCameraManager.Instance.GetSpeed();

        mFixedAngle = NCameraManager.Instance.IsFixedAngle();
        mFixedCamDirection = NCameraManager.Instance.GetFixedCameraLookDir();
        mLookAtAngleOffSet = NCameraManager.Instance.GetLookAtOffSet();
        mMaxDis = NCameraManager.Instance.GetCameraDistance();

        mMoveMode = NCameraManager.Instance.GetMoveMode();
    }

    void LateUpdate()
    {
        switch (mMoveMode)
        {
            case NCameraManager.CameraMoveMode.ControlPlane: PlaneModeUpdate(); break;
            case NCameraManager.CameraMoveMode.FollowTarget: FollowModeUpdate(); break;
            case NCameraManager.CameraMoveMode.FXControl:    FXModeUpdate();     break;
        }
    }

    void PlaneModeUpdate()
    {
        mTargetPos = NCameraManager.Instance.GetCameraPos();
        mMoveDirection = mTargetPos - mTrans.position;

        Vector3 _TrensTrans = mTrans.position + (mMoveDirection.normalized * mMoveSpeed * Time.deltaTime);
        Vector3 _LastDirection = mMoveDirection;
        mMoveDirection = mTargetPos - _TrensTrans;

        // If the step passed the target, the remaining vector points back and the dot product
        // turns negative; e.g. camera at x=0, target at x=1, speed 5 and delta 0.3 step to x=1.5,
        // leaving -0.5, so the camera snaps to x=1.
        if (Vector3.Dot(mMoveDirection, _LastDirection) < float.Epsilon)
        {
            mTrans.position = mTargetPos;
            OnReachTarget();
        }
        else
        {
            mTrans.position = _TrensTrans;
        }

        if (mChangingLookAtPoint && mTarget != null)
        {
           // Blends the look-at point over 0.7 seconds, from where it was at the mode change
           // toward the target; the timer only advances in this mode.
           mCurrentLookAtPoint = Vector3.Slerp(mChangingLookAtStartPos,mTarget.position,mChangingLookAtTimer / 0.7f);
           mChangingLookAtTimer += Time.deltaTime;
           if (mChangingLookAtTimer >= 0.7f) { mChangingLookAtPoint = false; }
        }
        else if (mTarget != null)
        {
           mCurrentLookAtPoint = mTarget.position;
        }
        mTrans.LookAt(mCurrentLookAtPoint, Vector3.up);
    }

    void FollowModeUpdate()
    {
        if(mTarget != null)
        {
            Vector3 m_CameraActualDirection = Vector3.one;
            if (mFixedAngle)
            {
                m_CameraActualDirection = mFixedCamDirection;
                m_CameraActualDirection.y = 0f;
                // A fixed direction with almost no horizontal length falls back to (1,1,1) and is
                // stored, so the fallback sticks.
                if (m_CameraActualDirection.sqrMagnitude < 0.1f)
                {
                     m_CameraActualDirection = Vector3.one;
                     mFixedCamDirection = Vector3.one;
                } 
            }
            else
            { 
                m_CameraActualDirection = mTrans.position - mTarget.position;
                m_CameraActualDirection.y = 0f;
                // When the camera sits almost above the target, the previous direction is reused,
                // or the direction behind the target if there is none.
                if (m_CameraActualDirection.sqrMagnitude < 0.1f)
                {
                    if (LastCamToTarVector.sqrMagnitude > 0.1f)
                    {
                        m_CameraActualDirection = LastCamToTarVector;
                    }
                    else
                    {
                        m_CameraActualDirection = -mTarget.forward;
                    }
                }
            }
            LastCamToTarVector = m_CameraActualDirection;

            // The target point lies mMaxDis away horizontally, plus the fixed direction's y as
            // extra height in fixed-angle mode.
            Vector3 m_TargetPos = mTarget.position + (m_CameraActualDirection.normalized * mMaxDis) + ((mFixedAngle) ? (Vector3.up * mFixedCamDirection.y) : (Vector3.zero));

            mMoveDirection = m_TargetPos - mTrans.position;

            Vector3 _TrensTrans = mTrans.position + (mMoveDirection.normalized * mMoveSpeed * Time.deltaTime);
            Vector3 m_LastDirection = mMoveDirection;

            mMoveDirection = m_TargetPos - _TrensTrans;
            // Same overshoot check as the plane mode: a step past the target point lands on it.
            if (Vector3.Dot(mMoveDirection,m_LastDirection) < float.Epsilon) { _TrensTrans = m_TargetPos; }

            Vector3 TargetCamDir = _TrensTrans - mTarget.position;
 
            RaycastHit m_PhyTest;
            // The cast runs from the target toward the stepped position for at most mMaxDis
            // against m_PhyTestMask; a hit pulls the camera in to the hit distance.
            if (Physics.Raycast(mTarget.position, TargetCamDir.normalized, out m_PhyTest, mMaxDis, m_PhyTestMask.value))
            {
                mPhyDis = (m_PhyTest.point - mTarget.position).magnitude;
            }
            else
            {
                mPhyDis = mMaxDis;
            }
 
            // The step only sets the direction; the camera is placed at exactly mPhyDis from the
            // target along it.
            mTrans.position = mTarget.position + (TargetCamDir.normalized * mPhyDis);
 
            mTrans.LookAt(mTarget.position + mLookAtAngleOffSet, Vector3.up);
        }
    }

    void FXModeUpdate()
    {
        // Without an enumerator, the settings and mode are reloaded from NCameraManager instead.
        if (mFXCameraDriver != null)
        {
            // The enumerator is advanced by hand once per frame, so whatever it yields is not
            // waited on; when it ends, the previous mode is restored.
            if (!mFXCameraDriver.MoveNext())
            {
                mFXCameraDriver = null;
                RollBackMode();
            }
        }
        else { ResetCamera(); }
    }

    void OnReachTarget()
    {

    }

    /// <summary>
    /// 根据摄像机方向转化方向输入并将其投射到目标平行面上
    /// </summary>
    public Vector3 TransformInputDirection(Vector3 _Dir, Transform _Target)
    {
        Vector3 DirTemp = _Dir;
        if (mTarget != null)
        {
            // The input is turned into camera space, then rotated so the camera's backward axis
            // lines up with the given target's up, carrying it onto that target's plane; without
            // mTarget it is returned unchanged.
            DirTemp = mTrans.rotation * DirTemp;

		    //将需要的方向转换到目标的平面空间上
            Quaternion _Quat = Quaternion.FromToRotation(-mTrans.forward, _Target.up);
            DirTemp = _Quat * DirTemp;
        }        
        return DirTemp;
    }

	/// <summary>
	/// 将摄像机绑定到家族系中
	/// </summary>
	public void SendCameraToTarget()
    {
        mTrans.parent = mTarget;
    }

	/// <summary>
	/// 将摄像机从家族系中解绑
	/// </summary>
	public void ReleaseCameraToWorld()
    {
        mTrans.parent = null;
    }

    /// <summary>
    /// 立即移动到目标位置
    /// </summary>
    public void MoveToImmediately()
    {
        switch (mMoveMode) 
        { 
            case NCameraManager.CameraMoveMode.ControlPlane: 
                // In plane mode the target position is refreshed first; in other modes the
                // mTargetPos last stored, for example by ResetCamera, is used.
                mTargetPos = NCameraManager.Instance.GetCameraPos();
                break;
            case NCameraManager.CameraMoveMode.FollowTarget:
                break;
        }
        mTrans.position = mTargetPos;
        mTrans.LookAt(mCurrentLookAtPoint, Vector3.up);
    }

    public void TurnCamera(float _Delta)
    {
        if (mMoveMode != NCameraManager.CameraMoveMode.FollowTarget) { return; }
        // In follow mode without a fixed angle, the next update derives its direction from this
        // shifted position, so the shift turns the camera around the target.
        mTrans.position += mTrans.right * _Delta;
    }
}
