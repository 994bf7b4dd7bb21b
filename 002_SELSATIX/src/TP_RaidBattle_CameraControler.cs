/*
 * Drives a single camera rig's Animation component. On enable it picks a clip list by expedition
 * team size and cycles through those normal clips, crossfading when each one ends. PlaySPAnim
 * inserts a special clip, can reparent the rig under another transform, and can ignore
 * Time.timeScale. In that mode, Update advances clip time, blends weights and samples the
 * animation by hand. When a special clip ends, the rig returns to its original parent and resumes
 * the normal cycle at the requested index. SetTimeScale changes the global time scale, and Update
 * restores it after a real-time duration.
 */
using UnityEngine;
using SELSATIX;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;


[RequireComponent(typeof(Animation))]
public class TP_RaidBattle_CameraControler : MonoBehaviour
{
	public bool m_IgnoreTimeScale { get { return __IgnoreTimeScale; } set { __IgnoreTimeScale = value; } }
	
	public bool __IgnoreTimeScale = false;
	public System.Collections.Generic.List<AnimationClip> m_NormalAnims;
	public System.Collections.Generic.List<CamAnimSetting> m_NormalAnimSetting;
	public int m_NormalIndex = 0;
	
	public float m_FadeTime;

	/// <summary>
	/// Set by the last Awake; PlaySPAnim does nothing while it is null.
	/// </summary>
	public static TP_RaidBattle_CameraControler sInstance;
	Animation m_Anim;

	bool m_IsSPMode = false;

	AnimationState m_CurrentState;
	AnimationState m_LastState;
	bool m_FadeingAnim = false;
	float m_FadeWeight = 0;
	float m_FadeDelta;

	Transform mTrans;
	Camera ControlCamera;
	

	/// <summary>
	/// Clip list used when the team has at least m_UnitCount members.
	/// </summary>
	[System.Serializable]
	public class CamAnimSetting
	{
		public int m_UnitCount;
		public System.Collections.Generic.List<AnimationClip> m_NormalAnims;
	}

#region 主程序流程
	public void Awake()
	{
		sInstance = this;	
		
		mTrans = this.transform;
		
		m_Anim = this.GetComponent<Animation>();
		
		Camera[] cames = this.GetComponentsInChildren<Camera>(true);
		if( cames != null && cames.Length >= 1 )
		{
			ControlCamera = cames[0];
		}
		this.enabled = true;
		m_OldParent = base.transform.parent;
	}

	public void OnEnable()
	{
		// Scans from the end and takes the last setting whose count fits, falling back to the
		// first setting. For example, counts [1,3,5] with a team of 4 pick the 3 entry, and a team
		// of 0 gets the first entry.
		if( m_NormalAnimSetting != null && m_NormalAnimSetting.Count > 0 )
		{
			int UnitCount = 0;
			if (NFrame.Account.Role.RoleExpeditionTeamPacket != null)
			{
				UnitCount = NFrame.Account.Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;
			}
			
			CamAnimSetting tSetting = (m_NormalAnimSetting[0]);
			for( int i=m_NormalAnimSetting.Count-1;i>=0;i--)
			{
				if( m_NormalAnimSetting[i].m_UnitCount <= UnitCount )
				{
					tSetting = (m_NormalAnimSetting[i]);
					break;
				}
			}
			if( tSetting != null )
			{
				if( m_NormalAnims == null )
				{
					m_NormalAnims = new System.Collections.Generic.List<AnimationClip>();
				}
				m_NormalAnims.Clear();
				m_NormalAnims.AddRange(tSetting.m_NormalAnims);
			}
		}
		
		m_NormalIndex = 0;
		// m_NormalAnims must hold at least one clip here.
		__PlayAnim( m_NormalAnims[ m_NormalIndex ], false, 0 );
	}

	public void OpenCamera()
	{
		ControlCamera.gameObject.SetActive(true);
	}

