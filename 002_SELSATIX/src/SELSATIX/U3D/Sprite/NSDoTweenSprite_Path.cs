/*
 * Moves the object along PathNodes in world space at Speed, after Delay and on unscaled time, then
 * calls Dead when the path ends. With fewer than two nodes no tween is created and Dead is never
 * called here.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// D3
    /// </summary>
    [AddComponentMenu("EG/Sprite/NSDOTweenSprite_Path")]
    public class NSDOTweenSprite_Path : NSDOTweenSprite
    {
        [SerializeField]
        private PathType m_PathType;
        [SerializeField]
        private float Speed;
        [SerializeField]
        private List<Vector3> PathNodes = new List<Vector3>();

        protected override void Start()
        {
            // base.Start is empty in NSDOTweenSprite, so the call order has no effect.
            Begin();
            base.Start();
        }






        private void Begin()
        {
            if (PathNodes.Count < 2)
            {
                return;
            }

            // Full3D lets the path move on every axis.
            var t = transform.DOPath(PathNodes.ToArray(), Speed, m_PathType, PathMode.Full3D);
            t.SetSpeedBased(true);
            t.SetDelay(this.Delay);
            t.SetEase(EaseType);
            t.SetLoops(1, LoopType);
            t.SetUpdate(true);
            t.OnUpdate(() =>
            {
            });
            t.OnComplete(() =>
            {
                Dead();
            });
        }

    }
}
