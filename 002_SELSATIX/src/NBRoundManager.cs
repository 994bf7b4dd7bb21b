/*
 * Steps through numbered rounds. QueryNext clears the active list, increments NowRoundNum and
 * calls every registered NBRound callback with a request, repeating until at least one round
 * answers or the number reaches 99. Answering rounds add themselves through OneRoundBegin during
 * Init. When the last active round reports OneRoundEnd, the next number is queried. Instance
 * returns the manager that ran Awake most recently.
 */
using SELSATIX.U3D;
using System;
using UnityEngine;
using System.Collections.Generic;

public class NBRoundManager : MonoBehaviour, IDo
{
    public List<NBRound> NowRounds = new List<NBRound>();
    protected NLDoingState mState;
    public delegate void RequestBoundInitCallFunc(NBRoundRequest NBRR);
    protected RequestBoundInitCallFunc m_RequestBoundInit;
    public int NowRoundNum;
    public int Delay;

    // 外部访问接口
    private static NBRoundManager m_Instane;
    public static NBRoundManager Instance
    {
        get { return m_Instane; }
    }

    void Awake()
    {
        // Each Awake overwrites the instance, so the last manager loaded wins.
        m_Instane = this;
    }

    public void Begin()
    {
        // Begin only queries when not already doing. It starts from NowRoundNum + 1.
        if (mState != NLDoingState.jsDoing)
        {
            QueryNext();
            OnBegin();
        }
    }

    public void OnBegin()
    {
        mState = NLDoingState.jsDoing;
    }

    public void OnDoing()
    {
    }

    public void End()
    {
        mState = NLDoingState.jsDone;
    }

    public void OnEnd()
    {
        mState = NLDoingState.jsDone;
    }

    public NLDoingState State
    {
        get { return mState; }
    }

    private void QueryNext()
    {
        // The list is cleared before asking, because rounds add themselves to it while the request
        // is being answered.
        NowRounds.Clear();
        NBRoundRequest req = null;

        do
        {
            // Example: NowRoundNum 2, no round with Num 3, one with Num 4 gives requests 3 and 4,
            // and the loop stops at 4.
            NowRoundNum++;

            req = new NBRoundRequest(NowRoundNum);

            if (m_RequestBoundInit != null)
                m_RequestBoundInit(req);

        } while (req.Result.Count < 1 && NowRoundNum < 99);

        // End is called whenever the number reaches 99, even if round 99 answered.
        if (NowRoundNum >= 99)
            End();
    }

    public void Next()
    {
        QueryNext();
    }

    public void OneRoundBegin(NBRound _round)
    {
        if (!NowRounds.Contains(_round))
        {
            NowRounds.Add(_round);
        }
    }

    public void OneRoundEnd(NBRound _round)
    {
        if (NowRounds.Contains(_round))
        {
            NowRounds.Remove(_round);
        }
        // Checked even when the round was not in the list, so an unknown round can also trigger
        // the next query.
        if (NowRounds.Count < 1)
        {
            QueryNext();
        }
    }

    public void RegisterRequstOfBound(RequestBoundInitCallFunc CallFunc)
    {
        this.m_RequestBoundInit += CallFunc;
    }

    public void UnRgisterRequstOfBound(RequestBoundInitCallFunc CallFunc)
    {
        this.m_RequestBoundInit -= CallFunc;
    }

    public void OnBattleEnd()
    {
    }
}
