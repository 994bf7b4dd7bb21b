/*
 * Fades a full-screen black mask in or out by driving the image alpha, or a material's _Cutoff,
 * from an animation curve. It steps its own enumerator in LateUpdate. ShowMask fades in with
 * direction +1 and HideMask fades out with -1. Callbacks pile up until the run ends, then fire
 * once, and the component disables itself. Before hiding, an active sub-mask is shown and awaited;
 * after a show requested with the sub-mask flag, the sub-mask is hidden and awaited. Init
 * deactivates the mask and recursively inits its sub-masks, marking them so they are not
 * deactivated when their own hide finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;

namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// 旧的遮罩控制器，并没有真正旋转过来.
    /// </summary>
    public class NFSScreenMaskControler : MonoBehaviour
    {
        public delegate void VOIDMSG();

        public float m_AnimTime = 1.0f;
        public bool m_UseAlphaCut;
        public Image m_MaskImage;
        public Material m_MaskMaterial;
        public AnimationCurve m_AnimCurve;
        public NFSScreenMaskControler m_SubMask;

        private float m_AlphaValue;
        private VOIDMSG m_FinishMSG;
        /// <summary>
        /// +1 while showing and -1 while hiding. MaskRunner reads it every frame, so a Show or Hide
        /// call made mid-run reverses the running fade.
        /// </summary>
        private int m_CurrentDirection = 1;

        private bool m_UseSubMask;
        private bool m_SubMaskAnimFinish;
        /// <summary>
        /// Set by Init for masks that sit under another mask; such a mask is not deactivated at the
        /// end of its hide.
        /// </summary>
        private bool m_SubMaskMark;

        /// <summary>
        /// Stepped manually in LateUpdate instead of being started as a coroutine; non-null means a
        /// fade is running.
        /// </summary>
        private IEnumerator m_MaskRunner;

        public void Init(bool _IsSubMask)
        {
            gameObject.SetActive(false);
            m_SubMaskMark = _IsSubMask;

            if (m_SubMask != null)
            {
                m_SubMask.Init(true);
            }
        }

        /// <summary>
        /// When the enumerator ends, the component disables itself, which stops LateUpdate until
        /// the next Show or Hide re-enables it, and then fires the gathered callbacks once.
        /// </summary>
        private void LateUpdate()
        {
            if (m_MaskRunner != null)
            {
                if (!m_MaskRunner.MoveNext())
                {
                    m_MaskRunner = null;
                    this.enabled = false;

                    if (m_FinishMSG != null)
                    {
                        m_FinishMSG();
                        m_FinishMSG = null;
                    }

                }
            }
        }

        IEnumerator MaskRunner()
        {
            float Timer = 0.0f;

            //如果是关闭的话，将第二层遮罩打开
            if (m_CurrentDirection < 0)
            {
                // Hiding starts at the curve's end value of 1 and counts down toward 0.
                Timer = 1.0f;
                if (m_SubMask != null)
                {
                    if (m_SubMask.gameObject.activeInHierarchy)
                    {
                        m_SubMaskAnimFinish = false;
                        m_SubMask.ShowMask(OnSubMaskFinish);
                        //等待回合
                        while (!m_SubMaskAnimFinish)
                        {
                            yield return null;
                        }
                    }

                }
            }

            Color MaskColor = Color.black;
            while (true)
            {
                yield return 0;
                // Unscaled time keeps the fade running while timeScale is 0. Example: with
                // m_AnimTime 0.5, a 0.02 s frame moves Timer by 0.04, so a full fade takes about
                // 25 frames.
                Timer += Time.unscaledDeltaTime / m_AnimTime * m_CurrentDirection;
                m_AlphaValue = m_AnimCurve.Evaluate(Timer);
                if (m_AlphaValue > 1.0f)
                    m_AlphaValue = 1.0f;

                else if (m_AlphaValue < 0.0f)
                    m_AlphaValue = 0;

                if (m_UseAlphaCut && (null != m_MaskMaterial))
                {
                    // The cutoff is inverted: alpha 1 gives cutoff 0, the fully shown state.
                    m_MaskMaterial.SetFloat("_Cutoff", 1.0f - m_AlphaValue);
                }
                else
                {
                    MaskColor.a = m_AlphaValue;
                    m_MaskImage.color = MaskColor;
                }

                // The loop ends only after Timer has passed 1 or dropped below 0, so the last
                // frame evaluates the curve beyond its range and relies on the clamp above.
                if ((m_CurrentDirection > 0) && (Timer > 1.0f))
                {
                    break;
                }
                else if ((m_CurrentDirection < 0) && (Timer < 0.0f))
                {
                    break;
                }

            }

            //多等一个帧率
            yield return 1;

            if (m_CurrentDirection < 0)
            {
                if (!m_SubMaskMark)
                {
                    gameObject.SetActive(false);
                }
                if (m_SubMask != null)
                {
                    m_SubMask.Init(true);
                }
            }
            else if (m_UseSubMask && (m_SubMask != null))
            {
                m_SubMask.gameObject.SetActive(true);
                m_SubMaskAnimFinish = false;
                m_SubMask.HideMask(OnSubMaskFinish);
                //等待回合
                while (!m_SubMaskAnimFinish)
                {
                    yield return null;
                }
            }


        }

        private void OnSubMaskFinish()
        {
            m_SubMaskAnimFinish = true;
        }

        public void ShowMask(VOIDMSG _Callback, bool _UseSubMask)
        {
            m_UseSubMask = _UseSubMask;

            ShowMask(_Callback);
        }

        public void ShowMask(VOIDMSG _Callback)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            // A call during a running fade does not restart it; it only sets the direction and
            // adds the callback, so the fade goes on from its current Timer.
            if (m_MaskRunner == null)
            {
                if (m_UseAlphaCut && (null != m_MaskMaterial))
                {
                    m_MaskMaterial.SetFloat("_Cutoff", 1.0f);
                }
                else if (m_MaskImage != null)
                {
                    m_MaskImage.color = new Color(0, 0, 0, 0);
                }

                m_MaskRunner = MaskRunner();
                this.enabled = true;
            }
            m_CurrentDirection = 1;
            // Callbacks are combined with +=, so every caller before the run ends is notified, and
            // the list is reset after they fire.
            m_FinishMSG += _Callback;
        }

        /// <summary>
        /// 收起遮罩，完成会回调
        /// </summary>
	   
        public void HideMask(VOIDMSG _Callback)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            if (m_MaskRunner == null)
            {
                if (m_UseAlphaCut && (null != m_MaskMaterial))
                {
                    m_MaskMaterial.SetFloat("_Cutoff", 0.0f);
                }
                else if (m_MaskImage != null)
                {
                    m_MaskImage.color = new Color(0, 0, 0, 1.0f);
                }

                m_MaskRunner = MaskRunner();
                this.enabled = true;
            }
            m_CurrentDirection = -1;
            m_FinishMSG += _Callback;
        }

    }
}