	public void CloseCamera()
	{
		ControlCamera.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Registers the clip if it is missing and returns if it is already playing. It clears the
	/// state from two calls back, so only the current and last states stay active. ClampForever
	/// holds the final frame, so normalizedTime reaches 1 and Update can detect the end.
	/// </summary>
	void __PlayAnim(AnimationClip _Clip,bool _Fade, float _FadeTime )
	{
		if( m_Anim == null || _Clip == null )
		{
			return;
		}
		
		if( m_Anim.GetClip( _Clip.name ) == null )
		{
			m_Anim.AddClip( _Clip, _Clip.name );	
		}
		
		if( m_Anim.IsPlaying(_Clip.name ) )
		{
			return;
		}
		
		if( m_LastState != null )
		{
			m_LastState.weight = 0;
			m_LastState.enabled = false;
			m_LastState.time = 0;
		}
		
		m_LastState = m_CurrentState;
		m_CurrentState = m_Anim[ _Clip.name ];
		
		if( m_CurrentState == null )
		{
			return;
		}
		
		if( m_CurrentState != null )
		{
			m_CurrentState.wrapMode = WrapMode.ClampForever;	
		}
		
		// The index is advanced here to the next normal clip, wrapping to 0. __PlaySPAnim
		// therefore overwrites it after calling this method.
		m_NormalIndex++;
		if(m_NormalIndex >= m_NormalAnims.Count )
		{
			m_NormalIndex = 0;
		}
		

		if( !m_IgnoreTimeScale )
		{
			if( _Fade )
			{
				m_Anim.CrossFade( _Clip.name, _FadeTime );
			}
			else
			{
				m_Anim.Play( _Clip.name );
			}
		}
		else
		{
			// Takes the first enabled state with weight above 0.9 as the state to fade from.
			foreach( AnimationState curState in m_Anim.animation )
			{
				if( curState != null && curState.enabled == true && curState.weight > 0.9f )
				{
					m_LastState = curState;
					break;
				}
			}
			
			if( _Fade && m_LastState != null )
			{
				m_FadeingAnim = true;
				m_CurrentState.weight = 0;
				m_LastState.weight = 1;
				m_FadeWeight = 0;
				// For example, a fade time of 0.5 gives a delta of 2, so Update completes the
				// blend after 0.5 real seconds.
				m_FadeDelta = 1/_FadeTime;
				m_CurrentState.time = 0;
				
			}
			else
			{
				m_FadeingAnim = false;
				m_CurrentState.weight = 1;
				
				if( m_LastState != null )
				{
					m_LastState.weight = 0;	
					m_LastState.time = 0;
				}
				
				m_FadeWeight = 0;
				m_FadeDelta = 0;
				m_CurrentState.time = 0;
			}
		}
	}
	float m_LastFrameTime;

	Transform m_OldParent;

	public static void PlaySPAnim( AnimationClip _Clip, int _EndNormalIndex, float _FadeTime, Transform _Root, bool _IgnorTimeScale )
	{
		if( sInstance != null )
		{
			sInstance.__PlaySPAnim( _Clip, _EndNormalIndex, _FadeTime, _Root, _IgnorTimeScale );
		}
	}

	void __PlaySPAnim( AnimationClip _Clip, int _EndNormalIndex, float _FadeTime, Transform _Root, bool _IgnorTimeScale )
	{
		if( _Root != null )
		{
			mTrans.SetParent( _Root );
		}
		
		m_IgnoreTimeScale = _IgnorTimeScale;
		m_FadeTime = _FadeTime;
		__PlayAnim(_Clip, false, 0);
		m_IsSPMode = true;
		
		// A negative index makes Update rewind the ending clip instead of resuming the normal
		// list, so the rig stays under _Root.
		m_NormalIndex = _EndNormalIndex;
		if(m_NormalIndex >= m_NormalAnims.Count )
		{
			m_NormalIndex = 0;
		}
	}

	float m_StartTimeScale;
	bool m_TimeScaling = false;

	/// <summary>
	/// The stored value is an end time in real time, so the restore is not slowed by the scale it
	/// sets. For example, scale 0.2 for 1 second returns to 1 after one real second. Durations
	/// under 0.01 are ignored.
	/// </summary>
	public void SetTimeScale( float _Scale, float _Duration )
	{
		if( _Duration < 0.01f )
		{
			return;
		}
		
		m_TimeScaling = true;
		m_StartTimeScale = Time.realtimeSinceStartup + _Duration;
		Time.timeScale = ( _Scale );
	}
	
	void Update()
	{
		float tDelta = 0;
		
		if( m_IgnoreTimeScale )
		{
			// Real elapsed time is used so that manual playback keeps going even when timeScale is
			// 0.
			tDelta = Time.realtimeSinceStartup - m_LastFrameTime;
		}
		else
		{
			tDelta = Time.deltaTime;
		}
		
		m_LastFrameTime = Time.realtimeSinceStartup;
		
		if( m_IgnoreTimeScale )
		{
			if( m_FadeingAnim &&
				m_CurrentState != null &&
				m_LastState != null &&
				m_CurrentState.clip.name != m_LastState.clip.name )
			{
				// Moves the blend toward the new clip, keeps the old clip advancing and switches
				// the old clip off once the blend is complete.
				m_FadeWeight += m_FadeDelta * tDelta;
				if( m_FadeWeight >= 1)
				{
					m_FadeWeight = 1;
					m_FadeingAnim = false;	
				}
				m_CurrentState.weight = m_FadeWeight;
				m_LastState.weight = 1 - m_FadeWeight;	
				m_LastState.time += tDelta;
				m_LastState.enabled = m_FadeingAnim;
			}
			else if( m_CurrentState != null )
			{
				m_CurrentState.weight = 1;
			}
			if( m_CurrentState != null )
			{
				m_CurrentState.time += tDelta;
				m_CurrentState.enabled = true;
			}
			
			// Sample applies the hand-set times and weights, because Unity does not advance these
			// states itself in this mode.
			m_Anim.Sample();

			if( m_LastState != null && m_LastState.enabled == true )
			{
				m_LastState.enabled = false;
			}
		}
		// After a normal clip, the next crossfade uses 0.2 seconds. After a special clip, special
		// mode and real-time playback end.
		if( m_CurrentState != null && m_CurrentState.normalizedTime > 0.9999f )
		{
			if( m_IsSPMode == false )
			{
				m_FadeTime = 0.2f;
			}
			else
			{
				m_IsSPMode = false;
				m_IgnoreTimeScale = false;
			}

			if( m_NormalIndex < 0 )
			{
				m_CurrentState.normalizedTime = 0;
				return ;
			}

			// A reparented rig is returned to its original parent and starts the next clip without
			// a fade; otherwise the next clip is crossfaded in.
			if( mTrans.parent != m_OldParent )
			{
				mTrans.SetParent( m_OldParent );
				__PlayAnim( m_NormalAnims[ m_NormalIndex ], false, m_FadeTime );
			}
			else
			{
				__PlayAnim( m_NormalAnims[ m_NormalIndex ], true, m_FadeTime );
			}
			
		}
		
		
		if( m_TimeScaling && Time.realtimeSinceStartup - m_StartTimeScale > 0 )
		{
			Time.timeScale = 1;
			m_TimeScaling = false;
		}
	}
#endregion
}
