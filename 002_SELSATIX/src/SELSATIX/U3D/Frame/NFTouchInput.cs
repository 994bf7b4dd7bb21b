/*
 * Acts as an on-screen virtual stick. It follows the first finger that lands inside a rectangle
 * given as fractions of the screen, and reports how far that finger has moved from where it
 * landed. The rectangle is converted to pixels once, in Start.
 */
using UnityEngine;

namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// Virtual Stick Image position by Release Reolution 
    /// and touch zone size
    /// </summary>
    [AddComponentMenu("NFrame/TouchInput")]
    [ExecuteInEditMode]
    public class NFTouchInput : MonoBehaviour
    {
        #region  Member
        /// <summary>
        /// 触摸空间矩形
        /// </summary>
        public Vector4 m_TouchZone;
        #endregion

        #region Members

        /// <summary>
        /// abs rect lb
        /// </summary>
        private Vector2 m_TouchLB = Vector2.zero;
        /// <summary>
        /// abs rect rt
        /// </summary>
        private Vector2 m_TouchRT = Vector2.zero;
        /// <summary>
        /// 记录的触摸点的id,是否正在持续记录同一个触摸点
        /// </summary>
        private int m_TrackTouchID = int.MaxValue;
        /// <summary>
        /// 上一次触摸的位置记录，通过它求与当前位置的差值并记录，直到没有差值
        /// </summary>
        private Vector2 m_StartPos = Vector2.zero;
        /// <summary>
        /// 上一次触摸事件集中在 m_Delta 中
        /// </summary>
        private Vector2 m_TouchDelta = Vector2.zero;
        /// <summary>
        /// Latest position of the tracked finger, in screen pixels.
        /// </summary>
        private Vector2 m_CurrentPos = Vector2.zero;
        
        #endregion

        #region Properties
        public bool Enable
        {
            get { return this.enabled; }
            set
            {
                if (value)
                {
                    enabled = true;
                    // Enabling also turns on Unity's multi-touch; disabling leaves that setting as
                    // it is.
                    Input.multiTouchEnabled = true;
                }
                else
                {
                    enabled = false;
                }
                // Clearing the tracking state on each change makes the next update start from a
                // fresh landing point.
                Reset();
            }
        }

        public bool HasInput
        {
            // Finger IDs are expected to be below 1000; int.MaxValue marks that no finger is
            // tracked.
            get { return (m_TrackTouchID < 1000); }
        }

        public Vector2 Delta
        {
            get { return m_TouchDelta; }
        }

        public Vector2 CurrentPos
        {
            get { return m_CurrentPos; }
        }

        public Vector2 StartPos
        {
            get { return m_StartPos; }
        }
        #endregion

        #region MonoBehaviour Interface
        void Start()
        {
            CalculateAbsRect();
        }

        private void CalculateAbsRect()
        {
            float _TouchWidth = Screen.width;
			float _TouchHeight = Screen.height;

            // x, y are the lower-left corner and z, w the upper-right, as screen fractions. (0, 0,
            // 0.5, 0.5) on 1920x1080 gives (0, 0) to (960, 540). Screen size changes after Start
            // are not picked up.
            m_TouchLB.x = m_TouchZone.x * _TouchWidth;
            m_TouchLB.y = m_TouchZone.y * _TouchHeight;

            m_TouchRT.x = m_TouchZone.z * _TouchWidth;
            m_TouchRT.y = m_TouchZone.w * _TouchHeight;
        }
        /// <summary>
        /// 跟踪在触摸区域内按下的触摸点，
        /// 变化量 = 当前位置 - 起始位置
        /// </summary>
        protected virtual void FixedUpdate()
        {
            // With no touches, tracking stops but Delta keeps its last value. HasInput is false
            // then, so readers check it first, as NFPlayerInput does.
            if (Input.touchCount < 1)
            {
                m_TrackTouchID = int.MaxValue;
                return;
            }
            bool _TouchActive = false;

            foreach (Touch _touch in Input.touches)
            {
                if (m_TrackTouchID > 1000)
                {
                    Vector2 _VirtualStickPoint = _touch.position;
                    // Strict comparisons leave the rectangle's edges out. A touch in any phase
                    // inside it is adopted, with Delta starting at zero.
                    if (_VirtualStickPoint.x > m_TouchLB.x
                        && _VirtualStickPoint.x < m_TouchRT.x
                        && _VirtualStickPoint.y > m_TouchLB.y
                        && _VirtualStickPoint.y < m_TouchRT.y)
                    {
                        m_TrackTouchID = _touch.fingerId;
                        m_StartPos = _VirtualStickPoint;
                        m_CurrentPos = _VirtualStickPoint;
                        m_TouchDelta = Vector2.zero;
                        _TouchActive = true;
                        break;
                    }
                }
                else if (m_TrackTouchID == _touch.fingerId)
                {
                    m_CurrentPos = _touch.position;
                    // Delta is measured from the landing point, not from the last update, so
                    // holding still after a drag keeps the same delta.
                    m_TouchDelta = m_CurrentPos - m_StartPos;
                    _TouchActive = true;
                    break;
                }
            }

            // Reached when the tracked finger is gone, or when no touch lies inside the zone.
            if (!_TouchActive)
            {
                m_TouchDelta = Vector2.zero;
                m_TrackTouchID = int.MaxValue;
            }
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or reset
        /// from the inspector.
        /// </summary>
        private void Reset()
        {
            m_TrackTouchID = int.MaxValue;
            m_TouchDelta = Vector2.zero;
            m_CurrentPos = Vector2.zero;
            m_StartPos = Vector2.zero;
        }
        #endregion
    }
}
