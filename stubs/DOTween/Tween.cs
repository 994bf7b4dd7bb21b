// Stand-in for DOTween (DG.Tweening): Tween, the base of every tween. The runner advances it once a
// frame: delay, then loops of the eased value from start to end, then OnComplete.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object m_Target;
        internal float m_Duration;
        internal float m_Delay;
        internal Ease m_Ease = Ease.OutQuad;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal bool m_SpeedBased;
        internal bool m_IndependentUpdate;
        internal bool m_AutoKill = true;
        internal TweenCallback m_OnUpdate;
        internal TweenCallback m_OnComplete;

        internal float m_DelayElapsed;
        internal float m_Elapsed;
        internal bool m_Started;
        internal bool m_Complete;
        internal bool m_Killed;

        internal Tween(UnityEngine.Object _Target, float _Duration)
        {
            m_Target = _Target;
            m_Duration = _Duration;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// Reads the start value; a speed-based tween turns its speed into a duration here.
        /// </summary>
        protected abstract void Startup();

        /// <summary>
        /// Sets the target's value at the eased position (0 = start, 1 = end).
        /// </summary>
        protected abstract void Apply(float _Position);

        internal void Advance(float _DeltaTime)
        {
            if (m_Killed || m_Complete)
            {
                return;
            }
            // A tween whose target was destroyed is killed quietly, as DOTween's safe mode does.
            if ((object)m_Target != null && m_Target == null)
            {
                m_Killed = true;
                return;
            }
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += _DeltaTime;
                if (m_DelayElapsed < m_Delay)
                {
                    return;
                }
                _DeltaTime = m_DelayElapsed - m_Delay;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }

            m_Elapsed += _DeltaTime;
            int loops = m_Loops == 0 ? 1 : m_Loops;
            bool done = false;
            int loop;
            float fraction;
            if (loops > 0 && m_Elapsed >= m_Duration * loops)
            {
                done = true;
                loop = loops - 1;
                fraction = 1f;
            }
            else if (m_Duration <= 0f)
            {
                loop = 0;
                fraction = 1f;
            }
            else
            {
                loop = (int)(m_Elapsed / m_Duration);
                fraction = (m_Elapsed - loop * m_Duration) / m_Duration;
            }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }

            Apply(EaseCurve.Evaluate(m_Ease, fraction));
            Call(m_OnUpdate);
            if (done)
            {
                m_Complete = true;
                Call(m_OnComplete);
                if (m_AutoKill)
                {
                    m_Killed = true;
                }
            }
        }

        /// <summary>
        /// Plays the tween again from its start (used after its end value changed).
        /// </summary>
        internal void Rewind()
        {
            m_Elapsed = 0f;
            m_Complete = false;
        }

        private static void Call(TweenCallback _Callback)
        {
            if (_Callback == null)
            {
                return;
            }
            // Like DOTween's safe mode: an error in a callback is logged and the tweens go on.
            try
            {
                _Callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween callback error: " + e);
            }
        }
    }
}
