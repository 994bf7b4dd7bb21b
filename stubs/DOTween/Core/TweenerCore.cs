// Stand-in for DOTween (DG.Tweening.Core.TweenerCore): a tween of a T1 value toward a T2 end value
// (the same type, or a Path), read and written through the target's getter and setter.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private Func<T1> m_Getter;
        private Action<T1> m_Setter;
        private Func<T1, T2, float, T1> m_Evaluate;
        private Func<T1, T2, float> m_Distance;
        private T1 m_StartValue;
        private T2 m_EndValue;
        private float m_Speed;

        internal TweenerCore(UnityEngine.Object _Target, Func<T1> _Getter, Action<T1> _Setter, T2 _EndValue, float _Duration,
            Func<T1, T2, float, T1> _Evaluate, Func<T1, T2, float> _Distance)
            : base(_Target, _Duration)
        {
            m_Getter = _Getter;
            m_Setter = _Setter;
            m_EndValue = _EndValue;
            m_Evaluate = _Evaluate;
            m_Distance = _Distance;
        }

        protected override void Startup()
        {
            m_StartValue = m_Getter();
            if (m_SpeedBased)
            {
                // The duration given was a speed in units per second.
                m_Speed = m_Duration;
                UpdateSpeedDuration();
            }
        }

        protected override void Apply(float _Position)
        {
            m_Setter(m_Evaluate(m_StartValue, m_EndValue, _Position));
        }

        public override Tweener ChangeEndValue(object _NewEndValue, float _NewDuration = -1, bool _SnapStartValue = false)
        {
            if (m_Killed)
            {
                return this;
            }
            // A new end value of a different type throws InvalidCastException in this stub, unlike
            // DOTween, which logs a warning and returns the tween unchanged.
            m_EndValue = (T2)_NewEndValue;
            if (!m_Started)
            {
                if (_NewDuration > 0f)
                {
                    m_Duration = _NewDuration;
                }
                return this;
            }
            if (_SnapStartValue)
            {
                m_StartValue = m_Getter();
            }
            if (m_SpeedBased)
            {
                if (_NewDuration > 0f)
                {
                    m_Speed = _NewDuration;
                }
                UpdateSpeedDuration();
            }
            else if (_NewDuration > 0f)
            {
                m_Duration = _NewDuration;
            }
            Rewind();
            return this;
        }

        private void UpdateSpeedDuration()
        {
            float distance = m_Distance(m_StartValue, m_EndValue);
            m_Duration = distance <= 0f ? 0f : distance / Math.Abs(m_Speed);
        }
    }
}
