/*
 * After Delay, rotates the object in local space by RotaStep over SingleLoopTime with iTween,
 * using the set loop and ease types; the base class schedules Dead.
 */
using UnityEngine;
using SELSATIX.U3D.Sprite;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/EGITweenSprite_Rota")]
    public class NSITweenSprite_Rota : NSITweenSprite
    {
        public Vector3 RotaStep; //起始点与目标点

        protected override void Start()
        {
            base.Start();
            Init();
            Invoke("Begin", Delay);
        }

        private void Init()
        {

        }

        private void Begin()
        {
            // iTween RotateBy treats the amounts as fractions of a full turn: an x of 0.5 turns
            // 180 degrees.
            iTween.RotateBy(gameObject, iTween.Hash("x", RotaStep.x, "y", RotaStep.y, "z", RotaStep.z, "time", SingleLoopTime, "islocal", true, "looptype", LoopType, "easetype", EaseType));
        }

    }
}
