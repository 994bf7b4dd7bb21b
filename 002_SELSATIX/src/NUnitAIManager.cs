/*
 * Drives one unit's AI as a timed loop that chooses a behaviour and then fires an action. Start
 * resolves the owner, skill manager, action collection and target selector from the hierarchy and
 * seeds the check interval. StartAI either hands control to the decision controller, when action
 * chains are enabled, or runs AIInit as a coroutine, which wires up the collection and behaviours
 * over several frames and then resumes. After that, FixedUpdate runs at most once per interval: it
 * refreshes the interval, waits for any running action, keeps or replaces the behaviour, and asks
 * the collection for an action. Pause, stop and owner death all clear the run flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NUnitAIManager :MonoBehaviour
{
	public NUnit m_Owner=null;
	public NKManager m_SkillManager = null;
	public NUnitAIActionCollection m_AIActionCollection = null;

	[HideInInspector]
	public List<NUnitAIBehaviour> m_Behaviours = new List<NUnitAIBehaviour>();
	public NUnitAIBehaviour m_DefaultBehaviours = null;
	public NUnitAITargetSelector m_TargetSelector = null;

	private NUnitAIBehaviour m_CurrentBehaviour = null;

	public bool m_UseActionChain = false;
	public TPAI_DecisionControlor m_DeciCtrl = null;
	
	public void ResumAI()
	{
		m_Continue = true;
		m_PauseCMD = false;
		if(m_DeciCtrl != null)
			m_DeciCtrl.Resume();
	}

	public void PauseAI()
	{
		m_Continue = false;
		m_PauseCMD = true;
		// Pausing interrupts the running action instead of letting it finish.
		BreakCurrent();
		if(m_DeciCtrl != null)
			m_DeciCtrl.Pause();
	}
	
	public void StopAI()
	{
		m_Continue = false;
		m_PauseCMD = false;
		BreakCurrent();
		if(m_DeciCtrl != null)
			m_DeciCtrl.Pause();
	}
	
	public virtual void BreakCurrent()
	{
		if (this.m_AIActionCollection != null && m_AIActionCollection.IsFinish() == false)
		{
			m_AIActionCollection.Break();
		}
	}

	/// <summary>
	/// m_Continue gates FixedUpdate; m_PauseCMD records an explicit pause so that AIInit does not
	/// resume the loop by itself.
	/// </summary>
	private bool m_Continue = false;
	private bool m_PauseCMD = false;

	public NBattleModel m_DefaultBattleModel;
	public NBattleModel NBattleModel
	{
		get{return m_DefaultBattleModel;}
		set{m_DefaultBattleModel = value;}
	}

	public virtual void Start()
	{
		if (m_AIActionCollection == null)
		{
			m_AIActionCollection = GetComponentInChildren<NUnitAIActionCollection>();
		}
		if(m_TargetSelector == null)
			m_TargetSelector = GetComponentInChildren<NUnitAITargetSelector>();

		if(m_Owner == null)
		{
			m_Owner = GetComponentInParent<NUnit>();
		}

		if (this.m_Owner != null)
		{
			this.m_Owner.m_AIManager = this;
			this.m_SkillManager = this.m_Owner.m_SkillManager;

			if (this.m_SkillManager == null)
			{
				this.m_SkillManager = this.m_Owner.gameObject.GetComponentInChildren<NKManager>();
				this.m_Owner.m_SkillManager = this.m_SkillManager;
			}
			if(m_Owner.Attribute != null)
			{
				// At start the interval is the raw speed value, floored at 0.1 seconds; OnUpdate
				// later replaces it with 10 divided by speed.
				m_CheckDuration = m_Owner.Attribute.GetAttributeValue(ObteTia.TP_CPropType.CPT_SPEED);
				if(m_CheckDuration < 0.1f)
					m_CheckDuration = 0.1f;
			}
		}
		m_Continue = false;
	}
	
	public void StartAI()
	{
		if (m_UseActionChain && m_DeciCtrl != null)
		{
			m_DeciCtrl.Init(m_Owner);
			return;
		}

		// Unity cannot start a coroutine on an inactive object, so the AI stays off in that case.
		if (this.gameObject.activeInHierarchy == false)
			return;
		if (m_AIActionCollection != null)
			this.StartCoroutine(AIInit());
	}
	
	public void OnOwnerUnitDead()
	{
		m_Continue = false;
		if(m_DeciCtrl != null)
			m_DeciCtrl.Pause();
	}
	
	protected virtual IEnumerator AIUpdate()
	{
		// Steps through AIInit by hand, waiting a frame after each of its steps, then resumes the
		// AI even when m_PauseCMD is set.
		IEnumerator InitIT = AIInit();
		
		while (InitIT.MoveNext())
		{
			yield return null;
		}
		
		this.ResumAI ();
	}

	public float m_CheckDuration = 1f;
	private float LastUpdateTime = 0;
	
	public void FixedUpdate()
	{
		if (m_Continue == false)
			return;

		if (this.m_UseActionChain && m_DeciCtrl != null)
		{
			return;
		}
	
		//check duration
		if (Time.time - LastUpdateTime < m_CheckDuration)
				return;
	
		this.OnUpdate();
	
		// While an action is still playing, the clock keeps moving forward, so the next decision
		// comes one full interval after the action is seen to finish.
		if (m_AIActionCollection.IsFinish() == false)
		{
			LastUpdateTime = Time.time;
			return;							//waiting current action finish
		}
		

		//和上一次检查间隔短于检查周期，不作新检查
		if (Time.time - LastUpdateTime < m_CheckDuration)
			return;
	
		// The current behaviour is kept while its requirements hold; otherwise the first passing
		// behaviour in list order replaces it, so list order sets the priority.
		if (m_CurrentBehaviour == null || m_CurrentBehaviour.CheckRequire() == false)
		{
			NUnitAIBehaviour _Behaviour = null;
			foreach(NUnitAIBehaviour token in m_Behaviours)
			{
				if(token != null && token.CheckRequire())
				{
					_Behaviour = token;
					break;
				}
			}
	
			if (_Behaviour == null)
			{
				// Falls back to the default, recombining only when switching to it; a null default
				// deactivates the collection.
				if (m_CurrentBehaviour != m_DefaultBehaviours)
				{
					m_CurrentBehaviour = m_DefaultBehaviours;
					m_AIActionCollection.CombineBehaviour(m_CurrentBehaviour);
				}
			}
			else
			{
				m_CurrentBehaviour = _Behaviour;
				m_AIActionCollection.CombineBehaviour(m_CurrentBehaviour);
			}
		}
		DoActoin();
	}

	protected virtual void DoActoin()
	{
		// GetAction interrupts any unfinished action and picks the first eligible one. The clock
		// resets only when an action was chosen, so an empty pick is retried on the next
		// FixedUpdate.
		NUnitAIAction _Action = m_AIActionCollection.GetAction();

		if (_Action != null)
		{
			m_AIActionCollection.DoAction();
			
			LastUpdateTime = Time.time;
		}
	}
	
	protected virtual IEnumerator AIInit()
	{
		// Setup is spread over separate frames: the collection first, then the behaviours, then
		// the default, then resuming.
		yield return null;
		m_AIActionCollection.m_Manager = this;
		m_AIActionCollection.Init();
		
		yield return null;
		if (this.m_Behaviours == null || this.m_Behaviours.Count < 1)
		{
			this.gameObject.GetComponentsInChildren<NUnitAIBehaviour>(this.m_Behaviours);
		}
		
		foreach (NUnitAIBehaviour token in this.m_Behaviours)
		{
			token.Init(this);
		}
		
		yield return null;
		if (this.m_DefaultBehaviours == null)
			this.m_DefaultBehaviours = m_Behaviours[0];
		
		yield return null;
		if (m_PauseCMD == false)
			this.ResumAI();
	}

	protected virtual void OnUpdate()
	{
		if(m_Owner.Attribute != null)
		{
			// The interval is 10 divided by speed, floored at 0.1 seconds; for example, speed 20
			// gives 0.5 seconds, and speed 200 gives 0.05, which is raised to 0.1.
			m_CheckDuration = 10 / m_Owner.Attribute.GetAttributeValue(ObteTia.TP_CPropType.CPT_SPEED);
			if(m_CheckDuration < 0.1f)
				m_CheckDuration = 0.1f;
		}
	}

	protected virtual void DoSelectTarget(NUnitAIAction _AIAction)
	{
		return;
	}
}
