// Stand-in for DOTween (DG.Tweening): the ease curves, from time fraction to value fraction.
namespace DG.Tweening.Core
{
    internal static class EaseCurve
    {
        internal static float Evaluate(Ease _Ease, float _T)
        {
            switch (_Ease)
            {
                case Ease.Linear:
                    return _T;
                case Ease.OutCubic:
                    {
                        float u = _T - 1f;
                        return u * u * u + 1f;
                    }
                default:
                    return -_T * (_T - 2f);
            }
        }
    }
}
