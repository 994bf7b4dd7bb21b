/*
 * Runs one trigger-driven round in a numbered sequence. On Awake it disables its collider, finds
 * the parent NBRoundManager and registers a callback, so a manager request for this Num
 * initializes the round. Init moves the round from waiting to inited. Depending on BeginModel, it
 * then either opens the trigger so a qualifying collider can start it, or begins at once. Begin
 * runs a coroutine that waits InitDelay, starts one randomly chosen child egg, waits until that
 * egg is done, and then ends the round through the manager. FixedUpdate also ends the round once
 * mAllowFightTime has passed since init.
 */
using System;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class NBRound : NBTeamEventTriger
{
    /// <summary>
    /// Layers whose colliders may start this round; CheckTrigger tests the entering object's layer
    /// bit against this mask.
    /// </summary>
    public LayerMask Available;

    /// <summary>
    /// Compared with the manager's requested round number in RequestBoundInit.
    /// </summary>
    public int Num;
    public int Duration = 1;
    public NBRoundState State;
    public NBRoundBeginModel BeginModel;

    public float InitDelay;
    /// <summary>
    /// A negative value turns the timeout off; otherwise it is seconds counted from mInitTime.
    /// </summary>
    public float mAllowFightTime = -1;

    public NBRoundEndModel EndModel;
    protected float mInitTime;

    private NBRoundManager mRoundManager;
    public NBRoundManager RoundManager
    {
        get { return this.mRoundManager; }
    }

    protected NBRoundEgg[] Eggs;
    protected NBRoundEgg CurrentEggs;

    protected NBTeam m_CreatedTeam;
    public string m_TeamInfo;
    protected Collider mCollider;

    public void Awake()
    {
        this.mCollider = this.transform.GetComponent<Collider>();

        // The collider starts disabled so nothing can trigger the round before it is inited.
        TriggerOpen(false);
        mRoundManager = this.transform.GetComponentInParent<NBRoundManager>();
        mRoundManager.RegisterRequstOfBound(RequestBoundInit);

        // Passing true includes inactive children, so disabled egg objects can still be picked.
        Eggs = transform.GetComponentsInChildren<NBRoundEgg>(true);
    }

    protected void RequestBoundInit(NBRoundRequest _req)
    {
        // Only rounds whose Num equals the requested number answer. Several rounds sharing a Num
        // all initialize and all join Result.
        if (_req == null || _req.Num != Num) return;
        Init();
        _req.Result.Add(this);
    }

    public void Init()
    {
        // Init does nothing unless the round is waiting, so a repeated request cannot reset
        // mInitTime.
        if (State == NBRoundState.rsWaiting)
        {
            OnInit();
        }
    }

    protected void OnInit()
    {
        mInitTime = Time.time;
        State = NBRoundState.rsInited;

        if (BeginModel == NBRoundBeginModel.rbmNone)
        {
            TriggerOpen(true);
        }
        else if (BeginModel == NBRoundBeginModel.rbmImmediately)
        {
            Begin();
        }
        // The round joins the manager's active list whatever its BeginModel, so the manager waits
        // for it to end before querying the next number.
        mRoundManager.OneRoundBegin(this);
    }

    public void Begin()
    {
        if (State == NBRoundState.rsInited)
        {
            // The trigger is closed because State stays inited during InitDelay, and another
            // trigger entry would otherwise pass the check and call Begin again.
            TriggerOpen(false);
            StartCoroutine(Runner());
        }
    }

    public void OnBegin()
    {
        State = NBRoundState.rsFreshing;
    }

    public void End()
    {
        // End only acts after Runner's OnBegin. A timeout that fires while the round is still
        // inited therefore does nothing.
        if (State == NBRoundState.rsFreshing)
        {
            OnEnd();
        }
    }

    public void OnEnd()
    {
        // The manager is told first, and OneRoundEnd may immediately query the next round number
        // when this was the last active round.
        mRoundManager.OneRoundEnd(this);
        State = NBRoundState.rsDone;
    }

    protected void TriggerOpen(bool _open)
    {
        if (this.mCollider != null)
            this.mCollider.enabled = _open;
    }

    private IEnumerator Runner()
    {
        yield return new WaitForSeconds(InitDelay);

        OnBegin();

        if (Eggs != null && Eggs.Length > 0)
        {
              // Random.Range with int bounds excludes the maximum. With 3 eggs the index is 0, 1
              // or 2.
              CurrentEggs = Eggs[UnityEngine.Random.Range(0, Eggs.Length)];
        }
        
        if (CurrentEggs != null)
        {
            // Hands over the team created on trigger entry. When it is null, the egg creates its
            // own team.
            CurrentEggs.CurrenCreatTeam = m_CreatedTeam;
            CurrentEggs.Begin();
            // Polls once per frame until the egg reports jsDone.
            while (CurrentEggs != null && CurrentEggs.mState != NLDoingState.jsDone)
            {
                yield return null;
            }
        }
        
        yield return null;
        this.End();
    }

    protected bool CheckTrigger(Collider other)
    {
        if (other.gameObject == null)
            return false;

        // Example: an object on layer 8 gives mask 256, and it is rejected unless bit 256 is set
        // in Available.
        int groupMask = 1 << other.gameObject.layer;
        if ((groupMask & this.Available.value) == 0)
            return false;

        return true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!CheckTrigger(other)) return;

        // Only a normal battle event gets a fresh opponent team built from m_TeamInfo. That same
        // team is later passed to the egg.
        if (m_TeamEvent != null && m_TeamEvent is NBTeamEvent_NormalBattle)
        {
            if (NBTeamManager.Instance != null)
                m_CreatedTeam = NBTeamManager.Instance.CraeteTeam(m_TeamInfo);
            (m_TeamEvent as NBTeamEvent_NormalBattle).m_OpponentTeam = m_CreatedTeam;
        }

        // The entering team is taken from a member's team, or from an NBTeam on the collider
        // itself.
        NBTeamMember tm = other.GetComponent<NBTeamMember>();
        NBTeam team = null;
        if (tm == null)
            team = other.GetComponent<NBTeam>();
        else
            team = tm.m_Team;

        base.OnTrigerEvent(team);
        // The team event is fired before Begin, so it runs even if the round has already begun.
        Begin();
    }

    public void CheckTimeOut()
    {
        if (mAllowFightTime < 0)
            return;

        // Example: mAllowFightTime 30 and init at 10 s, so after 40 s the round is ended and
        // reported with reason 2.
        if (Time.time - mInitTime > mAllowFightTime)
        {
            End();
            // RoundIsOver only acts if End actually reached done. Otherwise this check repeats on
            // the next physics step.
            RoundIsOver(2);
        }
    }

    protected void FixedUpdate()
    {
        // Runs in every state except waiting, including after the round is done.
        if (State != NBRoundState.rsWaiting)
            CheckTimeOut();
    }

    public bool RoundIsOver(int _OverReason)
    {
        if (State == NBRoundState.rsDone)
        {
            // Posts the round-over message carrying the reason and this round, then disables the
            // component, which stops FixedUpdate.
            NFrame.MessagePool.Add(11600, "Round", "NO_ALL", _OverReason, 0, this);
            enabled = false;
            return true;
        }

        return false;
    }
}
