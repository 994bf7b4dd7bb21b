using UnityEngine;
using DG.Tweening;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// Play中心体精灵脚本
    /// </summary>
    public class NSDOTweenSprite : NCEdge
    {
        [SerializeField]
        protected float jb;
        /// <summary>
        /// Decides whether damage is dealt by collision or when the tween ends. Subclasses set the
        /// collider to match.
        /// </summary>
        [SerializeField]
        protected HitTime hitTime = HitTime.OnTransEnd;
        public float Delay = 0f;
        public Ease EaseType = Ease.Linear;
        public LoopType LoopType = LoopType.Restart;
        public CallBackSpriteTrans mOnTransFailed;
        public CallBackSpriteTrans mOnTransEnd;
        public NKExecuter m_Executer;

        protected override void Awake()
        {
            base.Awake();
        }
        /// <summary>
        /// Left empty so the base Start does not run; subclasses start their own tweens.
        /// </summary>
        protected override void Start()
        {
            // 不使用基类方法
        }

        protected virtual void OnEnable() { }
        /// <summary>
        /// Call call back when finish a tween anim
        /// </summary>
        protected virtual void OnTransEnd()
        {
            if (mOnTransEnd != null)
                mOnTransEnd(this);
        }
        /// <summary>
        /// Call call back when a tween anim failed
        /// </summary>
        protected virtual void OnTransFailed()
        {
            if (mOnTransFailed != null)
                mOnTransFailed(this);
        }
    }
}
