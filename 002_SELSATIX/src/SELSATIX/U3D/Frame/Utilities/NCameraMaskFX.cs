/*
 * Unity component that highlights one object by moving it and its children to a display layer. A
 * UI Image mask then fades in, holds until the requested time has passed, fades out, and the old
 * layer is restored. ShowFX reaches the most recently awoken instance. _ShowFX replaces the
 * running sequence with a new iterator, which Update steps once per frame. When the iterator ends,
 * the component disables itself and deactivates its GameObject. m_TempShowTrans and m_OldLayer
 * persist between runs, so a run that was replaced midway is undone at the start of the next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace SELSATIX.U3D.Frame.Utilities
{
    public class NCameraMaskFX : MonoBehaviour {
        /// <summary>
        /// Set in Awake; the last instance to wake is the one ShowFX uses.
        /// </summary>
        static NCameraMaskFX mInstance = null;


        public int m_ShowLayer = 0;             //显示裁切的 层
        public Image m_Mask = null;
        public float m_ShowMaskTime;
        public Color m_MaskColor;

        private bool m_Showing;


        public void Awake()
        {
            mInstance = this;
            if (m_Mask != null)
                m_Mask.color = new Color(0, 0, 0, 0);
        }


        public static void ShowFX(GameObject _MainObject, float _Duration) {
            if (mInstance != null) {
                // Calls made before any instance has woken are silently dropped.
                mInstance._ShowFX(_MainObject, _Duration);
            }
        }

        public void _ShowFX(GameObject _MainObject,float _Duration) {
            if (!gameObject.activeInHierarchy) {
                gameObject.SetActive(true);
            }
            //new一个协程进度管理器之前，第一步就是讲上一次正在执行的任务 强制停止（马上停止）
            m_ProcessRunner = __ShowProcess(_MainObject, _Duration);
            // Needed because Update disables the component once a sequence finishes.
            enabled = true;
        }

        private IEnumerator m_ProcessRunner = null;
        void  Update ()
        {
            if (m_ProcessRunner != null)
            {
                // Advanced by hand rather than through StartCoroutine; the timing inside uses
                // realtimeSinceStartup, so timeScale has no effect.
                if (!m_ProcessRunner.MoveNext())
                {
                    m_ProcessRunner = null;
                }
            }
            else
            {
                enabled = false;
                OnProecssEnd();
            }
        }

       List< UnityEngine.Transform> m_TempShowTrans = new List< UnityEngine.Transform>();
       /// <summary>
       /// -1 means no layer was recorded yet; the early restore falls back to layer 0.
       /// </summary>
       int m_OldLayer = -1;
        IEnumerator __ShowProcess(GameObject _MainObject,float _Time )
        {
            float StartTime = Time.realtimeSinceStartup;

            //。还原等级--还原可能存在的 之前非正常运算状态下的 layer，清空缓存等
            if (m_TempShowTrans != null && m_TempShowTrans.Count > 0)
            {
                if (m_OldLayer < 0)
                {
                    m_OldLayer = 0;
                }
                foreach (Transform t in m_TempShowTrans)
                {
                    if (t != null)
                        t.gameObject.layer = m_OldLayer;
                }
            }
            yield return null;


            if (_MainObject != null)
            {
                //2。正常显示-- 将本级，与本级以下的 layer，修改为 m_ShowLayer
                m_OldLayer = _MainObject.layer;
                // Fills the shared list used for later restoring; the root's own Transform is
                // included.
                _MainObject.GetComponentsInChildren<Transform>(m_TempShowTrans);
                if (m_TempShowTrans != null && m_TempShowTrans.Count > 0)
                {
                    foreach (Transform t in m_TempShowTrans)
                    {
                        if (t != null)
                            t.gameObject.layer = m_ShowLayer;
                    }
                }
            }

            yield return null;


            //:显示遮罩
            if (m_Mask != null)
            {
                m_Mask.enabled = true;
                // The fade starts from the mask's current color, so a mask left half faded
                // continues from there.
                Color MaskColor = m_Mask.color;
                float MaskTimer = Time.realtimeSinceStartup;
                float MaskTimerDelta = 0.0f;
                while (MaskTimerDelta < m_ShowMaskTime)
                {
                    MaskTimerDelta = Time.realtimeSinceStartup - MaskTimer;
                    // Color.Lerp clamps t, so an overshoot on the last frame is harmless; a zero
                    // m_ShowMaskTime skips the loop and sets the color at once.
                    m_Mask.color = Color.Lerp(MaskColor, m_MaskColor, MaskTimerDelta / m_ShowMaskTime);

                    yield return null;
                }
                m_Mask.color = m_MaskColor;
            }

            // _Time counts from the start of the sequence, so the fade-in uses part of it: with
            // _Time 3 and a 0.5 s fade the hold is about 2.5 s.
            while (Time.realtimeSinceStartup - StartTime < _Time) {
                yield return null;
            }

            //:隐藏遮罩
            if (m_Mask != null)
            {
                Color MaskColor = new Color(0, 0, 0, 0);
                float MaskTimer = Time.realtimeSinceStartup;
                float MaskTimerDelta = 0.0f;
                while (MaskTimerDelta < m_ShowMaskTime)
                {
                    MaskTimerDelta = Time.realtimeSinceStartup - MaskTimer;
                    m_Mask.color = Color.Lerp(m_MaskColor, MaskColor, MaskTimerDelta / m_ShowMaskTime);

                    yield return null;
                }
                m_Mask.color = MaskColor;
                m_Mask.enabled = false;
            }

            yield return null;

            //3还原层次
            if (m_TempShowTrans != null && m_TempShowTrans.Count > 0)
            {
                foreach (Transform t in m_TempShowTrans)
                {
                    if (t != null)
                        t.gameObject.layer = m_OldLayer;
                }
                // Emptied so the next run's early restore step finds nothing to undo.
                m_TempShowTrans.Clear();
            }
        }

        void OnProecssEnd(){
            // The next ShowFX reactivates the object before starting a new sequence.
            gameObject.SetActive(false);
        }
    }
}
