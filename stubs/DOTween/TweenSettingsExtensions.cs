// Stand-in for DOTween (DG.Tweening.TweenSettingsExtensions): the chained settings the project calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops < -1 ? -1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        /// <summary>
        /// The duration given is then a speed in units per second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.m_SpeedBased = isSpeedBased;
            return t;
        }

        /// <summary>
        /// True: the tween runs on unscaled time, so it goes on while Time.timeScale is zero.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_IndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }
}
