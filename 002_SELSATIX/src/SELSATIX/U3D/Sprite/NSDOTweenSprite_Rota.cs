/*
 * Rotates the object's local rotation toward RotaStep once, after Delay, and calls OnTransEnd when
 * done.
 */
using UnityEngine;
using DG.Tweening;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/EGDOTweenSprite_Rota")]
    public class NSDOTweenSprite_Rota : NSDOTweenSprite
    {
        public Vector3 RotaStep;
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
        }

        private void Begin()
        {
            // SetSpeedBased makes Speed degrees per second, so the duration grows with the angle
            // to turn.
            var t = transform.DOLocalRotate(RotaStep, Speed, RotateMode.Fast).SetSpeedBased(true);
            t.SetDelay(this.Delay);
            // Unscaled update keeps the tween moving while Time.timeScale is 0.
            t.SetUpdate(true);
            t.SetEase(EaseType);
            t.SetLoops(1, LoopType);
            t.OnComplete(OnTransEnd);
        }

    }
}
