// Stand-in for DOTween (DG.Tweening): Tweener, a tween of one value.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object _Target, float _Duration)
            : base(_Target, _Duration)
        {
        }

        /// <summary>
        /// Changes the end value (and the duration, or the speed of a speed-based tween, when
        /// _NewDuration is above zero) and plays the tween again from its start; with
        /// _SnapStartValue the start becomes the current value.
        /// </summary>
        public abstract Tweener ChangeEndValue(object _NewEndValue, float _NewDuration = -1, bool _SnapStartValue = false);
    }
}
