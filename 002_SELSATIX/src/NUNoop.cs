/*
 * Makes a unit play random entries of Actions at jittered intervals, but only while SubState is
 * set; each RequestFight handler sets it when its battle state equals ActiveState and restarts the
 * interval timer.
 */
using UnityEngine;

public class NUNoop : NUSub
{
    public BDBattleState ActiveState;
    public bool SubState = false;
    bool m_CanAttack = true;
    public NAType[] Actions;
    public float AIFisly = 3f;
    float m_AIFisly = 0;
    public int ActionTimes = -100;
    float m_LastActionTime = 0;
    void Start()
    {
        if (Owner.Target)
        {
            Owner.transform.LookAt(Owner.Target.transform.position, Vector3.up);
        }
        m_AIFisly = UnityEngine.Random.Range(0.5f, 1.5f);

        m_CanAttack = true;
    }
    void FixedUpdate()
    {
        if (!SubState) return;
        // ActionTimes counts remaining actions: 3 allows three ticks, values from -99 to 0 stop
        // it, and -100 or below never stops because decrementing keeps it there.
        if (ActionTimes < 1 && ActionTimes > -100) return;
        if (Owner.AM == null || !Owner.AM.enabled) return;
        if ((Time.time - m_LastActionTime) > m_AIFisly)
        {
            // The first interval is 0.5 to 1.5 seconds from Start; later ones are AIFisly scaled
            // by 0.8 to 1.2, so 3 gives 2.4 to 3.6.
            m_AIFisly = AIFisly * UnityEngine.Random.Range(0.8f, 1.2f);
            m_LastActionTime = Time.time;
            if (m_CanAttack)
                Action();
            ActionTimes--;
        }
   
    }

    void Action()
    {
        NAType ActionType = Actions[ UnityEngine.Random.Range(0, Actions.Length)];
        if (Owner != null)
            Owner.AM.Play(ActionType);
    }

    protected void RequestFightPrepare()
    {
        SubState = (ActiveState == BDBattleState.bsPrepare);
        m_LastActionTime = Time.time;
    }

    protected void RequestFightBegin()
    {
        SubState = (ActiveState == BDBattleState.bsFighting);
        m_LastActionTime = Time.time;
    }


    protected void RequestFightEnd()
    {
        SubState = (ActiveState == BDBattleState.bsEnd);
        m_LastActionTime = Time.time;
    }

    public void SetAttackState(bool _Can)
    {
        m_CanAttack = _Can;
        // Any current action is stopped unless the unit is dead, whether attacks are being enabled
        // or disabled.
        if (Owner != null && Owner.AM != null && Owner.UnitLifeState() != NCLifeState.lsDead)
            Owner.AM.Stop();
    }
}
