/*
 * Gives an object a timed life. Each Create restarts a timer that deactivates the object after
 * Life seconds, and it broadcasts BeginFX to the object and its children. OnEnable calls Create on
 * every activation, so re-enabling restarts the life. DeadLinePersent reports the share of life
 * left.
 */
using UnityEngine;
using SELSATIX.U3D.Sprite;

/// <summary>
/// 游戏逻辑对象creation 卡牌技能创建对象（负责其他星球规则）
/// </summary>
[AddComponentMenu("EG/Combat/EGCreation")]
public class NSCreation : MonoBehaviour
{
    // 结束形式
    public NSObjActionType ActionForEnd = NSObjActionType.oaDestroy;
    // 生命
    public float Life = 0f;
    // 创建时间点
    protected float BronTime = 0f;

    //创建者
    protected GameObject Creater;

    protected virtual void Start()
    {
        // OnEnable runs before Start and sets BronTime, so this call only happens when that ran at
        // Time.time 0.
        if (BronTime <= 0)
        {
            Create(null, Life);
        }
    }

    void OnEnable()
    {
        Create(null, Life);
    }

    /// <summary>
    /// 创建
    /// </summary>
    public void Create(GameObject Unit, float life)
    {
        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }

        CancelInvoke("End");
        Creater = Unit;

        BronTime = Time.time;

        Life = life;

        // A Life of 0.01 or less schedules no End, so the object stays active.
        if (Life > 0.01f)
        {
            Invoke("End", Life);
        }

        gameObject.BroadcastMessage("BeginFX", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 结束
    /// </summary>
    public void End()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取生命百分比
    /// </summary>
    public float DeadLinePersent
    {
        get
        {
            // With Life 4, one second after Create this gives 0.75, and past four seconds the
            // negative value is clamped to 0.
            float ret = 1f - (Time.time - BronTime) / Life;
            if (ret <= 0f)
            {
                ret = 0f;
            }
            return ret;
        }
    }
}
