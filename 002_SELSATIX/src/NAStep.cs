/*
 * One phase of an action: an animation clip, or in NAStep_OnlyTime a plain duration, with child
 * NAStepEvent markers that fire as playback passes their Percent and child NAStepWindow time
 * windows. NAction calls Init once, then Begin, then StepUpdate each frame until it returns false,
 * and Reset or End. Events fire from StepUpdate through a cursor over a list sorted by Percent.
 * With m_IgnoreTimeScale set, the step advances its own animation by real time instead of letting
 * the Animation component run it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NFrame/NAction/NAStep")]
/// <summary>
/// 这是一个阶段，他包括一段动画，动画时间，触发事件。从逻辑的角度讲，一个 NAStpe 就是在每个阶段的不同时间点的动作（动画？ 特效？ 声音？）集合
/// </summary>
public class NAStep : MonoBehaviour, SELSATIX.U3D.IDo
{
	/// <summary>
	/// Fade-in rate per real second when ignoring time scale: the weight reaches 1 after 0.5 s.
	/// </summary>
	private const float m_FadeDelta = 2.0f;
	public bool m_IgnoreTimeScale = false;
	
	public int LoopCount = 1;
	public float ClipSpeed = 1.0f;
	public int Index = 0;
	
	public AnimationClip AnimClip;
	private AnimationState AnimState;
	public float FadeTime = -1;
	private float m_FadeWeight = 0.0f;
	
	protected float m_LastFrameTime = 0.0f;
	
	public List<NAStepEvent> m_EventList = null;
	protected int m_EventCursor = 0;
	
	public NAction Action;
	private float LastPercent = 0;
	public int NowLoop = 0;
	
	private float m_EndTime;

	// Window
	protected NAStepWindow[] m_TimeWindows = null;

	void SELSATIX.U3D.IDo.OnDoing()
	{
	}
	
	
	public SELSATIX.U3D.NLDoingState mState;

	SELSATIX.U3D.NLDoingState SELSATIX.U3D.IDo.State
	{
		get
		{
			return mState;
		}
	}

	public virtual float Percent
	{
		get
		{
			if (AnimState == null)
			{
				return 0.0f;
			}
			float NormalizedTime = AnimState.normalizedTime;
			// Only the fraction within the current loop, e.g. normalizedTime 2.3 gives 0.3.
			return NormalizedTime - Mathf.Floor(NormalizedTime);
		}
	}

	public virtual float NormalizedPercent
	{
		get
		{
			if (AnimState == null)
			{
				return 0.0f;
			}
			return AnimState.normalizedTime;
		}
	}
	
	public virtual float StepLength
	{
		get
		{
			if (AnimState == null)
			{
				return 0.0f;
			}
			return AnimState.length;
		}
	}
	
	public NAPlayer Player
	{
		get 
		{
			if (Action != null && Action.Manager != null)
			{
				return Action.Manager.Player;
			}
			return null;
		}
	}
	
	public virtual void Init(NAction _action, int _index)
	{
		if (_action == null)
		{
			return;
		}
		Action = _action;
		Index = _index;
		if (FadeTime < 0)
		{
			FadeTime = _action.Manager.DefaultFadingLength;	
		}
		if (AnimClip != null)
		{
			AnimState = Player.CheckClipAvailable(AnimClip);
			// Non-looping clips are clamped forever so normalizedTime keeps rising past 1, which
			// StepUpdate uses to detect the end.
			if (AnimClip.wrapMode != WrapMode.Loop)
			{
				AnimClip.wrapMode = WrapMode.ClampForever;
			}
			if (AnimState != null)
			{
				AnimState.wrapMode = AnimClip.wrapMode;
			}
		}
		NAStepEvent[] StepEvents = GetComponentsInChildren<NAStepEvent>();
		
		if (m_EventList == null)
		{
			m_EventList = new List<NAStepEvent>();
		}
		if (StepEvents != null && StepEvents.Length > 0)
		{
			foreach(NAStepEvent libStepEvent in StepEvents)
			{
				if (libStepEvent == null)
				{
					continue;
				}
				bool Inert = false;
				for (int i = 0, ICount = m_EventList.Count; i < ICount; ++i)
				{
					// Inserts before the first event with an equal or larger Percent, keeping the
					// list ascending; [0.2, 0.5] plus 0.3 gives [0.2, 0.3, 0.5], and a second 0.5
					// lands before the existing one.
					if (m_EventList[i].Percent >= libStepEvent.Percent)
					{
						m_EventList.Insert(i, libStepEvent);
						Inert = true;
						break;
					}
				}
				if (!Inert)
				{
					m_EventList.Add(libStepEvent);
				}
			}
		}
		m_EventCursor = 0;

		if (m_TimeWindows == null || m_TimeWindows.Length < 1)
		{
			m_TimeWindows = GetComponentsInChildren<NAStepWindow>();
		}
	}
	
	public bool IsLoopOut()
	{
		// A LoopCount of 0 or less never loops out; with 2 it loops out after the second OnBegin.
		return NowLoop >= LoopCount && LoopCount > 0;
	}
	
	public void Reset()
	{
		mState = SELSATIX.U3D.NLDoingState.jsNone;
		if (AnimState != null)
		{
			AnimState.time = 0.0f;
			AnimState.weight = 0.0f;

		}
	}
	
	public virtual bool StepUpdate()
	{
		// When ignoring time scale the state is left disabled between frames, so the enabled check
		// applies only to the normal path.
		if (mState == SELSATIX.U3D.NLDoingState.jsDone || AnimState == null 
		    || (!m_IgnoreTimeScale && AnimState != null &&  !AnimState.enabled) )
		{
			return false;
		}
		if (m_IgnoreTimeScale && AnimState != null)
		{
			// Advances time by hand and enables the state only for the Sample call, then disables
			// it again so the component does not also advance it.
			float DeltaTime = Time.realtimeSinceStartup - m_LastFrameTime;
			m_LastFrameTime = Time.realtimeSinceStartup;
			if (m_FadeWeight < 1)
			{
				m_FadeWeight += DeltaTime *m_FadeDelta;
			}
			AnimState.enabled = true;
			AnimState.weight = m_FadeWeight;
			AnimState.time += DeltaTime;
			Player.Sample();
			AnimState.enabled = false;
		}
		float NowPercent = Percent;
		if (AnimState.wrapMode != WrapMode.Loop)
		{
			if (NormalizedPercent > 0.999f)
			{
				return false;
			}
		}
		else if (LastPercent > NowPercent)
		{
			// The wrapped percent dropped, so a new loop began and its events must fire again from
			// the first.
			m_EventCursor = 0;
		}
		LastPercent = NowPercent;
		ProcessEvent(NowPercent);
		return true;
	}
	
	public float GetPercent_Ex()
	{
		if (AnimClip == null && StepLength <= 0.0f)
		{
			return float.MaxValue;
		}
		if (mState != SELSATIX.U3D.NLDoingState.jsDone)
		{
			return Percent;
		}
		// After End, keeps counting beyond 1 by elapsed time over length, so windows can still be
		// checked after the step ends: a 2 s clip checked 1 s after End gives 1.5.
		return  (Time.time - m_EndTime) / (AnimClip != null ? AnimClip.length : StepLength) + 1.0f;
	}

	/// <summary>
	/// 检测是否在系统的窗口中
	/// </summary>
	/// <returns><c>true</c> 如果在窗口中</returns>
	public bool CheckWindows()
	{
		if (m_TimeWindows == null || m_TimeWindows.Length < 1)
		{
			return false;
		}

		bool IsInWindow = false;
		float percent = GetPercent_Ex();
		foreach(NAStepWindow libWindow in m_TimeWindows)
		{
			if (libWindow != null)
			{
				IsInWindow = libWindow.CheckWindow(percent);
				if (IsInWindow)
				{
					break;
				}
			}
		}
		return IsInWindow;
	}

	public void CallIn()
	{
		if (m_TimeWindows == null || m_TimeWindows.Length < 1)
		{
			return;
		}
		if (m_TimeWindows != null && m_TimeWindows.Length > 0)
		{
			foreach(NAStepWindow libWindow in m_TimeWindows)
			{
				if (libWindow != null)
				{
					libWindow.TrigerWindow();
				}
			}
		}
	}

	public void ResetSpeed()
	{
		if (AnimState != null)
		{
			AnimState.speed = ClipSpeed * Player.Speed;
		}
	}
	
	public void OnAnimEvent(AnimationEvent _Event)
	{
	}
	
	protected void ProcessEvent(float _Percent)
	{
		if (m_EventList == null || m_EventList.Count < 1 || m_EventCursor >= m_EventList.Count)
		{
			return;
		}
		float Per = _Percent;
		if (Per > 1.0f)
		{
			Per -= Mathf.Floor(Per);
		}
		// Fires every event at or below the current percent, starting at the cursor; with events
		// at 0.2, 0.5 and 0.8 and percent 0.6 it fires the first two and leaves the cursor on 0.8.
		if (m_EventList[m_EventCursor] == null || m_EventList[m_EventCursor].Percent <= Per)
		{
			for (int i = m_EventCursor, ICount = m_EventList.Count; i < ICount; ++i)
			{
				m_EventCursor = i;
				if (m_EventList[i] != null && m_EventList[i].Percent > Per)
				{
					break;
				}
				if (m_EventList[i] != null)
				{
					m_EventList[i].Do();
					if (m_EventCursor == ICount - 1)
					{
						m_EventCursor = ICount;
					}
				}
			}
		}
	}
	
	public void Stop()
	{
		mState = SELSATIX.U3D.NLDoingState.jsDone;
	}
	
	public virtual void Begin()
	{
		if (Player == null)
		{
			return;
		}
		if (AnimState != null)
		{
			AnimState.speed = ClipSpeed * Player.Speed;
			if(!m_IgnoreTimeScale)
			{
				AnimState.enabled = true;
			}
			// OnBegin runs only when a clip state exists, so clip-less steps neither count a loop
			// nor switch to doing here.
			OnBegin();
		}
		if (m_IgnoreTimeScale == true)
		{
			m_LastFrameTime = Time.realtimeSinceStartup;
			Player.Stop();
			m_FadeWeight = 0.0f;
		}
		else
		{
			Player.Play(this, FadeTime);
		}
		m_EventCursor = 0;
	}
	
	public void OnBegin()
	{
		NowLoop++;
		mState = SELSATIX.U3D.NLDoingState.jsDoing;
	}
	
	public void End()
	{
		OnEnd();
	}
	
	public void OnEnd()
	{
		mState = SELSATIX.U3D.NLDoingState.jsDone;
		m_EndTime = Time.time;
	}
}

public class NAStep_OnlyTime : NAStep
{
	public float m_PlayTime = 0.0f;
	protected float m_StartTime = 0.0f;

	public override void Init(NAction _action, int _index)
	{
		// Clearing the clip before base Init means no animation state is created.
		AnimClip = null;
		base.Init(_action, _index);
	}
	public override bool StepUpdate()
	{
		if (mState == SELSATIX.U3D.NLDoingState.jsDone)
		{
			return false;
		}
		float percent = Percent;
		if (percent > 1.0f)
		{
			return false;
		}
		ProcessEvent(percent);
		return true;
	}
	
	/// <summary>
	/// Does not call OnBegin, so mState and NowLoop are left unchanged.
	/// </summary>
	public override void Begin()
	{
		if (m_IgnoreTimeScale)
		{
			m_StartTime = Time.realtimeSinceStartup;
		}
		else
		{
			m_StartTime = Time.time;
		}
		m_EventCursor = 0;
		Debug.Log("Onlytime begin");
	}
	
	public override float Percent
	{
		get
		{
			if (m_IgnoreTimeScale)
			{
				// Elapsed time over m_PlayTime, e.g. 1 s into a 2 s step gives 0.5; StepUpdate
				// ends the step once this passes 1.
				return (Time.realtimeSinceStartup - m_StartTime) / m_PlayTime;
			}
			return (Time.time - m_StartTime) / m_PlayTime;
		}
	}
	
	public override float StepLength
	{
		get
		{
			return m_PlayTime;
		}
	}
	
}
