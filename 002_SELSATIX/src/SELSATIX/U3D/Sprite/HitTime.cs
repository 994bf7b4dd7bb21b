using UnityEngine;

namespace SELSATIX.U3D.Sprite {
    /// <summary>
    /// 条件-Sprite碰撞触发的条件
    /// </summary>
    public enum HitTime {
        /// <summary>
        /// Values are explicit, so reordering members keeps stored codes intact.
        /// </summary>
        OnCollision = 0,    //碰撞触发
        OnTransEnd = 1,     //动画结束触发
    }
}
