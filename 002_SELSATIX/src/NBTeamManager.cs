/*
 * Creates and tracks squads for a battle. CraeteTeam builds a team from the prefab, or from a bare
 * object when no prefab is set. It then parents the team here, lists it in m_TeamList and
 * initializes its router. Teams report here when a fight finishes: a hero win either readies the
 * hero team for the next fight or ends the battle as won, and in both cases the defeated team is
 * removed. When any other team wins, the battle ends as lost if the hero team has no living
 * member. Team events run as coroutines against the hero team.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小队管理器
/// </summary>
public class NBTeamManager : MonoBehaviour {


    /// <summary>
    /// 记录当前战斗管理器.
    /// </summary>
    public NBattle m_BattleManager;
    /// <summary>
    /// 玩家队伍.
    /// </summary>
    public NBTeam m_HeroTeam;
    /// <summary>
    /// 注册到小队管理器的小队.
    /// </summary>
    public List<NBTeam> m_TeamList;
    /// <summary>
    /// 小队所在层名.
    /// </summary>
    public int m_TeamLayer;
    /// <summary>
    /// 小队预制件.
    /// </summary>
    public NBTeam m_TeamPrefab;

    // 外部访问接口
    private static NBTeamManager m_Instance;
    public static NBTeamManager Instance
    {
        get { return m_Instance; }
    }

    private void Awake()
    {
        // The first manager to wake keeps the instance; later ones do not replace it.
        if (m_Instance == null)
            m_Instance = this;
    }


    /// <summary>
    /// 初始化小队管理器.获取父节点.
    /// </summary>
    public void Init()
    {
        // m_BattleManager must be set before OnTeamFinishFight uses it, either in the Inspector or
        // through this call.
        if (m_BattleManager == null)
            m_BattleManager = transform.GetComponentInParent<NBattle>();
    }

    public void OnBattleStart()
    {
    }


    /// <summary>
    /// 加载小队
    /// </summary>
    /// <param name="_TeamInfo">小队要巡逻的信息，寻路点列表</param>
    /// <returns></returns>
    public NBTeam CraeteTeam(string _TeamInfo)
    {
        NBTeam m_Team = null;

        if (m_TeamPrefab == null)     // 为了测试需求
        {
            GameObject tmp = new GameObject();
            m_Team = tmp.AddComponent<NBTeam>();
        }
        else
            m_Team = Instantiate(m_TeamPrefab) as NBTeam;

        // Only the team's root object is put on m_TeamLayer.
        m_Team.gameObject.layer = m_TeamLayer;
        m_Team.transform.SetParent(transform);
        // m_TeamList must already exist, since it is only appended to here.
        m_TeamList.Add(m_Team);

        // The router is loaded before m_Manager is set, so Init cannot reach the manager through
        // that field.
        m_Team.Init(_TeamInfo);
        m_Team.m_Manager = this;

        return m_Team;
    }


    public void OnTeamFinishFight(NBTeam _Winer, NBTeam _Loser)
    {
        if (_Winer == m_HeroTeam)
        {
            // The hero team returns to Ready to wait for another fight, unless the battle manager
            // reports that the battle is over.
            if (!m_BattleManager.CheckBattleEnd())
            {
                m_HeroTeam.SetState(NBTeam.TeamState.Ready);
            }
            else
                m_BattleManager.OnBattleEnd(true);

            // The loser is removed whether or not the battle ended.
            RemoveTeam(_Loser);
        }
        else
        {
            // CheckMember also moves a wiped-out hero team to End.
            if (m_HeroTeam != null && !m_HeroTeam.CheckMember())
            {
                m_BattleManager.OnBattleEnd(false);
            }
        }
    }

    public void OnTeamEvent(NBTeamEvent _TeamEvent)
    {
        if (_TeamEvent == null)
            return;

        // Every event is aimed at the hero team.
        _TeamEvent.m_TargetTeam = m_HeroTeam;
        StartCoroutine(_TeamEvent.GetRunner());
    }

    /// <summary>
    /// 收到战斗结束消息后对小队管理进行操作
    /// </summary>
    public void OnBattleEnd()
    {
        foreach (NBTeam team in m_TeamList)
        {
            // Every registered team is reset, including teams that are not the hero team.
            team.ResetTeam();
        }
    }

    private void RemoveTeam(NBTeam _Team)
    {
        if (_Team != null)
        {
            //将计分队员的对象释放
            _Team.Clear();
            
            //从队伍的队列中移除该条记录，以至于战斗管理器不记录该队伍
            if (m_TeamList.Contains(_Team))
                m_TeamList.Remove(_Team);

            // The team is hidden at once, and its object is destroyed one second later.
            _Team.gameObject.SetActive(false);

            //将该队伍对象释放掉
            Object.Destroy(_Team.gameObject, 1f);
        }
    }

}
