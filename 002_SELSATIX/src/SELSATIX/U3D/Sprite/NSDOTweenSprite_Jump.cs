/*
 * On start, plays a single jump tween toward a fixed world point, then reports completion through
 * OnTransEnd.
 */
using UnityEngine;
using DG.Tweening;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// D3
    /// </summary>
    [AddComponentMenu("EG/Sprite/NSDOTweenSprite_Jump")]
    public class NSDOTweenSprite_Jump : NSDOTweenSprite
    {
        public NMountType MountName = NMountType.mtCenter;

        void Start()
        {
            Begin();
        }

        private void Begin()
        {
            Vector3 targetpos = GetTargetPos();
            // Jump power 5, one jump, 5 seconds, with snapping of the moved values to integers.
            var t = transform.DOJump(targetpos, 5f, 1, 5f, true);
            t.SetLoops(1, LoopType);
            t.SetEase(EaseType);
            t.OnComplete(OnTransEnd);
        }

        private Vector3 GetTargetPos()
        {
            return new Vector3(7.6f, 0.08f, 22.07f);
        }
    }
}
