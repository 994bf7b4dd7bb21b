/*
 * Moves a test unit in a straight line toward the target given to SetTarget, stopping minDistance
 * short of it. The unit is destroyed 0.5s after arrival. On destruction it invokes the ActionDead
 * callbacks, so a round registered through AddActionDeadCallFunc hears about it.
 */
using UnityEngine;

/// <summary>
/// 测试怪物的脚本
/// </summary>
public class TestUnit : MonoBehaviour, NRoundControlInterface, NUnitHatchInterface
{
    public float MoveSpeed = 10;

    /// <summary>
    /// 怪物行动的目标
    /// </summary>
    public Transform moveTarget;

    /// <summary>
    /// 当前移动的朝向
    /// </summary>
    private Vector3 MoveDir;

    /// <summary>
    /// 怪物是否越过终点了
    /// </summary>
    public bool IsArrived;

    private bool isStarted;

    public float minDistance = 1f;

    public delegate float EGActionBase(GameObject Obj);

    public EGActionBase ActionDead;

    public void ChangePropHealPoint(float HealPoint)
    {
    }

    /// <summary>
    /// 这里对死亡的时候的返回处理进行登记
    /// </summary>
    /// <param name="Round"></param>
    public void AddActionDeadCallFunc(NRound Round)
    {
        // Uses +=, so registering the same round twice calls OnUnitDead twice.
        // RemoveActionDeadCallFunc clears all handlers at once.
        ActionDead += Round.OnUnitDead;
    }
    public void RemoveActionDeadCallFunc()
    {
        ActionDead = null;
    }

    public void InitProp()
    {
    }

    public void InitDrop()
    {
    }

    void OnDestroy()
    {
        // Fires on any destruction, including the one scheduled on arrival.
        if (ActionDead != null)
        {
            ActionDead(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!IsArrived && isStarted)
        {
            if (moveTarget == null)
            {
                return;
            }

            // Checks whether this frame's step would bring the unit within minDistance. Distance
            // 5, speed 10 and deltaTime 0.4 gives 5 - 4 = 1 ≤ 1, so the unit snaps 1 unit short of
            // the target along MoveDir.
            if (Vector3.Distance(transform.position, moveTarget.position) - MoveSpeed * Time.deltaTime <= minDistance)
            {
                transform.position = moveTarget.position - MoveDir * minDistance;
                IsArrived = true;

                Destroy(gameObject, 0.5f);
            }

            transform.Translate(MoveDir * MoveSpeed * Time.deltaTime, Space.World);
        }
    }

    /// <summary>
    /// 设置目标
    /// </summary>
    /// <param name="tranTarget"></param>
    public void SetTarget(Transform tranTarget)
    {
        moveTarget = tranTarget;

        if (moveTarget != null)
        {
            // The direction is fixed here. Later target movement does not change it. With a null
            // target, isStarted is still set, but Update returns early.
            MoveDir = (moveTarget.position - transform.position).normalized;
        }

        isStarted = true;
    }
}
