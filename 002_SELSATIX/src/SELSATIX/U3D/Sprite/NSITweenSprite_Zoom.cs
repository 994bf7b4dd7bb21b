/*
 * Sets the local scale to ScaleInit, then scales it toward ScaleTo over SingleLoopTime with
 * iTween, using the set loop and ease types; the base class schedules Dead.
 */
using UnityEngine;
using SELSATIX.U3D.Sprite;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/EGITweenSprite_Zoom")]
    public class NSITweenSprite_Zoom : NSITweenSprite
    {
        public Vector3 ScaleInit;
        public Vector3 ScaleTo; //起始点与目标点

        protected override void Start()
        {
            base.Start();

            Init();
            // With a Delay of zero or less the scale starts in the same frame; otherwise it starts
            // after Delay seconds.
            if (Delay > 0)
                Invoke("Begin", Delay);
            else
                Begin();
        }

        private void Init()
        {
            transform.localScale = ScaleInit;
        }

        private void Begin()
        {
            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", ScaleTo, "time", SingleLoopTime, "islocal", true, "looptype", LoopType, "easetype", EaseType));
        }

    }
}
