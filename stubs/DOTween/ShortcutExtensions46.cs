// Stand-in for DOTween's uGUI shortcuts (DG.Tweening.ShortcutExtensions46, DOTween46.dll).
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            // Speed-based colour tweens take 1/speed seconds, so the "distance" is one.
            return new TweenerCore<Color, Color, NoOptions>(target, () => target.color, x => target.color = x,
                endValue, duration, (s, e, p) => new Color(s.r + (e.r - s.r) * p, s.g + (e.g - s.g) * p,
                    s.b + (e.b - s.b) * p, s.a + (e.a - s.a) * p), (s, e) => 1f);
        }
    }
}
