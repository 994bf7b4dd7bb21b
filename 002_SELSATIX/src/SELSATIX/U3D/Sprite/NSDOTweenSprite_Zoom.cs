/*
 * On start, sets the local scale to ScaleInit and tweens it to ScaleTo, after Delay and on
 * unscaled time, then calls OnTransEnd.
 */
using UnityEngine;
using DG.Tweening;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/EGDOTweenSprite_Zoom")]
    public class NSDOTweenSprite_Zoom : NSDOTweenSprite
    {
        public Vector3 ScaleInit;
        public Vector3 ScaleTo;
        [SerializeField]
        private float Speed;

        protected override void Start()
        {
            base.Start();

            Init();
            Begin();
        }

        private void Init()
        {
            transform.localScale = ScaleInit;
        }

        private void Begin()
        {
            // Speed is a rate rather than a duration, so a larger gap between ScaleInit and
            // ScaleTo takes longer.
            var t = transform.DOScale(ScaleTo, Speed).SetSpeedBased(true);
            t.SetDelay(this.Delay);
            t.SetUpdate(true);
            t.SetEase(EaseType);
            t.SetLoops(1, LoopType);
            t.OnComplete(OnTransEnd);
        }

    }
}
