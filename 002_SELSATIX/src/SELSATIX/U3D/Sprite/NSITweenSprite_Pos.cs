/*
 * After Delay, moves the object along PathNodes with iTween, facing along the path, and turns the
 * owner's object to look at it on every update. The base class schedules Dead from SingleLoopTime,
 * LoopCount and Delay, whether or not the move runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using SELSATIX.U3D;
using SELSATIX.U3D.Sprite;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/EGITweenSprite_Pos")]
    public class NSITweenSprite_Pos : NSITweenSprite
    {

        //================================================================
        //Sprite Life
        //================================================================
        public List<Vector3> PathNodes;



        protected override void Start()
        {
            // Start runs once from the engine and again from OnEnable on each later enable; every
            // run schedules Begin.
            base.Start();
            // Runs from the engine once, then from OnEnable on every later enable; each run schedules Begin.
            Invoke("Begin", Delay);
        }

        private void Begin()
        {
            // Fewer than two nodes gives no movement, but the base class still ends the sprite on
            // schedule.
            if (PathNodes.Count < 2)
            {
                return;
            }

            Hashtable ht = new Hashtable();
            ht.Add("path", PathNodes.ToArray());
            ht.Add("time", SingleLoopTime);
            ht.Add("orienttopath", true);
            // No extra leg is added from the current position to the first node.
            ht.Add("movetopath", false);
            ht.Add("looptype", LoopType);
            ht.Add("easetype", EaseType);
            // iTween calls AnimationUpdate by name on this object each frame of the move.
            ht.Add("onupdate", "AnimationUpdate");
            ht.Add("onupdatetarget", gameObject);
            iTween.MoveTo(this.gameObject, ht);
        }



        void AnimationUpdate()
        {
            m_Owner.GetGO().transform.LookAt(transform.position);
        }
    }
}
