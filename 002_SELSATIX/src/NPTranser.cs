/*
 * Moves and turns a CharacterController-driven object. Update steps the movement and turning
 * coroutines by hand instead of using StartCoroutine. The public Move, ShiftTo, ShiftToPos and
 * MoveTo overloads set MoveSpeed and call the private MoveTo, which stores a flat target and
 * creates the __Mover runner if none is moving. Each frame __Mover heads for the target, may turn
 * first, applies gravity, and stops on arrival or when blocked. MoveOfPath queues NavMesh corners
 * that Update hands to MoveTo one at a time. When nothing is left to drive, Update disables the
 * component, and the entry points enable it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

/// <summary>
/// 处理位置移动功能的基础模块
/// </summary>
public class NPTranser : MonoBehaviour
{
    /// <summary>
    /// When true, Update, MoveTo and the timed turn methods return at once; Pause and Resume set
    /// it.
    /// </summary>
    public bool Pausing = false;
    /// <summary>
    /// Speed in units per second that __Mover uses. Each move call overwrites it with mNormalSpeed
    /// or an explicit speed, and Move sets it to 0 when the input is idle.
    /// </summary>
    public float MoveSpeed = 5;
    /// <summary>
    /// Degrees per second for TurnToDirSmooth(Vector3); zero or less snaps at once. At 720 and a
    /// 0.02 s frame a turn step is 14.4 degrees.
    /// </summary>
    public float TurnSpeed = 720;

    /// <summary>
    /// 转身过程中是否锁定方向
    /// </summary>
    public bool mAfterFaceTo = false;
    /// <summary>
    /// True while __Mover should keep moving. StopMove clears it, which also makes IsReachTarget
    /// true and lets Update send the next path corner.
    /// </summary>
    [SerializeField]
    protected bool mMoving = false;
    protected bool mMoveToTarget = false;
    /// <summary>
    /// True during the in-place turn inside __Mover and while __Turn runs; IsBlocked reports false
    /// while it is set.
    /// </summary>
    [SerializeField]
    protected bool mTurning = false;
    public bool Turning
    {
        get { return mTurning; }
    }

    protected Vector3 mMoveDirection = Vector3.zero;
    /// <summary>
    /// The previous flat heading. __Mover compares it with the new heading by dot product to notice
    /// that the target has been passed.
    /// </summary>
    protected Vector3 mLastDirction = Vector3.zero;
    /// <summary>
    /// 下一个要移动到的位置
    /// </summary>
    protected Vector3 mTargetPosition = Vector3.zero;
    /// <summary>
    /// Time in seconds that __Turn takes to reach mTurnToDirection.
    /// </summary>
    protected float mTurnDuration = 0.3f;

    /// <summary>
    /// While true, the object sits on the jump layer and __Mover applies no gravity; StopMove
    /// clears it.
    /// </summary>
    protected bool m_Jumping = false;

    /// <summary>
    /// 平地层，可站立的地面
    /// </summary>
    protected int m_NormalLayer;
    /// <summary>
    /// 跳动层，不可站立的地面
    /// </summary>
    protected int m_JumpLayer;
    /// <summary>
    /// Start looks this name up; an unknown name makes NameToLayer return -1.
    /// </summary>
    public string m_JumpLayerName;


    protected Transform mTrans;
    [SerializeField]
    protected float mNormalSpeed;
    /// <summary>
    /// MoveSpeed as it was at Start; GetSpeedPercent divides by it.
    /// </summary>
    protected float mInitSpeed;
    protected float mTurnTimer = 0;
    protected Transform mTurnTargetTrans = null;
    /// <summary>
    /// 朝向
    /// </summary>
    protected Vector3 mTurnToDirection = Vector3.zero;

    private CharacterController mController;
    /// <summary>
    /// Flags from the last CharacterController.Move. IsOnGround and IsBlocked read them, and
    /// StopMove resets them to none.
    /// </summary>
    private CollisionFlags mCollisionFlag;
    private IEnumerator mMoveRunner;
    private IEnumerator mTurnRunner;
    /// <summary>
    /// Unlike the other two runners, Update never steps this one; only calls to
    /// TurnToDirSmoothUpdate advance it.
    /// </summary>
    private IEnumerator mTurnRunnerEx;
    /// <summary>
    /// 锁定朝向的目标
    /// </summary>
    private Transform m_FocusTarget = null;

    /// <summary>
    /// Position before the last move step; IsBlocked compares it with the current position.
    /// </summary>
    private Vector3 mLastPos = Vector3.zero;

    private Vector3 mTargetDirection = Vector3.zero;


    private NavMeshPath mCurUsePath;
    /// <summary>
    /// NavMesh corners still to visit; Update takes them in order.
    /// </summary>
    private Queue<Vector3> mPathQueue = new Queue<Vector3>();
    private bool PathAfterToFace = false;

    void Start()
    {
        this.Pausing = false;
        mTrans = transform;
        mNormalSpeed = MoveSpeed;
        mInitSpeed = MoveSpeed;
        mController = GetComponent<CharacterController>();
        m_NormalLayer = gameObject.layer;
        m_JumpLayer = LayerMask.NameToLayer(m_JumpLayerName);
        // One path object, reused by every MoveOfPath call.
        mCurUsePath = new NavMeshPath();
    }

    void Update()
    {
        if (this.Pausing)
        {
            return;
        }

        // The next corner goes out only after the last move stopped, whether by arrival, blocking
        // or StopMove.
        if (!mMoving && mPathQueue != null && mPathQueue.Count > 0)
        {
            MoveTo(mPathQueue.Dequeue(), PathAfterToFace);
        }

        // 如果自动寻路已经结束了
        if (mMoveRunner == null && mTurnRunner == null && m_FocusTarget == null)
        {
            // With no move runner, no turn runner and no focus target there is nothing to step, so
            // the component turns itself off. SetFocus, MoveTo, TurnToDirSmooth and MoveOfPath
            // turn it back on.
            enabled = false;
            return;
        }

        if (mMoveRunner != null && !mMoveRunner.MoveNext())
        {
            mMoveRunner = null;
        }

        // A running turn coroutine takes priority; the focus target sets the facing only when no
        // turn is running.
        if (mTurnRunner != null)
        {
            if (!mTurnRunner.MoveNext())
            {
                mTurnRunner = null;
            }
        }
        else if (m_FocusTarget != null)
        {
            this.SetForwardDirection(m_FocusTarget);
        }
    }

    #region 速度相关
    /// <summary>
    /// 绑定一个目标，永久朝向此目标
    /// </summary>
    /// <param name="_Target"></param>
    public void SetFocus(Transform _Target)
    {
        this.m_FocusTarget = _Target;
        if (_Target != null && !enabled)
            enabled = true;
    }

    /// <summary>
    /// 设置新的速度为巡航速度
    /// </summary>
    /// <param name="_Speed"></param>
    public void UpdateSpeed(float _Speed)
    {
        mNormalSpeed = _Speed;
    }

    /// <summary>
    /// 返回速度比率 0～1
    /// </summary>
    /// <returns></returns>
    public float GetSpeedPercent()
    {
        // Current speed as a share of the Start speed, clamped to 0..1. For example, MoveSpeed 2.5
        // with an initial 5 gives 0.5, and a boosted 7.5 gives 1.
        return Mathf.Clamp01(MoveSpeed / mInitSpeed);
    }

    #endregion

    #region 移动相关
    /// <summary>
    /// 朝某个方向移动
    /// </summary>
    public void Move(Vector3 _Dir)
    {
        Move(_Dir, true);
    }
    /// <summary>
    /// 朝某个方向移动
    /// </summary>
    public void Move(Vector3 _Dir, bool _AfterFaceTo)
    {
        // A direction with squared length under 0.5 (length under about 0.71) counts as no input.
        // For example, (0.5, 0, 0.5) has squared length exactly 0.5 and still moves.
        if (_Dir.sqrMagnitude < 0.5f)
        {
            // The stop happens only while the speed is above 0.1, so repeated idle calls do
            // nothing further.
            if (this.MoveSpeed > 0.1f)
            {
                this.MoveSpeed = 0;
                this.StopMove();
            }
            return;
        }
        this.MoveSpeed = mNormalSpeed;
        // The target is set one unit ahead along the direction, so calling this every frame keeps
        // pushing the target forward.
        MoveTo(mTrans.position + _Dir.normalized, false, _AfterFaceTo);
    }
    /// <summary>
    /// 移动到一个位置
    /// </summary>
    /// <param name="_postion"></param>
    public void MoveTo(Vector3 _postion, bool _AfterFaceTo)
    {
        this.MoveSpeed = mNormalSpeed;
        MoveTo(_postion, false, _AfterFaceTo);
    }
    /// <summary>
    /// 朝某个方向移动一小步
    /// </summary>
    public void ShiftTo(Vector3 _Dir, float _Dis)
    {
        this.ShiftTo(_Dir, _Dis, false);
    }
    /// <summary>
    /// 朝某个方向移动一小步
    /// </summary>
    public void ShiftTo(Vector3 _Dir, float _Dis, bool _AfterFaceTo)
    {
        this.MoveSpeed = mNormalSpeed;
        MoveTo(mTrans.position + _Dir.normalized * _Dis, false, _AfterFaceTo);
    }
    /// <summary>
    /// 朝某个方向移动一小步
    /// </summary>
    public void ShiftTo(Vector3 _Dir, float _Dis, float _Speed)
    {
        this.ShiftTo(_Dir, _Dis, _Speed, false); 
    }
    /// <summary>
    /// 朝某个方向移动一小步
    /// </summary>
    public void ShiftTo(Vector3 _Dir, float _Dis, float _Speed, bool _AfterFaceTo)
    {
        // A negative speed keeps the current MoveSpeed, but zero sets it to 0. ShiftToPos below
        // needs a value above zero instead.
        if (_Speed >= 0)
        {
            this.MoveSpeed = _Speed;
        }
        MoveTo(mTrans.position + _Dir.normalized * _Dis, false, _AfterFaceTo);
    }

    /// <summary>
    /// 使用瞬间速度来移动到目标位置
    /// </summary>
    public void ShiftToPos(Vector3 _Pos, float _Speed)
    {
        ShiftToPos(_Pos, _Speed, false);
    }

    /// <summary>
    /// 使用瞬间速度来移动到目标位置
    /// </summary>
    public void ShiftToPos(Vector3 _Pos, float _Speed, bool _AfterFaceTo)
    {
        if (_Speed > 0)
        {
            this.MoveSpeed = _Speed;
        }
        MoveTo(_Pos, false, _AfterFaceTo);
    }

    /// <summary>
    /// 移动到一个位置，可以选择只移动，或者移动并且转身
    /// </summary>
    private void MoveTo(Vector3 _postion, bool _onlyPos, bool _AfterFaceTo)
    {
        if (this.Pausing)
        {
            return;
        }
        //求移动方向
        mLastDirction = _postion - mTrans.position;
        // Only the horizontal offset matters; height is handled by gravity in __Mover.
        mLastDirction.y = 0;
        // A target within about 0.03 units horizontally stops the mover instead of starting a
        // move.
        if (mLastDirction.sqrMagnitude < 0.001f)
        {
            StopMove();
            return;
        }

        mMoveToTarget = true;
        this.mAfterFaceTo = _AfterFaceTo;
        this.mTargetPosition = _postion;
        this.mTargetPosition.y = 0;
        // When a move is already running, only the target changes; the running __Mover picks it up
        // on its next step.
        if (!mMoving)
        {
            mMoving = true;
            // The mover is stored for manual stepping in Update.
            mMoveRunner = __Mover(_onlyPos);
            if (!enabled)
                enabled = true;
        }
    }
    /// <summary>
    /// 停止移动
    /// </summary>
    public void StopMove()
    {
        mMoving = false;
        mCollisionFlag = 0;
        // Leaving a jump restores the layer recorded at Start.
        if (m_Jumping)
        {
            m_Jumping = false;
            this.gameObject.layer = this.m_NormalLayer;
        }
    }
    /// <summary>
    /// 当移动到达目标
    /// </summary>
    void OnReachTarget()
    {
        StopMove();
    }

    /// <summary>
    /// 是否到达目标点
    /// </summary>
    public bool IsReachTarget
    {
        get
        {
            return !this.mMoving;
        }
    }
    /// <summary>
    /// 移动过程
    /// </summary>
    /// <param name="_OnlyPostion">当此值为True的时候，不改变朝向</param>
    /// <returns></returns>
    private IEnumerator __Mover(bool _OnlyPostion)
    {
        // The first step does nothing, so motion begins on the frame after MoveTo.
        yield return null;
        while (mMoving)
        {
            if (mMoveToTarget)
            {
                //计算移动的方向
                mMoveDirection = mTargetPosition - mTrans.position;
                mMoveDirection.y = 0;
                mMoveDirection.Normalize();

                float dotvalue = Vector3.Dot(mMoveDirection, mLastDirction);
                // A dot product below 0.01 means the target now lies beside or behind the last
                // heading, so it has been reached or passed. For example, heading (1,0,0) past the
                // target gives a new heading (-1,0,0), dot -1, and the move stops. Then continue
                // finds mMoving false and leaves the loop.
                if (dotvalue < 0.01f)
                {
                    OnReachTarget();
                    continue;
                }
                mLastDirction = mMoveDirection;
                if (!_OnlyPostion)
                {
                    if (this.m_FocusTarget == null)
                    {
                        // 当目标朝向与自身朝向不同的时候，需要旋转
                        if (!IsFaceToDirection(mMoveDirection))
                        {
                            // 转身时不移动
                            if (mAfterFaceTo)
                            {
                                // During this inner loop no Move is applied, so the object turns
                                // in place until IsFaceToDirection passes.
                                mTurning = true;
                                // 当目标朝向与自身朝向不同的时候，需要旋转
                                while (!IsFaceToDirection(mMoveDirection))
                                {
                                    // 根据时间转身
                                    TurnToDirSmooth(mMoveDirection);
                                    yield return 0;

                                    mMoveDirection = mTargetPosition - mTrans.position;
                                    mMoveDirection.y = 0;
                                    mMoveDirection.Normalize();
                                }
                                mTurning = false;
                            }
                            else
                            {
                                // 根据时间偏转朝向
                                TurnToDirSmooth(mMoveDirection);
                            }
                        }
                        else
                        {
                            // The heading is already within the facing cone, so the rotation snaps
                            // exactly onto it.
                            mTrans.rotation = Quaternion.LookRotation(mMoveDirection, mTrans.up);
                        }
                    }
                    else
                    {
                        //If An Target Fous There no need TO Change The Turn Direction
                    }
                }
            }
            mLastPos = mTrans.position;
            Vector3 Motion = mMoveDirection * MoveSpeed;
            // When the object is neither grounded (by the last Move's flags) nor jumping, it falls
            // at 10 units per second.
            if (!this.IsOnGround() && !m_Jumping)
            {
                Motion.y = -10;
            }

            mCollisionFlag = mController.Move(Motion * Time.deltaTime);

            // A side hit with almost no travel ends the move; see IsBlocked.
            if (IsBlocked())
            {
                StopMove();
            }
            yield return null;
        }
        //落到地面上
        while (!IsOnGround())
        {
            // After moving ends, the runner keeps stepping down at 10 units per second until
            // grounded. While jumping it waits without moving.
            if(!m_Jumping)
                mCollisionFlag = mController.Move(Vector3.down * 10f  * Time.deltaTime);
            yield return null;
        }
    }

    public bool IsOnGround()
    {
        return (mCollisionFlag & CollisionFlags.Below) > 0;
    }
    public bool IsBlocked()
    {
        if (!mMoving || mTurning)
            return false;
        bool result = (mCollisionFlag & CollisionFlags.Sides) > 0;
        if (result)
        {
            // A side contact counts as blocked only if the position changed by 0.0001 or less
            // since the last step, so sliding along a wall keeps moving.
            float Dis = Vector3.Magnitude(mLastPos - mTrans.position);
            if (Dis > 0.0001f)
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// 起跳，由于使用的是CharControler状态，所以，不得不用到Trigger，Layer等东东辅佐
    /// </summary>
    public void Jump()
    {
        // The jump layer stays, and gravity stays off, until StopMove ends the jump.
        this.m_Jumping = true;
        this.gameObject.layer = this.m_JumpLayer;
    }

    #endregion

    #region 转身相关
    /// <summary>
    /// 使用方向转身,当转身速度为负时瞬间转过去
    /// </summary>
    public void TurnToDirSmooth(Vector3 _Dir)
    {
        if (TurnSpeed <= 0)
        {
            mTrans.rotation = Quaternion.LookRotation(_Dir, mTrans.up);
        }
        else
        {
            //使用矢量乘积判断旋转方向
            Vector3 From = mTrans.forward;
            From.y = 0;
            Vector3 To = _Dir;
            To.y = 0;

            // With y removed, the sign of the cross product's y shows which side the target lies
            // on. Rotating by a positive angle about up turns toward the positive side, for
            // example forward (0,0,1) toward right (1,0,0), whose cross has y = 1.
            Vector3 CrossValue = Vector3.Cross(From, To);

            // Directions that are parallel or opposite give no sign, so a positive turn is forced;
            // facing straight away still starts a turn.
            if (Mathf.Abs(CrossValue.y) < 0.001f)
            {
                CrossValue.y = 1;
            }

            float direction = CrossValue.y / Mathf.Abs(CrossValue.y);
            mTrans.Rotate(mTrans.up, this.TurnSpeed * direction * Time.deltaTime);
            From = mTrans.forward;
            From.y = 0;
            CrossValue = Vector3.Cross(From, To);
            // If the sign flipped after the rotation step, the turn overshot, so it snaps onto the
            // target. For example, a 14.4-degree step toward a target 10 degrees away snaps.
            if (direction * CrossValue.y < 0)
            {
                mTrans.rotation = Quaternion.LookRotation(To, mTrans.up);
            }
        }
    }
    /// <summary>
    /// Each call advances its own __Turn by one step, so calling it once per frame drives a turn
    /// that Update does not step. A new turn starts only when none is running.
    /// </summary>
    public void TurnToDirSmoothUpdate(Vector3 _Direction, float _Duration)
    {
        if (this.Pausing)
            return;
        mTurnTargetTrans = null;
        mTurnToDirection = _Direction;
        mTurnDuration = _Duration;
        if (!mTurning)
        {
            mTurning = true;
            mTurnTimer = 0;
            mTurnRunnerEx = __Turn();
        }

        if (mTurnRunnerEx != null && !mTurnRunnerEx.MoveNext())
        {
            mTurning = false;
        }
    }
    /// <summary>
    /// The Transform form of the caller-driven turn. __Turn aims again at the target on every step,
    /// so the turn follows a moving target.
    /// </summary>
    public void TurnToDirSmoothUpdate(Transform _Target, float _Duration)
    {
        if (this.Pausing)
            return;
        mTurnTargetTrans = _Target;
        mTurnDuration = _Duration;
        if (!mTurning)
        {
            mTurning = true;
            mTurnTimer = 0;
            mTurnRunnerEx = __Turn();
        }

        if (mTurnRunnerEx != null && !mTurnRunnerEx.MoveNext())
        {
            mTurning = false;
        }
    }

    /// <summary>
    /// 在若干秒内转效到一个朝向
    /// </summary>
    /// <param name="_Target">朝向</param>
    /// <param name="_Duration">转身时长，当转身时长为0的时候</param>
    public void TurnToDirSmooth(Vector3 _Target, float _Duration)
    {
        // The timer is reset even while a turn runs, so the running __Turn restarts its timing
        // toward the new direction instead of starting a second runner.
        if (this.Pausing)
            return;
        mTurnTargetTrans = null;
        mTurnToDirection = _Target;
        mTurnTimer = 0;
        mTurnDuration = _Duration;
        if (!mTurning)
        {
            mTurning = true;
            mTurnRunner = __Turn();
            if (!enabled)
                enabled = true;
        }
    }
    /// <summary>
    /// 在若干秒内转效到一个朝向
    /// </summary>
    /// <param name="_Target">朝向</param>
    /// <param name="_Duration">转身时长，当转身时长为0的时候</param>
    public void TurnToDirSmooth(Transform _Target, float _Duration)
    {
        // Like the Vector3 form, but __Turn aims again at the target's current position on every
        // step.
        if (this.Pausing)
            return;
        mTurnTargetTrans = _Target;
        mTurnTimer = 0;
        mTurnDuration = _Duration;
        if (!mTurning)
        {
            mTurning = true;
            mTurnRunner = __Turn();
            if (!enabled)
                enabled = true;
        }
    }


    /// <summary>
    /// Each step slerps from the current facing by timer/duration. For example, with duration 0.3
    /// at 0.15 s it moves half of the remaining angle, so the turn eases out. A duration of 0 skips
    /// the loop and snaps at once.
    /// </summary>
    private IEnumerator __Turn()
    {

        if (mTurnTargetTrans != null)
        {
            mTurnToDirection = mTurnTargetTrans.position - mTrans.position;
        }
        mTurnToDirection.y = 0;
        // The loop also ends early if something else clears mTurning.
        while (mTurnTimer < mTurnDuration && mTurning)
        {
            Vector3 tFrom = mTrans.forward;
            tFrom.y = 0;
            this.SetForwardDirection(Vector3.Slerp(tFrom, mTurnToDirection, mTurnTimer / mTurnDuration));
            yield return null;
            if (mTurnTargetTrans != null)
            {
                mTurnToDirection = mTurnTargetTrans.position - mTrans.position;
            }
            mTurnToDirection.y = 0;
            mTurnTimer = mTurnTimer + Time.deltaTime;
        }
        // Snaps onto the final direction so the turn always ends exactly on target.
        this.SetForwardDirection(mTurnToDirection);
        mTurning = false;
    }
    /// <summary>
    /// 设置朝向
    /// </summary>
    /// <param name="_Dir">朝向</param>
    public void SetForwardDirection(Vector3 _Dir)
    {
        mTrans.rotation = Quaternion.LookRotation(_Dir, mTrans.up);
    }
    /// <summary>
    /// 设置朝向
    /// </summary>
    /// <param name="_Target">朝向</param>
    public void SetForwardDirection(Transform _Target)
    {
        // Height is dropped so the rotation changes yaw only.
        Vector3 tDirection = (_Target.position - mTrans.position);
        tDirection.y = 0;
        mTrans.rotation = Quaternion.LookRotation(tDirection, mTrans.up);
    }
    public void TurnToDir(Vector3 _Dir)
    {
        if (IsFaceToDirection(_Dir))
        {
            return;
        }
        mTrans.rotation = Quaternion.LookRotation(_Dir, mTrans.up);
    }
    /// <summary>
    /// 是否朝向这边
    /// </summary>
    /// <param name="_Dir"></param>
    /// <returns></returns>
    public bool IsFaceToDirection(Vector3 _Dir)
    {
        float dotProduct = Vector3.Dot(mTrans.forward.normalized, _Dir.normalized);

        // A dot of at least 0.9 means within about 25.8 degrees of the direction.
        return dotProduct >= 0.9f;
    }

    #endregion


    #region 状态控制
    /// <summary>
    /// 暂停计效
    /// </summary>
    public void Pause()
    {
        // Runner state is kept, so Resume continues the move or turn where it stopped.
        this.enabled = false;
        this.Pausing = true;
    }
    public void Resume()
    {
        this.enabled = true;
        this.Pausing = false;
    }
    #endregion


    /// <summary>
    /// 顺着寻路锚点移动
    /// </summary>
    /// <param name="TargetPos"></param>
    public void MoveOfPath(Vector3 TargetPos, int LayerMask, bool _AfterToFace)
    {
        // The current move stops and any old corners are dropped before the new path is computed.
        StopMove();
        mPathQueue.Clear();
        PathAfterToFace = _AfterToFace;
        if (!enabled)
            enabled = true;
        // The int parameter is passed to CalculatePath as its area mask.
        NavMesh.CalculatePath(this.transform.position, TargetPos, LayerMask, mCurUsePath);
        if (mCurUsePath.corners != null || mCurUsePath.corners.Length > 1)
        {
            // Corners start at index 1 because corner 0 is the start position.
            for (int i = 1; i < mCurUsePath.corners.Length; i++)
            {
                mPathQueue.Enqueue(mCurUsePath.corners[i]);
            }
        }
    }

    /// <summary>
    /// 简单的使用CharControler移动一下
    /// </summary>
    /// <param name="_Offset"></param>
    public void SimpleMove(Vector3 _Offset)
    {
        // Moves the controller directly, without speed, the runners or the Pausing check; only the
        // collision flags are updated.
        mCollisionFlag = mController.Move(_Offset);
    }

    /// <summary>
    /// 简单的使用CharControler移动一下
    /// </summary>
    /// <param name="_Offset"></param>
    public void SimpleMove(Vector3 _Dir, float _Distance)
    {
        // The direction is normalized, so only _Distance sets how far the object moves.
        this.SimpleMove(_Dir.normalized * _Distance);
    }
}
