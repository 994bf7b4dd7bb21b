// Stand-in for DOTween (DG.Tweening.ShortcutExtensions): the Transform shortcuts the project calls.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, NoOptions>(target, () => target.position, x => target.position = x,
                endValue, duration, (s, e, p) => Snap(s + (e - s) * p, snapping), (s, e) => (e - s).magnitude);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, NoOptions>(target, () => target.localPosition, x => target.localPosition = x,
                endValue, duration, (s, e, p) => Snap(s + (e - s) * p, snapping), (s, e) => (e - s).magnitude);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, NoOptions>(target, () => target.localScale, x => target.localScale = x,
                endValue, duration, (s, e, p) => s + (e - s) * p, (s, e) => (e - s).magnitude);
        }

        /// <summary>
        /// RotateMode.Fast: the shortest turn from the current local rotation to the given angles.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, NoOptions>(target, () => target.localRotation, x => target.localRotation = x,
                endValue, duration, (s, e, p) => Quaternion.Slerp(s, Quaternion.Euler(e), p), (s, e) => Quaternion.Angle(s, Quaternion.Euler(e)));
        }

        /// <summary>
        /// Moves from the current position through the waypoints in straight lines.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored here. DOTween uses
            // gizmoColor to draw the running path as a gizmo in the editor, which this stub never
            // does.
            return new TweenerCore<Vector3, Path, PathOptions>(target, () => target.position, x => target.position = x,
                new Path((Vector3[])path.Clone()), duration, (s, e, p) => e.Point(s, p), (s, e) => e.Length(s));
        }

        /// <summary>
        /// Moves to endValue in a straight line while hopping numJumps times up to jumpPower.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1)
            {
                numJumps = 1;
            }
            Vector3 start = Vector3.zero;
            return new Sequence(target, duration, () => start = target.position, p =>
            {
                Vector3 pos = start + (endValue - start) * p;
                float hop = p * numJumps;
                hop -= Mathf.Floor(hop);
                pos.y += jumpPower * 4f * hop * (1f - hop);
                target.position = Snap(pos, snapping);
            });
        }

        private static Vector3 Snap(Vector3 _Value, bool _Snapping)
        {
            if (!_Snapping)
            {
                return _Value;
            }
            return new Vector3(Mathf.Round(_Value.x), Mathf.Round(_Value.y), Mathf.Round(_Value.z));
        }
    }
}
