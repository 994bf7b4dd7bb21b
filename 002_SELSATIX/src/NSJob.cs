/*
 * Runs a timed unit of work as a coroutine and chains child jobs found under its transform. Begin
 * starts Runner, which marks the job running, waits Delay, steps through the overridable JobRuner
 * calling OnDoing at each step, and then calls OnEnd. Children are collected in Awake and kept
 * from starting themselves. Depending on WorkState they begin at once, after DelayTime, or when
 * this job ends. OnEnd then reports to the EventForJob callback, which is how a flow node learns
 * that the job finished.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using UnityEngine;

/// <summary>
/// 基础单一工作单元
/// 专门被设计为从一开始可以执行的工作单元，其他工作单元可以是其子节点，该节点会自动执行掉。
/// </summary>
[AddComponentMenu("NFrame/Flow/Job")]
public class NSJob : MonoBehaviour , IDo
{

    #region Subs
    public enum JobWorkState
    {
        OnBeginImmediateToChildNodeBegin    = 1,
        OnBeginDelayToChildNodeBegin        = 2,
        OnBeginOfEndToChildNodeBegin        = 3,
    }
    #endregion

    #region Fields

    public JobWorkState WorkState;
    /// <summary>
    /// OnBeginDelayToChildNodeBegin状态下的延时
    /// </summary>
    public float DelayTime;

    public NSJob ParentNode;
    [SerializeField]
    protected List<NSJob> ChlidNodes;

    public int index;

    bool Inited = false;
    #endregion



    private void Awake()
    {
        //如果在引擎运行之后，模拟添加Child 节点，Child节点将永远无法开始。
        InitJob();
    }

    private void InitJob()
    {
        // The list is created only when the serialized one is null; otherwise the children found
        // are appended to what it already holds.
        if(ChlidNodes == null)
        {
            ChlidNodes = new List<NSJob>();
            ChlidNodes.Clear();
        }
        int _childCount = transform.GetChildCount();

        for (int _i = 0; _i < _childCount; ++_i)
        {
            Transform _dTransChild = transform.GetChild(_i);
            if (_dTransChild.gameObject.activeInHierarchy)//第一检测层
            {
                NSJob _job = _dTransChild.GetComponent<NSJob>();
                if (_job != null)
                {
                    // Clearing AutoStart keeps the child's own Start from beginning it, so the
                    // child runs only when this parent starts it.
                    _job.AutoStart = false;
                    _job.ParentNode = this;
                    ChlidNodes.Add(_job);

                }
            }
            else//第二检测层
            {
                // For an inactive child, the first NSJob found on it or its descendants, inactive
                // ones included, stands for that child.
                NSJob[] _jobs = _dTransChild.GetComponentsInChildren<NSJob>(true);
                if (_jobs != null && _jobs.Length >= 1)
                {
                    _jobs[0].AutoStart = false;
                    _jobs[0].ParentNode = this;
                    ChlidNodes.Add(_jobs[0]);
                }
            }

        }
        Inited = true;
    }


    public int GetJobChildCount()
    {
        return ChlidNodes.Count;
    }

    public NSJob GetJobChild(int index)
    {
        // An index at or past the count gives null.
        if(index < ChlidNodes.Count)
        {
            return ChlidNodes[index];
        }

        return null;
    }

    #region Methods
    /// <summary>
    /// Starts this job's own runner with the end callback stored in mOnEnd (none unless a flow node
    /// set it), then starts children according to WorkState. The third mode is handled in OnEnd. If
    /// not yet initialised, init and retry.
    /// </summary>
    public virtual void Begin()
    {
        if(Inited)
        {
            Begin(mOnEnd);
            switch (WorkState)
            {
                case JobWorkState.OnBeginImmediateToChildNodeBegin:
                    // Children start in list order right after this job's runner starts, so they
                    // run alongside it.
                    foreach (NSJob _job in ChlidNodes)
                    {
                        _job.Begin();
                    }

                    break;
                case JobWorkState.OnBeginDelayToChildNodeBegin:
                    StartCoroutine(OnBeginForDelay());
                    break;
            }

        }
        else
        {
            // InitJob sets Inited, so the retried call takes the first branch; an override of
            // Begin runs again in that retry.
            InitJob();
            Begin();
        }
    }
    protected virtual System.Collections.IEnumerator OnBeginForDelay()
    {
        // DelayTime counts from Begin, separately from this job's own Delay and Duration.
        yield return new WaitForSeconds(DelayTime);
        foreach (NSJob _job in ChlidNodes)
        {
            _job.Begin();
        }
    }

    public virtual void OnBegin()
    {
        mState = NLDoingState.jsDoing;
    }

    public virtual void OnDoing()
    {
        mState = NLDoingState.jsDoing;
    }
    public virtual void End()
    {
        // A job that is not running is left as it is, so End before Begin or after the job has
        // ended does nothing.
        if (mState == NLDoingState.jsDoing)
        {
            // Stopping the runner skips its remaining steps and its own OnEnd, so OnEnd runs only
            // once here.
            StopCoroutine(mRunner);
            OnEnd();
        }
    }
    public virtual void OnEnd()
    {
        mState = NLDoingState.jsDone;
        // In this mode children start only after this job finishes, e.g. in a chain A then B, B
        // begins when A's Duration is over.
        if (WorkState == JobWorkState.OnBeginOfEndToChildNodeBegin)
        {
            foreach (NSJob _job in ChlidNodes)
            {
                if(_job != null)
                {
                    _job.Begin();
                }
                
            }
        }
        // The callback runs after the children are started; a flow node uses it to move on to its
        // next node.
        if(mOnEnd != null)
        {
            mOnEnd(this);
        }
    }
    public NLDoingState State
    {
        get { return mState; }
    }
    #endregion

    #region Inner-Methods

    public NLDoingState mState;
    /// <summary>
    /// Delay is waited before JobRuner starts; Duration is the default JobRuner's wait and the
    /// length that subclasses animate over.
    /// </summary>
    public float Delay;
    public float Duration;

    public EventForJob mOnEnd;
    // The running Runner, so End can stop that very one.
    System.Collections.IEnumerator mRunner;
    /// <summary>
    /// The default work waits Duration seconds; subclasses override this with their own steps.
    /// </summary>
    virtual public System.Collections.IEnumerator JobRuner()
    {
        yield return new WaitForSeconds(Duration);
    }
    protected virtual void Start()
    {
        if (AutoStart)
        {
            Begin();
        }
    }
    public virtual void Begin(EventForJob _event)
    {
        mOnEnd = _event;
        // Each call creates a new runner, and mRunner points at the newest one, which is the one
        // End stops.
        mRunner = Runner();
        StartCoroutine(mRunner);
    }


    /// <summary>
    /// Destroying a running job ends it, which also fires OnEnd and its callback.
    /// </summary>
    private void OnDestroy()
    {
        End();
    }
    #region Local

    protected System.Collections.IEnumerator Runner()
    {
        OnBegin();

        #region Pre-Delay
        // A Delay of 0 or less skips the wait.
        if (Delay > 0.0f)
        {
            yield return new WaitForSeconds(Delay);
        }
        #endregion

        #region Update_Condition
        System.Collections.IEnumerator _Jober = JobRuner();
        if (_Jober != null)
        {
            // Stepping JobRuner by hand lets OnDoing run at each step, while each yielded value,
            // such as a WaitForSeconds, is passed on for Unity to wait on.
            while (_Jober.MoveNext())
            {
                OnDoing();
                yield return _Jober.Current;
            }

        }
        #endregion

        // Reached only when JobRuner finishes on its own; End stops the coroutine before this
        // point.
        OnEnd();
    }
    #endregion
    #region Work
    public UnityEngine.Transform OwnerTrans;
    /// <summary>
    /// True by default so that a root job starts in Start; a parent job clears it in InitJob.
    /// </summary>
    public bool AutoStart = true;
    #endregion
    #endregion
}
