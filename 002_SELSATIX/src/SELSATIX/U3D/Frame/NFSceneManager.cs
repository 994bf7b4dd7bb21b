/*
 * Runs scene transitions as one coroutine. A request sets the target and the state, and
 * __ChangeScene disables input and shows the screen mask. It then loads a Unity scene
 * asynchronously or switches a sub scene through the local scene manager, sets up the new local
 * manager, hides the mask and restores input. Scene messages are posted at each phase.
 * m_ChangeState steps from 1 to 3 and returns to 0 when idle, while mask callbacks set
 * m_MaskAnimFinish, which the coroutine polls each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace SELSATIX.U3D.Frame
{
    [AddComponentMenu("NFrame/SceneManager")]		
    public class NFSceneManager : MonoBehaviour
    {
	
        /// <summary>
        /// The mask used for transitions; m_SimpleDarkMask is only instantiated and initialised in
        /// Start in this class.
        /// </summary>
        public NFSScreenMaskControler m_ScreenMask;
        public NFSScreenMaskControler m_SimpleDarkMask;

        private int  m_ChangeState  = 0;
        /// <summary>
        /// Progress is 0 once the mask shows, 0.1 before loading, 0.1 to 0.9 during an async load,
        /// 0.9 after it and 1 before the mask hides.
        /// </summary>
        private float m_LoadPercent  = 0;

        /// <summary>
        /// ChangeToANewScene loads scenes by these names through ToString, so a name must match a
        /// scene in the build; a name not in its list, such as Scene_CreateRole, loads sc_MainCity.
        /// </summary>
        public enum SceneNameMacro
        {
            // Game scene
            sc_Intro = 1,
            sc_MainCity = 2,
            sc_World = 3,
            sc_BossShow = 4,
            Scene_CreateRole = 5,

            // Combat scene
            sc_Dungon_000 = 100,
            sc_Dungon_001 = 101,
            sc_Dungon_002 = 102,
            sc_Dungon_003 = 103,
            sc_Dungon_004 = 104,

            sc_5H_000 = 500,
            sc_5H_001 = 501,
            sc_5H_002 = 502,
            sc_5H_003 = 503,
            sc_5H_004 = 504,
            // Void scene
            sc_void_000 = 100000,
            sc_void_001 = 100001,
        }

        [SerializeField]
        private SceneNameMacro  m_CurrentScene  = SceneNameMacro.sc_Intro;
        [SerializeField]
        private SceneNameMacro  m_NextScene     = SceneNameMacro.sc_Intro;
        [SerializeField]
        private SceneNameMacro  m_LastScene     = SceneNameMacro.sc_Intro;
        
        [SerializeField]
        private bool  m_MaskAnimFinish  = false;
        /// <summary>
        /// True for a sub-scene switch inside the level: it picks the loader, leaves the scene
        /// codes unchanged and makes GetLoadPercent return -1.
        /// </summary>
        [SerializeField]
        private bool  m_ChangeInLevel   = false;
        
        /// <summary>
        /// Set by InitLocalSceneManager after each full load; null when that scene has none, which
        /// makes ChangeSceneInLevel do nothing.
        /// </summary>
        private NFSLocalSceneManager  m_LocalSceneManager  = null;
        
        private EventSystem  m_CurrentEventSystem     = null;

	    public static string GetSceneName(SceneNameMacro _SceneCode)
	    {
	        return  _SceneCode.ToString();
	    }

	    /// <summary>
	    /// Every request sets m_ChangeState to 1 before it starts the coroutine, so a second
	    /// request in the same frame is already ignored.
	    /// </summary>
	    public bool  m_ChangingScene
	    {
			get
			{
				return  m_ChangeState > 0; 
			}
	    }

    
	    public SceneNameMacro  GetCurrentScene()
	    {
			return  m_CurrentScene;
		}

	    public SceneNameMacro  GetLastScene()
	    {
			return  m_LastScene;
		}



        /// <summary>
        /// A mask that is not active in the hierarchy, such as a prefab reference, is replaced by
        /// an instance parented here; an active one is used as it is.
        /// </summary>
        void Start()
        {
            // Intial screen mask
            if ( m_ScreenMask != null  &&  m_ScreenMask.gameObject.activeInHierarchy == false )
            {
                m_ScreenMask = (GameObject.Instantiate(m_ScreenMask) as NFSScreenMaskControler);
                m_ScreenMask.transform.SetParent(transform);
                m_ScreenMask.transform.localPosition = Vector3.zero;
                m_ScreenMask.Init(false);
            }
            if ( m_SimpleDarkMask != null  &&  m_SimpleDarkMask.gameObject.activeInHierarchy == false )
            {
                m_SimpleDarkMask = (GameObject.Instantiate(m_SimpleDarkMask) as NFSScreenMaskControler);
                m_SimpleDarkMask.transform.SetParent(transform);
                m_SimpleDarkMask.transform.localPosition = Vector3.zero;
                m_SimpleDarkMask.Init(false);
            }
        }
        
        /// <summary>
        /// Nested iterators are stepped with MoveNext, so each of their steps costs one frame and
        /// whatever they yield is discarded.
        /// </summary>
        IEnumerator  __ChangeScene(bool  _ForceEnter)
        {
 			// Same level return
			if ( m_CurrentScene == m_NextScene  &&  ! m_ChangeInLevel  &&  ! _ForceEnter )
			{
				// The caller already set state 1, so it is reset here; otherwise m_ChangingScene
				// would block every later request.
				m_ChangeState = 0;
				yield break;
			}           
            
            // Wait next frame
            yield return null;

            // Change state
			m_ChangeState = 1;

			IEnumerator  it_Being = OnSceneLoadBegin_BeforeMaskShow();
			while ( it_Being.MoveNext() )
			{
				yield return null;
			}

			yield return null;

            // Wait mask animation finished
            m_MaskAnimFinish = false;
            // Continues only once the mask reports back through OnMaskShow.
            m_ScreenMask.ShowMask(OnMaskShow, ! m_ChangeInLevel);
            while ( m_MaskAnimFinish == false )
            {
				yield return null;
			}

			m_ChangeState = 2;

            // Reset load progress value
            m_LoadPercent = 0;

            it_Being = OnSceneLoadBegin_AfterMaskShow();
            while ( it_Being.MoveNext() )
            {
				yield return null;
			}
            

			m_LoadPercent = 0.1f;

            // Execute async loading scene
            IEnumerator  SceneLoaderIT = null;
            // Level change case
            if ( m_ChangeInLevel )
            {
                // An in-level switch loads no Unity scene and only runs the local manager's
                // sub-scene callbacks.
                SceneLoaderIT = LocalSceneManagerChange();
            }
            // Scene change case
            else
            {
                SceneLoaderIT = ChangeToANewScene();
            }
            while ( SceneLoaderIT.MoveNext() )
            {
				yield return null;
			}

			m_LoadPercent = 0.9f;


			yield return null;


            // Change parameters
            if ( ! m_ChangeInLevel )
            {
                // A reload sets both to the same scene, and an in-level switch changes neither.
                m_LastScene     = m_CurrentScene;
                m_CurrentScene  = m_NextScene;
            }


			// Execute game objects' finish events
            IEnumerator  it_Finish = OnSceneLoadFinish_BeforeMaskHide();
            while ( it_Finish.MoveNext() )
            {
				yield return null;
			}

			// Change progress
			m_ChangeState = 3;

			m_LoadPercent = 1.0f;

			yield return null;


            // Wait mask animation finished
            m_MaskAnimFinish = false;
            // OnMaskHide also deactivates the mask and posts a ScreenMaskHide message.
            m_ScreenMask.HideMask(OnMaskHide);
            while ( m_MaskAnimFinish == false )
            {
				yield return null;
			}

			// Wait for a frame and finish
			yield return null;

            it_Finish = OnSceneLoadFinish_AfterMaskHide();
            while ( it_Finish.MoveNext() )
            {
				yield return null;
			}



			m_ChangeState = 0;
        }


        private void  OnMaskShow()
        {
        	m_MaskAnimFinish = true;
        }
 
        private void  OnMaskHide()
        {
        	m_MaskAnimFinish = true;

            // Disable the mask cover
        	m_ScreenMask.gameObject.SetActive(false);

			// Send screan mask hide message
				NFrame.MessagePool.Add(1400, "ScreenMaskHide", "NO_ALL", 0, 0, null);
        }
        


        IEnumerator  ChangeToANewScene()
        {
            // Start async loading scene
            AsyncOperation  Loader = null;
            
            // Any name not in this list falls back to sc_MainCity and logs an error.
            if (GetSceneName(m_NextScene) != "sc_Intro" && GetSceneName(m_NextScene) != "sc_MainCity" && GetSceneName(m_NextScene) != "sc_BossShow" && GetSceneName(m_NextScene) != "sc_World"
                 && GetSceneName(m_NextScene) != "sc_5H_000" && GetSceneName(m_NextScene) != "sc_5H_001" && GetSceneName(m_NextScene) != "sc_5H_002" && GetSceneName(m_NextScene) != "sc_5H_003"
                && GetSceneName(m_NextScene) != "sc_5H_004" && GetSceneName(m_NextScene) != "sc_Dungon_000" && GetSceneName(m_NextScene) != "sc_Dungon_001" && GetSceneName(m_NextScene) != "sc_Dungon_002"
                && GetSceneName(m_NextScene) != "sc_Dungon_003" && GetSceneName(m_NextScene) != "sc_Dungon_004" && GetSceneName(m_NextScene) != "sc_void_000" && GetSceneName(m_NextScene) != "sc_void_001")
            {
                 Debug.LogError("Unity---Force LoadLevelAsync  Sence : " + "sc_MainCity");
            Loader = Application.LoadLevelAsync("sc_MainCity");
            }
               
            else
            {
                Loader = Application.LoadLevelAsync(GetSceneName(m_NextScene));
            }

	        

          

            while ( ! Loader.isDone )
	        {
				// Maps load progress into the range 0.1 to 0.9: a progress of 0.5 gives 0.5, and
				// 0.9 gives 0.82.
				m_LoadPercent = 0.1f + Loader.progress * 0.8f;
				yield return null;
	        }

            // Wait a frame to change event system
            yield return null;

            // Wait half second to avoid some problems
            float  startTime = Time.unscaledTime;
            // Unscaled time is used, so the wait also ends while the time scale is 0.
            while ( Time.unscaledTime - startTime < 0.5f )
            {
				yield return null;
			}
        }

        /// <summary>
        /// With no local manager this ends at once, yet the mask still shows and hides; the sub
        /// scene was chosen earlier by EnterSubScene.
        /// </summary>
        IEnumerator  LocalSceneManagerChange()
        {
            if ( m_LocalSceneManager == null )
            {
                yield break;
            }

            // Execute last scene event
            m_LocalSceneManager.OnLevelLastScene();

            // Wait some time

            // Not really load new sub scene, just show it
            yield return new WaitForSeconds(1.0f);
            
            
            m_LocalSceneManager.OnEnterCurrentScene();

            // Wait next frame
            yield return null;
        }


        /// <summary>
        /// Input is switched off before the mask shows; each phase message carries 1 for a full
        /// scene change and 0 for an in-level switch.
        /// </summary>
        IEnumerator  OnSceneLoadBegin_BeforeMaskShow()
        {
			SetEventSystemState(false);

            // Wait a frame
            yield return null;

            NFrame.MessagePool.Add(NFSceneMessage.SM_ChangeBegin, string.Empty, string.Empty, m_ChangeInLevel ? 0 : 1, 0, null);
        }


        IEnumerator  OnSceneLoadBegin_AfterMaskShow()
        {
            yield return null;

            // Uses Send where the other phases use Add, and calls Clear on the pool one frame
            // later.
            NFrame.MessagePool.Send(NFSceneMessage.SM_ChangePreProcess, string.Empty, string.Empty, m_ChangeInLevel ? 0 : 1, 0, null);

            yield return null;
            NFrame.MessagePool.Clear();
            yield return null;
        }


        IEnumerator  OnSceneLoadFinish_BeforeMaskHide()
        {
			// Disable event
            if ( ! m_ChangeInLevel )
            {
				// The cached EventSystem may have been destroyed with the old scene;
				// SetEventSystemState then finds the current one and disables it.
				SetEventSystemState(false);
			}

            if ( ! m_ChangeInLevel )
            {
                IEnumerator  it = InitLocalSceneManager();
                while ( it.MoveNext() )
                {
					yield return null;
				}
			}
			
            yield return null;

            NFrame.MessagePool.Add(NFSceneMessage.SM_ChangeAfterProcess, string.Empty, string.Empty, m_ChangeInLevel ? 0 : 1, 0, null);

            yield return null;
        }

        IEnumerator  OnSceneLoadFinish_AfterMaskHide()
        {
            // Manual call
            if ( m_LocalSceneManager != null )
            {
                m_LocalSceneManager.OnLevelLoadFinish();
            }

            yield return null;

            SetEventSystemState(true);

            yield return null;


            NFrame.MessagePool.Add(NFSceneMessage.SM_ChangeEnd, string.Empty, string.Empty, m_ChangeInLevel ? 0 : 1, 0, null);

            yield return null;
        }

        
        /// <summary>
        /// Takes the NFSLocalSceneManager that FindObjectOfType returns, waits a frame, then steps
        /// its Init through to the end.
        /// </summary>
        IEnumerator  InitLocalSceneManager()
        {
            // Find new level scene manager, and call init
            this.m_LocalSceneManager = GameObject.FindObjectOfType<NFSLocalSceneManager>();
            
            yield return null;

			if ( this.m_LocalSceneManager != null )
			{
				IEnumerator  it = this.m_LocalSceneManager.Init();
				while ( it.MoveNext() )
				{
					yield return null;
				}
			}
        }
        
        public void ChangeScene(SceneNameMacro _Scene)
        {
        
			if ( m_ChangingScene )
			{
				return;
			}
			// Every enum value is non-negative, so only a cast from int gets here; it falls back
			// to sc_MainCity.
			if ( ( int )_Scene < 0 ) 
				_Scene = SceneNameMacro.sc_MainCity;

            m_NextScene     = _Scene;
            m_ChangeInLevel = false;

			m_ChangeState = 1;
			StartCoroutine(__ChangeScene(false));
        }

		/// <summary>
		/// Passes force, so the same-scene early exit in __ChangeScene does not apply.
		/// </summary>
		public void  ReloadCurrentLevel()
		{
			if ( m_ChangingScene )
			{
				return;
			}

			m_NextScene = m_CurrentScene;
			m_ChangeInLevel = false;
			m_ChangeState = 1;
			StartCoroutine(__ChangeScene(true));
        }


        /// <summary>
        /// Needs a local manager that accepts _Index; otherwise the call returns with no state
        /// changed.
        /// </summary>
        public void ChangeSceneInLevel(int _Index)
        {
			if ( m_ChangingScene )
			{
				return;
			}

            if ( m_LocalSceneManager == null )
            {
                return;
            }
            
            // Check set sub scene success
            if ( ! m_LocalSceneManager.EnterSubScene(_Index) )
            {
                return;
            }

			m_ChangeState = 1;
            m_ChangeInLevel = true;
            StartCoroutine(__ChangeScene(false));
        }
        
        /// <summary>
        /// A destroyed EventSystem compares equal to null, so after a load it is looked up again,
        /// preferring EventSystem.current.
        /// </summary>
        private void SetEventSystemState(bool  _Enable)
        {
			if ( m_CurrentEventSystem == null )
			{
				if ( EventSystem.current != null )
				{
					m_CurrentEventSystem = EventSystem.current;
				}
				else
				{
					m_CurrentEventSystem = GameObject.FindObjectOfType<EventSystem>();
				}
			}
			
			if ( m_CurrentEventSystem != null )
			{
				m_CurrentEventSystem.enabled = _Enable;
            }
        }
        
        /// <summary>
        /// Returns -1 when idle or during an in-level switch, so callers can hide a progress bar.
        /// </summary>
        public float  GetLoadPercent()
        {
			if ( m_ChangeInLevel  ||  m_ChangeState < 1 )
			{
				return  -1.0f;
			}

			return  m_LoadPercent;
        }

    }
    

	/// <summary>
	/// Ids 1301 to 1304 are posted in that order during one transition: begin, pre-process,
	/// after-process and end.
	/// </summary>
	public class NFSceneMessage : NFMessage
	{
		// Scene change event
		public const int SM_ChangeBegin         = 1300 + 1;
		public const int SM_ChangePreProcess    = 1300 + 2;
		public const int SM_ChangeAfterProcess  = 1300 + 3;
		public const int SM_ChangeEnd           = 1300 + 4;

	    
		public  NFSceneMessage()
		{
		}
	};

}
