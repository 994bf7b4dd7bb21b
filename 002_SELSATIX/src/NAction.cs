/*
 * One action made of child NAStep phases and driven by an NActionManager. The Init coroutine
 * collects and initialises the steps. Begin starts the first step or lets the running one react to
 * a new call, ActionUpdate runs each frame and moves on when the current step finishes, and End
 * stops the action. Each start and each step change is reported through Manager.OnActionBegin.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NFrame/NAction/Action")]
public class NAction : MonoBehaviour, SELSATIX.U3D.IDo
{
	public NADirectorType DefaultDirector = NADirectorType.adtFade;
	public NAType Type;
	public NAType BelongTo;
	public bool RandomStart;
	
	private System.Collections.Generic.List<NADirector> m_SubDirector;
	public NAStepModel DefaultStepModel;
	public NAStepModel CallStepModel;
	
	[HideInInspector]
	public NActionManager Manager = null;
	
	private NAStep[] Steps;
	
	public NAStep Current;
	public int CallInCount = 0;

	public SELSATIX.U3D.NLDoingState mState;

	public string ActionCDKey = string.Empty;
	public float CDTime = 0.0f;

	public GameObject Caster = null;

	public NActionInfoDesc m_ActoinInfo;

	void SELSATIX.U3D.IDo.OnDoing()
	{
	}

	public System.Collections.IEnumerator Init(NActionManager _am)
	{
		// Derives the parent group from this action's own type.
		BelongTo = NAUtilities.GetNATypeParent(Type);

		Manager = _am;
		Steps = GetComponentsInChildren<NAStep>();
		int Count = 0;
		for (int i = 0; i < Steps.Length; ++i)
		{
			Steps[i].Init(this, i);
			Count++;
			// Yields after every third step so initialising a large action is spread over frames.
			if (Count % 3 == 0)
			{
				yield return null;
			}
		}
		if (m_ActoinInfo == null)
		{
			m_ActoinInfo = GetComponentInChildren<NActionInfoDesc>();
		}
	}

	public void Reset()
	{
		mState = SELSATIX.U3D.NLDoingState.jsDone;
		for (int i = 0; i < Steps.Length; ++i)
		{
			Steps[i].Reset();
		}
	}
	
	public NADirectorType GetDirector(NAType _Type)
	{
		if (m_SubDirector == null)
		{
			m_SubDirector = new System.Collections.Generic.List<NADirector>();
			m_SubDirector.AddRange(gameObject.GetComponents<NADirector>());
		}

		NADirectorType outDirector = DefaultDirector;
		
		if (m_SubDirector.Count > 0)
		{
			foreach(NADirector libDirector in m_SubDirector)
			{
				// The first director whose DirectTo matches wins; otherwise DefaultDirector
				// applies.
				if (libDirector != null && libDirector.DirectTo == _Type)
				{
					outDirector = libDirector.Director;
					break;
				}
			}
		}
		return outDirector;
	}
	
	public void CallIn()
	{
		CallInCount ++;
	}
	
	protected NAStep QueryNextStep()
	{
		NAStep outStep = null;
		if (Current == null)
		{
			outStep = GetFirst();
		}
		else // 只有一步的情况 再次返回动作的时候 每次窗口的状态象不一样
		{
			int Index = -1;
			int NowIndex = Current.Index;
			// A pending call-in selects CallStepModel once and is then cleared; otherwise
			// DefaultStepModel applies. asmNextStep moves on one step, and asmNextLoop repeats the
			// step until its LoopCount is used up. Any other model, or an index past the last
			// step, gives null and ActionUpdate returns false.
			if (CallInCount > 0)
			{
				switch (CallStepModel)
				{
				case NAStepModel.asmNextStep:
					{
						Index = NowIndex + 1;
					}
					break;
				case NAStepModel.asmNextLoop:
					{
						if (Current.IsLoopOut())
						{
							Index = NowIndex + 1;
						}
						else
						{
							Index = NowIndex;
						}
					}
					break;
				}
				CallInCount = 0;
			}
			else
			{
				switch(DefaultStepModel)
				{
				case NAStepModel.asmNextStep:
					{
						Index = NowIndex + 1;
					}
					break;
				case NAStepModel.asmNextLoop:
					{
						if (Current.IsLoopOut())
						{
							Index = NowIndex + 1;
						}
						else
						{
							Index = NowIndex;
						}
					}
					break;
				}
			}
			if (Index >= 0 && Index < Steps.Length)
			{
				outStep = Steps[Index];
			}
		}
		return outStep;
	}
	
	protected NAStep GetFirst()
	{
		if (Steps == null || Steps.Length < 1)
		{
			return null;
		}
		int Index = 0;
		if (RandomStart)
		{
			Index = UnityEngine.Random.Range(0, Steps.Length);
		}
		return Steps[Index];
	}
	
	public virtual bool ActionUpdate()
	{
		if (Current == null)
		{
			return false;
		}
	
		if (!Current.StepUpdate())
		{
			NAStep next = QueryNextStep();
			if (next == null)
			{
				return false;
			}
			// Only a step being left is reset; a repeated step goes straight into Begin.
			if (Current != next)
			{
				Current.Reset();
			}
			if (next != null)
			{
				Current = next;
				next.Begin();
			}
			OnBegin();
		}
		return true;
	}

	public SELSATIX.U3D.NLDoingState State
	{
		get
		{
			return mState;
		}
	}

	public bool CheckWindow()
	{
		if (Current == null)
		{
			return false;
		}
		return Current.CheckWindows();
	}
	
	public void Begin()
	{
		// While the action runs, a new Begin does not restart it but triggers the current step's
		// windows.
		if (mState == SELSATIX.U3D.NLDoingState.jsDoing && Current != null)
		{
			Current.CallIn();
		}
		else
		{
			NAStep Begin = null;
			if (Current != null)
			{
				// After the action has stopped, a current step that is still inside one of its
				// windows takes the call-in and keeps its place; otherwise the action restarts
				// from the first step.
				if (Current.CheckWindows())
				{
					Current.CallIn();
				}
				else
				{
					Begin = GetFirst();
				}
			}
			else
			{
				Begin = GetFirst();
			}
			if (Begin != null)
			{
				Begin.Begin();
				Current = Begin;
			}
			// Runs in both branches, so the action is marked doing and reported even when no step
			// was started.
			OnBegin();
		}
	}
	
	public void OnBegin()
	{
		mState = SELSATIX.U3D.NLDoingState.jsDoing;
		Manager.OnActionBegin(this);
	}

	public void End()
	{
		if (mState != SELSATIX.U3D.NLDoingState.jsDoing)
		{
			return;
		}

		if (Current != null)
		{ 
                    Current.End();
		}
		OnEnd();
	}
	
	public void OnEnd()
	{
		if (mState == SELSATIX.U3D.NLDoingState.jsDone)
		{
			return;
		}
		mState = SELSATIX.U3D.NLDoingState.jsDone;
		// Clears pending call-ins so the next run starts with DefaultStepModel.
		CallInCount = 0;
	}
}
