/*
 * Steps one team through a fight round, advancing a small state machine on each Runer call. It
 * moves from fsStart to fsFighting and stops all members' AI when the round reports rsDone. It
 * then passes through fsEnd and fsNextRound and clears the round 0.2 seconds later, which makes
 * Aviliable false.
 */
using UnityEngine;

public class NTFighter : NBTeamSub
{
    protected NBRound Round;
    NTFightState mState;
    NTFightState mCurState;
    public bool Aviliable
    {
        get { return Round != null; }
    }
    public void SetRound(NBRound _round)
    {
        Round = _round;
    }
    public override void Load()
    {
        base.Load();
        mState = NTFightState.fsStart;
    }
    public override void Open()
    {
        base.Open();
    }
    public override void Close()
    {
        base.Close();
    }
    
    /// <summary>
    /// SetRound must precede the fsFighting step, which reads Round.State. fsNone has no case, so
    /// Runer does nothing until Load sets fsStart again.
    /// </summary>
    public override void Runer()
    {
        base.Runer();
        switch(mState)
        {
            case NTFightState.fsStart:
                GotoRStartPos();
                mState = NTFightState.fsFighting;
                break;

            case NTFightState.fsFighting:
                if(Round.State == NBRoundState.rsDone)
                {
                    // 关闭自动战斗
                    SetAIActive(false);
                    mState = NTFightState.fsEnd;
                }
                break;

            case NTFightState.fsEnd:
                GotoREndPos();
                mState = NTFightState.fsNextRound;
                break;

            case NTFightState.fsNextRound:
                mState = NTFightState.fsNone;
                Invoke("GoNextRound",0.2f);
                break;
        }
    }

    /// <summary>
    /// Skips members whose AI manager object is inactive in the hierarchy.
    /// </summary>
    void SetAIActive(bool value)
    {
        foreach(var member in Owner.m_Members)
        {
            if (member != null && member.m_Unit != null && member.m_Unit.m_AIManager.gameObject.activeInHierarchy)
            {
                if (value)
                    member.m_Unit.m_AIManager.ResumAI();
                else
                    member.m_Unit.m_AIManager.StopAI();

            }
        }
    }

#region 以后可能要用到
    void GotoRStartPos()
    {
       
    }
    void GotoREndPos()
    {
        
    }
    void GoNextRound()
    {
        Round = null;
    }
#endregion
}
