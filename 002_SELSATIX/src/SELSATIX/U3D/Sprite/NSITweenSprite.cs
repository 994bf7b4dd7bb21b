using UnityEngine;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// NSITweenSprite
    /// </summary>
    public class NSITweenSprite : NSprite
    {
        public iTween.LoopType LoopType;
        public float Delay;
        public iTween.EaseType EaseType;
        public float SingleLoopTime = 1f;
        public int LoopCount = 1;

        private bool hasStarted;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            hasStarted = true;
            // A negative LoopCount means the sprite never expires. Otherwise, for example, 3 loops
            // of 1 s with a 0.5 s delay make it die after 3.5 s.
            if (LoopCount >= 0)
                Invoke("InvEnd", SingleLoopTime * LoopCount + Delay);
        }

        void InvEnd()
        {
            Dead();
        }

        protected virtual void OnEnable()
        {
            // Start runs again on every later enable, so a re-enabled pooled sprite schedules its expiry
            // once more.
            if (hasStarted)
                Start();
        }
    }
}
