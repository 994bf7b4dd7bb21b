using UnityEngine;

/// <summary>
/// Each band is by percentage of health. The order goes from healthiest to dead.
/// </summary>
public enum NCLifeState
{
    lsFull, // 满血   100%+
    lsHealthy, // 健康   50%+
    lsNearDeath, // 濒死   20%+
    lsDead // 死亡   
}
