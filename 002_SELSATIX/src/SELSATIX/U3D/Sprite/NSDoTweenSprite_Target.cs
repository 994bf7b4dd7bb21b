/*
 * Runs a pooled projectile. Create takes an unused sprite from the executer's pool or instantiates
 * one, then sets its owner, executer and target. StartExecute marks it in use, copies the
 * executer's speed, sets up the collider for the hit mode and starts a speed-based move toward the
 * target's mount. Each frame Update destroys the object if the target is gone or dead and, when
 * Trace is set, re-aims the running tween. On completion, damage is applied in the OnTransEnd mode
 * before Dead.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace SELSATIX.U3D.Sprite
{
    /// <summary>
    /// 中心体精灵脚本
    /// </summary>
    [AddComponentMenu("EG/Sprite/NSDoTweenSprite_Target")]
    public class NSDoTweenSprite_Target : NSDOTweenSprite
    {

        /// <summary>
        /// When false, GetTargetPos aims LengthOffset past the target instead of following it.
        /// </summary>
        [SerializeField]
        private bool Trace;
        [SerializeField]
        private float LengthOffset;


        private bool arrived;
        public bool Sync_Pos;
        public NMountType MountName = NMountType.mtCenter;
        private bool m_IsBegin = false;
        /// <summary>
        /// Kept alive by SetAutoKill(false), so Update can still call ChangeEndValue on it.
        /// </summary>
        private Tweener t;
        /// <summary>
        /// The last end point given to the tween, compared each frame so the tween is changed only
        /// when the target moves.
        /// </summary>
        private Vector3 endValue;

        /// <summary>
        /// 创建精灵
        /// </summary>
        public static NSDoTweenSprite_Target Create(NUnit _caster, NKExecuter executer, NUnit _target)
        {
            // The pool scan does not stop at the first match, so the last unused entry is handed
            // out; with none free, a new instance is added.
            NSDoTweenSprite_Target sp = null;
            if (executer.SP_Mod != null)
            {
                if (executer.SpritPool != null)
                {
                    foreach (var v in executer.SpritPool)
                    {
                        if (!v.isUsing)
                        {
                            sp = (NSDoTweenSprite_Target)v;
                        }
                    }
                    if (sp == null)
                    {
                        GameObject g = GameObject.Instantiate(executer.SP_Mod) as GameObject;
                        sp = g.GetComponent<NSDoTweenSprite_Target>();
                        executer.SpritPool.Add(sp);
                    }
                }
                else
                {
                    executer.SpritPool = new List<NSprite>();
                    GameObject g = GameObject.Instantiate(executer.SP_Mod) as GameObject;
                    sp = g.GetComponent<NSDoTweenSprite_Target>();
                    executer.SpritPool.Add(sp);
                }

                if (sp != null)
                {
                    sp.Owner = _caster;
                    sp.m_Executer = executer;
                    sp.Target = _target;
                }
            }

            // Reactivates an instance taken back from the pool.
            if (sp.gameObject.activeInHierarchy == false)
            {
                sp.gameObject.SetActive(true);
            }

            return sp;
        }

        void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Call after Create; isUsing stops Create from handing this instance out again.
        /// </summary>
        public void StartExecute()
        {
            isUsing = true;
            Initialize();
            Begin();
        }

        private void Initialize()
        {
            // 子弹飞行速度，单位：米/秒
            jb = m_Executer.Speed;

            // OnCollision enables the collider so hits come from collisions; OnTransEnd disables
            // it and damage is dealt in OnComplete.
            if (m_Collider != null)
            {
                switch (hitTime)
                {
                    case HitTime.OnCollision:
                        m_Collider.enabled = true;
                        break;
                    case HitTime.OnTransEnd:
                        m_Collider.enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        private void Begin()
        {
            /* NDoTween位移 */
            endValue = GetTargetPos();
            transform.LookAt(endValue);

            // With SetSpeedBased, jb is metres per second: 20 m at a jb of 10 takes 2 seconds.
            t = transform.DOMove(endValue, jb, false);
            t.SetDelay(this.Delay);
            t.SetSpeedBased(true);
            t.SetEase(EaseType);
            t.SetLoops(1, LoopType);
            t.SetUpdate(true);
            t.SetAutoKill(false);
            t.OnComplete(() =>
            {
                if (hitTime == HitTime.OnTransEnd)
                {
                    CalcDamage(Target);
                }
                Dead();
            });

            // Update only re-aims after this is set, once t exists.
            m_IsBegin = true;
        }

        void Update()
        {
            // 目标为空或死亡执行Destroy
            if (Target == null || Target.UnitLifeState() == NCLifeState.lsDead)
            {
                // The object is destroyed rather than returned to the pool.
                Destroy(gameObject, DestroyDelay);

                return;
            }

            if (Trace && m_IsBegin)
            {
                /* 获取目标位置 */
                Vector3 newEndValue = GetTargetPos();
                // 得到精灵朝向
                transform.LookAt(newEndValue);

                Vector3 dir = (newEndValue - transform.position).normalized;

                // Predicts this frame's step: at a jb of 10 and a deltaTime of 0.02 it moves 0.2 m
                // along dir.
                Vector3 realNewPos = transform.position + dir * jb * Time.deltaTime;

                // 判断目标是否处于移动范围内
                arrived = CommonFunc.IsIn(newEndValue, transform.position, realNewPos);
                if (arrived)
                {
                    if (!endValue.Equals(newEndValue))
                    {
                        endValue = newEndValue;
                        // Passing true restarts the tween from the current position toward the new
                        // end point.
                        t.ChangeEndValue(endValue, jb, true);
                    }

                }
                else
                {
                    if (!endValue.Equals(newEndValue))
                    {
                        endValue = newEndValue;
                        t.ChangeEndValue(endValue, jb, true);
                    }
                }
            }
        }

        private Vector3 GetTargetPos()
        {
            Vector3 pos;
            if (Target != null)
            {
                // Uses the executer's TargetMount on the target, and otherwise the owner's target
                // mount named by MountName.
                pos = Target.GetMount(m_Executer.TargetMount).position;
            }
            else
            {
                pos = m_Owner.GetTargetMount(MountName.ToString()).position;
            }

            // 不跟踪时, 需要计算提前量 
            if (!Trace && LengthOffset > 0)
            {
                // Lead example: with the target 10 m ahead and a LengthOffset of 2, the aim point
                // is 12 m away along the same line.
                Vector3 newPos = pos - transform.position;
                pos += newPos.normalized * LengthOffset;
            }

            return pos;
        }
    }
}
