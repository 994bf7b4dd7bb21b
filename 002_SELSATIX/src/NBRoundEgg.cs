/*
 * Spawns one batch of units for a round. Begin starts a coroutine that parses m_TeamMessage into
 * unit references, makes sure a team exists, moves it to the egg with the egg's spawn points, and
 * asks NBGenarater to create the units. When the generator calls TeamMemebersCallBack, the created
 * objects join the team, the team is set Ready and the egg ends. Ending sets mState to jsDone,
 * which NBRound polls before ending the round. Spawn points are collected in Awake from child
 * NBRoundEggBronPoint components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SELSATIX.U3D;

public class NBRoundEgg : MonoBehaviour, IDo
{
    /// <summary>
    /// NBRound's Runner waits until this becomes jsDone.
    /// </summary>
    public NLDoingState mState;

    /// <summary>
    /// Entries are separated by ':' and each starts with a prefix before '_'; the whole entry is
    /// the lookup key.
    /// </summary>
    [Multiline]
    public string m_TeamMessage;

    public NBRound mRound;

    /// <summary>
    /// Filled in Awake, in hierarchy order. The list must already exist, as Awake only appends to
    /// it.
    /// </summary>
    public List<Transform> m_BronPositions;

    /// <summary>
    /// Parsed unit references for the current run; they accumulate in Runner and are emptied in
    /// OnEnd.
    /// </summary>
    protected List<NBGenaraterObject> ObjDatas;

    public int BronTimes = 1;
    //孵化延时
    public GenaraterNeedInfo m_NeedInfo;
    /// <summary>
    /// When true, the egg's GameObject is destroyed as soon as it ends.
    /// </summary>
    public bool m_DestoryWhenEnd;

    [HideInInspector]
    public NBTeam CurrenCreatTeam;


    public void Begin()
    {
        // Runner yields one frame before doing any work, so mState is already jsDoing when it
        // runs.
        if (mState != NLDoingState.jsDoing)
        {
            StartCoroutine(Runner());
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
        // End only acts while doing, and it stops Runner if Runner is still in progress.
        if (mState == NLDoingState.jsDoing)
        {
            StopAllCoroutines();
            OnEnd();
        }
    }

    public void OnEnd()
    {
        mState = NLDoingState.jsDone;
        // Clearing here means a later Begin parses into an empty list instead of adding to the old
        // items.
        ObjDatas.Clear();

        if (m_DestoryWhenEnd == true)
            GameObject.Destroy(this.gameObject);
    }

    public NLDoingState State
    {
        get { return mState; }
    }

    void Awake()
    {
        mRound = transform.GetComponentInParent<NBRound>();
        if (ObjDatas == null)
            ObjDatas = new List<NBGenaraterObject>();

        NBRoundEggBronPoint[] bps = transform.GetComponentsInChildren<NBRoundEggBronPoint>(true);

        foreach (NBRoundEggBronPoint bp in bps)
        {
            // The true argument includes inactive spawn points as well.
            m_BronPositions.Add(bp.transform);
        }
    }

    private IEnumerator Runner()
    {
        yield return null;

        // With no message, the coroutine stops before any team or generator work.
        if (string.IsNullOrEmpty(m_TeamMessage))
            yield break;

        // Removes "\r\n" pairs and lone "\r" characters before splitting.
        m_TeamMessage = m_TeamMessage.Replace("\r\n", string.Empty);
        m_TeamMessage = m_TeamMessage.Replace("\r", string.Empty);

        // Example: "m_1:h_2" splits into "m_1" and "h_2"; empty pieces are skipped below.
        string[] MemberBHs = m_TeamMessage.Split(':');


        if (MemberBHs != null)
        { 
            foreach (string bh in MemberBHs)
            {
                if (!string.IsNullOrEmpty(bh))
                {
                    // Only the part before the first '_' is used as the prefix, and entries
                    // without '_' are skipped. Example: "m_12" gives prefix "m" and is looked up
                    // as "m_12".
                    string[] KeyTpye = bh.Split('_');
                    if (KeyTpye.Length >= 2 && NResourceManager.Instance != null)
                    {
                        
                        NBGenaraterObject tmp = new NBGenaraterObject();
                        // "m" keys are looked up in the monster table, "h" keys in the hero table.
                        // An entry with another prefix, or a missing monster or hero, still adds an
                        // empty item.
                        if (KeyTpye[0] == "m")
                        {
                            if (NResourceManager.Instance.MonsterDynamicDic.ContainsKey(bh))
                            {
                                tmp.Ref = NResourceManager.Instance.MonsterDynamicDic[bh];
                                tmp.KeyTpye = KeyTpye[0];
                            }

                        }
                        else if (KeyTpye[0] == "h")
                        {
                            if (NResourceManager.Instance.HeroStaticDic.ContainsKey(bh))
                            {
                                tmp.Ref = NResourceManager.Instance.HeroStaticDic[bh];
                                tmp.KeyTpye = KeyTpye[0];
                            }
                        }

                        if (tmp != null)
                        {
                            ObjDatas.Add(tmp);
                        }
                    }     
                }
            }
        }

        // A team is created here only when NBRound passed none.
        if (NBTeamManager.Instance != null&&CurrenCreatTeam==null)
        {
            CurrenCreatTeam = NBTeamManager.Instance.CraeteTeam(string.Empty);
        }

        if (CurrenCreatTeam != null)
        {
            // The default positions are set from the spawn points because AddMembers gives each
            // unit the position with its own index.
            CurrenCreatTeam.transform.position = transform.position;
            CurrenCreatTeam.SetDefaultPos(m_BronPositions.ToArray());
        }

        if (NBGenarater.Instance != null)
        {
            // All parsed items are passed, including empty ones, along with the spawn points, the
            // callback and the delay info.
            NBGenarater.Instance.CreateUnits(ObjDatas.ToArray(),m_BronPositions.ToArray(), TeamMemebersCallBack, m_NeedInfo);
        }

        yield return 0;
    }



    public void TeamMemebersCallBack(List<GameObject> Units)
    {
        // Units are added only when some exist and a team is present. End runs in every case so
        // the round can finish.
        if (Units != null && Units.Count > 0 && CurrenCreatTeam != null)
        {
            CurrenCreatTeam.AddMembers(Units.ToArray());
            CurrenCreatTeam.SetState(NBTeam.TeamState.Ready);
        }
        End();
    }

}
