/*
 * Turns player input into commands for a controlled scene object and for the message system. Each
 * LateUpdate, NFPlayerInput reads keyboard axes or the NFTouchInput stick, makes a camera-relative
 * world direction, and passes it to the target's IInputControlTarget. Button bindings either post
 * to NFrame.MessagePool or go to that target. NFPointerWorldPosition casts rays from mouse or
 * touch positions. Message-object hits get OnPointHit, and ground hits raise m_OnPointInput, which
 * SetCtrlTarget links to the target's move-to input. InputStop and InputResume turn that pointer
 * component off and on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// this compoent do is push input message
    /// </summary>
    [AddComponentMenu("NFrame/PlayerInput")]
    public class NFPlayerInput:NMessageObject
    {
        /// <summary>
        /// Pairs an action number with a Unity input button name, checked with Input.GetButtonDown
        /// so it fires once, on the frame the button goes down.
        /// </summary>
        [Serializable]
        public struct InputSetting
        {
            public int ActionID;
            public string KeyName;
        }
        #region Member
        /// <summary>
        /// the entity to controll
        /// </summary>
        public Transform m_Current;
        /// <summary>
        /// usally use camera.main
        /// </summary>
        public Camera m_MainCamera;
        /// <summary>
        /// the controlled object's Script
        /// </summary>
        private IInputControlTarget m_CtrlInterface;
        /// <summary>
        /// virtual stick interface
        /// </summary>
        public NFTouchInput m_VirtualStickInput;
        /// <summary>
        /// Optional. When set, SetCtrlTarget gives it the camera and subscribes CurrentMoveTo to
        /// its ground hits, and InputStop/InputResume toggle it.
        /// </summary>
        public NFPointerWorldPosition m_PointerInput;
        /// <summary>
        /// the single instance
        /// </summary>
        public static NFPlayerInput m_Instance;
        /// <summary>
        /// condition 4 check input
        /// </summary>
        public InputSetting[] m_SysInputSetting;
        /// <summary>
        /// condition 4 check input
        /// </summary>
        public InputSetting[] m_CtrlInputSetting;
        #endregion

        #region MemVar
        /// <summary>
        /// Direction sent this frame. m_LastDir keeps the previous frame's value so it can be
        /// repeated while m_CameraChangeZone is set.
        /// </summary>
        private Vector3 m_MoveDir = Vector3.zero;
        private Vector3 m_LastDir = Vector3.zero;
        private Vector2 m_LastInput = Vector2.zero;
        private Vector2 m_InputDir = Vector2.zero;
        private Transform m_CamTrans;
        /// <summary>
        /// Set by OnCameraChangeZone and cleared in LateUpdate once the input is released or
        /// changes direction.
        /// </summary>
        private bool m_CameraChangeZone;
        #endregion

        #region MonoBehaviour Interface
        /// <summary>
        /// Falls back to Camera.main, and binds a target only when both a target and a camera are
        /// known. m_Instance ends up pointing to whichever instance ran Start last.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (m_MainCamera == null)
            {
                m_MainCamera = Camera.main;
            }

            if (m_Current != null && m_MainCamera != null)
            {
                this.SetCtrlTarget(m_Current, m_MainCamera);
            }

            m_Instance = this;
        }

        void LateUpdate()
        {
            if (m_Current == null)
            {
                return;
            }
            // Previous values are saved before clearing so the camera-switch check and the repeat
            // of the last direction can use them.
            m_LastDir = m_MoveDir;
            m_MoveDir = Vector3.zero;
            m_LastInput = m_InputDir;
            m_InputDir = Vector2.zero;

            // The keyboard is read whenever the stick is missing, disabled or untouched. The
            // else-if below is the exact opposite condition, so exactly one source is read.
            if (m_VirtualStickInput == null
            || !m_VirtualStickInput.Enable
            || !m_VirtualStickInput.HasInput)
            {
                m_InputDir.x = Input.GetAxis("Horizontal");
                m_InputDir.y = Input.GetAxis("Vertical");

                // A squared length above 0.3 acts as a dead zone of about 0.55. Axes (0.5, 0.5)
                // give 0.5 and move; (0.5, 0) give 0.25 and do not.
                if (m_InputDir.sqrMagnitude > 0.3f && !m_CameraChangeZone)
                {
                    m_MoveDir = TransformInputDirection(m_InputDir); // KeyboardEvent
                }
            }
            else if (m_VirtualStickInput != null
            && m_VirtualStickInput.Enable
            && m_VirtualStickInput.HasInput)
            {
                // The stick delta is a screen offset in pixels from where the finger landed,
                // passed on with no dead zone or scaling.
                m_InputDir = m_VirtualStickInput.Delta;
                if (!m_CameraChangeZone)
                {
                    m_MoveDir = TransformInputDirection(m_InputDir); // TouchEvent
                }
            }

            if (m_CameraChangeZone)
            {
                // A camera switch ends when input drops below the dead zone or turns more than 0.3
                // degrees from the last frame's input. Until then the direction from before the
                // switch repeats, so a held input keeps moving the same way although
                // TransformInputDirection would now give another world direction.
                if (m_InputDir.sqrMagnitude < 0.3f
                || Vector2.Angle(m_LastInput, m_InputDir) > 0.3f)
                {
                    m_CameraChangeZone = false;
                }
            }
            if (m_CameraChangeZone) // 切换镜头
            {
                m_MoveDir = m_LastDir;
            }

            // self defined method to move target
            CurrentMove(m_MoveDir);

            // check message used input
            {
                // 1. systems input
                if (m_SysInputSetting != null && m_SysInputSetting.Length > 0)
                {
                    foreach (InputSetting _input in m_SysInputSetting)
                    {
                        if (!string.IsNullOrEmpty(_input.KeyName)
                             && Input.GetButtonDown(_input.KeyName))
                        {
                            // Posted with ENMessage.InputSys as the ID, an empty sender and
                            // receiver, and the action number as the first integer argument.
                            NFrame.MessagePool.Add((int)SELSATIX.U3D.Frame.ENMessage.InputSys, string.Empty, string.Empty, _input.ActionID, 0, null);
                        }
                    }
                }

                // 2. role input
                if (m_CtrlInputSetting != null && m_CtrlInputSetting.Length > 0)
                {
                    foreach (InputSetting _input in m_CtrlInputSetting)
                    {
                        if (!string.IsNullOrEmpty(_input.KeyName)
                           && Input.GetButtonDown(_input.KeyName))
                        {
                            CurrentCtrlInput(_input.ActionID);
                        }
                    }
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Freezes the current direction at the moment of a camera switch; LateUpdate keeps
        /// repeating it while the flag is set.
        /// </summary>
        private void OnCameraChangeZone()
        {
            m_CameraChangeZone = true;
            m_LastDir = m_MoveDir;
        }
        #endregion

        #region DisPatcher
        /// <summary>
        /// push control target move by direction
        /// </summary>
        /// <param name="_Direction">global direction</param>
        protected virtual void CurrentMove(Vector3 _Direction)
        {
            if (m_CtrlInterface != null)
            {
                m_CtrlInterface.OnMoveDirectInput(_Direction);
            }
        }

        /// <summary>
        /// tell controlled target
        /// </summary>
        protected virtual void CurrentCtrlInput(int _ActionID)
        {
            if (m_CtrlInterface != null)
            {
                m_CtrlInterface.OnCtrlInput(_ActionID);
            }
        }

        /// <summary>
        /// using mouse/touch input first
        /// this input position by world  mvp matrix
        /// this message will push to msg center
        /// </summary>
        protected virtual void CurrentMoveTo(Vector3 _Pos)
        {
            if (m_CtrlInterface != null)
            {
                m_CtrlInterface.OnMoveToPosInput(_Pos);
            }
        }
        #endregion

        /// <summary>
        /// 设置控制目标
        /// </summary>
        public void SetCtrlTarget(Transform _Target, Camera _RenderCamera)
        {
            m_Current = _Target;
            m_MainCamera = _RenderCamera;
            // _RenderCamera must not be null, because its transform is read here.
            m_CamTrans = _RenderCamera.transform;
            if (m_Current != null)
            {
                List<Component> _MatchComponent = new List<Component>();
                m_Current.gameObject.GetComponents<Component>(_MatchComponent);
                if (_MatchComponent.Count > 0)
                {
                    // Only the first component on the target's GameObject that implements
                    // IInputControlTarget is used.
                    foreach (Component _com in _MatchComponent)
                    {
                        if (_com != null && _com is IInputControlTarget)
                        {
                            m_CtrlInterface = (_com as IInputControlTarget);
                            break;
                        }
                    }
                }
            }

            if (m_PointerInput != null)
            {
                m_PointerInput.Init(m_MainCamera);
                m_PointerInput.m_OnPointInput += CurrentMoveTo;
            }
        }

        /// <summary>
        /// help convert input vector direction by current camera render
        /// </summary>
        public Vector3 TransformInputDirection(Vector3 _Dir)
        {
            Vector3 _MoveDir = _Dir;
            if (m_CamTrans != null && m_Current != null)
            {
                // Input (x, y, 0) is first rotated into camera space, so y follows the camera's
                // up. The second rotation turns the camera's backward axis onto the target's up,
                // laying the view plane onto the plane perpendicular to it. For a camera looking
                // straight down at an upright target, that rotation is identity.
                _MoveDir = m_CamTrans.rotation * _MoveDir;
                Quaternion _projection = Quaternion.FromToRotation(-m_CamTrans.forward, m_Current.up);
                _MoveDir = _projection * _MoveDir;
            }
            return _MoveDir;
        }

        protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
        {
            // Only messages the base class accepts are handled, and every accepted message returns
            // true, whether or not it is one of the two below.
            if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
            {
                switch ((ENMessage)_MessageID)
                {
                    case ENMessage.InputStop:
                        if (m_PointerInput != null)
                        {
                            // Disabling the component stops Unity calling its Update, so pointer
                            // input is ignored until InputResume.
                            m_PointerInput.enabled = false;
                        }
                        break;

                    case ENMessage.InputResume:
                        if (m_PointerInput != null)
                        {
                            m_PointerInput.enabled = true;
                        }
                        break;
                    default:
                        break;
                }
                return true;
            }

            return false;
        }

        protected override void InterestAdd(ref List<int> _ListOfID)
        {
            base.InterestAdd(ref _ListOfID);
            _ListOfID.Add((int)ENMessage.InputStop);
            _ListOfID.Add((int)ENMessage.InputResume);
        }
    }

    /// <summary>
    /// this class is for getting
    /// the world position out of hit point recieved from screen input,
    /// and trigger event to aoi object
    /// when pressed the right object
    /// </summary>
    public class NFPointerWorldPosition:MonoBehaviour
    {
        #region Delegate
        public delegate void OnWorldPosMessage(Vector3 _Pos);
        #endregion

        #region Members
        public LayerMask m_HitMask;
        public LayerMask m_GroundMask;
        public LayerMask m_MessageObjectMask; // to trigger object that can be touch
        public GameObject m_HitGroundEffect;
        /// <summary>
        /// Ray length in world units for both raycasts; anything farther away is not hit.
        /// </summary>
        public float m_MaxDistance = 10;
        /// <summary>
        /// When false, Update skips input, but CheckInput can still be called from outside.
        /// </summary>
        public bool m_UseInput;
        #endregion

        #region MemberVar
        private Camera m_MainCamera;
        public OnWorldPosMessage m_OnPointInput;
        private float m_EffTimer;
        /// <summary>
        /// 记录的触摸点的id,是否正在持续记录同一个触摸点
        /// </summary>
        private int m_TrackTouchID = int.MaxValue;
        #endregion

        #region MonoBehaviour
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Moving the effect timer half a second into the past lets the first ground hit of
                // a new click show its effect at once.
                ResetEffectTimer();
            }
			
			if (m_UseInput)
			{
	            CheckInput();
			}
        }
		
		public void CheckInput()
		{
			Vector3 _WorldPos = Vector3.zero;
			if (GetScreenInput(out _WorldPos))
			{
				ProcessScreenInput(_WorldPos);
			}
		}
        #endregion

        public void Init(Camera _MainCam)
        {
            m_MainCamera = _MainCam;
        }

        /// <summary>
        /// Returns true while the mouse or the tracked touch is down; when the tracked finger is
        /// gone, tracking is cleared and false is returned.
        /// </summary>
        private bool GetScreenInput(out Vector3 _Pos)
        {
            _Pos = Vector3.zero;
            // A held mouse button takes priority over touches.
            if (Input.GetMouseButton(0))
            {
                _Pos = Input.mousePosition;
            }
            else if (Input.touchCount > 0)
            {
                bool _Found = false;
                foreach (Touch _touch in Input.touches)
                {
                    // Any ID above 1000 means no finger is tracked, so the first listed touch is
                    // adopted; after that only the same finger is followed. If it lifts while
                    // others remain, this frame returns false and the next frame adopts another.
                    if (m_TrackTouchID > 1000)
                    {
                        _Pos = _touch.position;
                        m_TrackTouchID = _touch.fingerId;
                        _Found = true;
                        break;
                    }
                    else if (m_TrackTouchID == _touch.fingerId)
                    {
                        _Pos = _touch.position;
                        _Found = true;
                        break;
                    }
                }
                if (!_Found)
                {
                    m_TrackTouchID = int.MaxValue;
                    return false;
                }
            }
            else
            {
                m_TrackTouchID = int.MaxValue;
                return false;
            }
            return true; 
        }

        /// <summary>
        /// process the touch action,by priority
        /// 1. the object can be touched(the get Component<MssageObject>)
        /// 2. Terrain
        /// </summary>
        /// <param name="_InputPos"></param>
        public void ProcessScreenInput(Vector3 _InputPos)
        {
            // Init must have supplied a camera first; NFPlayerInput.SetCtrlTarget does this.
            if (m_MainCamera == null)
            {
                return;
            }
            
            // The message-object mask is tried first, so a hit on it wins over anything on
            // m_HitMask along the same ray. Such a hit only sends OnPointHit, with no error if
            // nothing handles it.
            Ray _Ray = m_MainCamera.ScreenPointToRay(_InputPos);
            RaycastHit _HitInfo;
           
			// Filter Aoi target
            if (Physics.Raycast(_Ray, out _HitInfo, m_MaxDistance, m_MessageObjectMask.value))
            {
                if (_HitInfo.transform != null)
                {
                    _HitInfo.transform.SendMessage("OnPointHit", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (Physics.Raycast(_Ray, out _HitInfo, m_MaxDistance, m_HitMask.value))
            {
                int _ClassLayer = _HitInfo.transform.gameObject.gameObject.layer;
                // The layer index becomes its LayerMask bit, so layer 8 gives 256. Objects on
                // m_HitMask but not on m_GroundMask stop the ray and do nothing.
                _ClassLayer = Mathf.FloorToInt(Mathf.Pow(2, _ClassLayer));
                if ((m_GroundMask.value & _ClassLayer) != 0)
                {
                    // Ground
                    Vector3 _DestPos = _HitInfo.point;
                    if (m_OnPointInput != null)
                    {
                        // This runs every frame the button or finger stays down, so the callback
                        // gets a stream of points while dragging.
                        m_OnPointInput(_HitInfo.point);
                    }
					ShowHitGroundEffect(_DestPos);
                }
            }
        }
		
		public void ResetEffectTimer()
		{
			m_EffTimer = Time.time - 0.5f;
		}
		
		private void ShowHitGroundEffect(Vector3 _Pos)
		{
			// Limits effects to one per 0.2 seconds while input is held. A click at time 10 sets
			// the timer to 9.5 and an effect shows. The timer then becomes 10.2, and hits before
			// that show none.
			if (Time.time - m_EffTimer < 0)
			{
				return ;
			}
			m_EffTimer= Time.time + 0.2f;
			if (m_HitGroundEffect != null)
			{
				GameObject _CrossPointer = Instantiate(m_HitGroundEffect) as GameObject;
			    _CrossPointer.transform.position = _Pos;
			}
		}
    }
}
