// Stand-in for DOTween (DG.Tweening): Sequence. The project only gets one from DOJump, so it runs a
// single combined motion given by its maker.
using System;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private Action m_Startup;
        private Action<float> m_Apply;

        internal Sequence(UnityEngine.Object _Target, float _Duration, Action _Startup, Action<float> _Apply)
            : base(_Target, _Duration)
        {
            m_Startup = _Startup;
            m_Apply = _Apply;
        }

        protected override void Startup()
        {
            m_Startup();
        }

        protected override void Apply(float _Position)
        {
            m_Apply(_Position);
        }
    }
}
