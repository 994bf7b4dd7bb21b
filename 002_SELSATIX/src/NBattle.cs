/*
 * Runs a battle as a series of monster waves. SetMonsterConfig queues the wave configs, and Init
 * starts the setup coroutine. That coroutine builds the hero team once and the monster team for
 * the next wave, waits until every unit under NFUnitManager is ready, starts the battle, then
 * sends the monsters and afterwards the heroes into the fight. OnBattleEnd either restarts Init
 * for the next wave after a win or routes to the result screen, the defeat return or a boss death
 * sequence, and BattleEnd and HandleMessage finish that routing through BattleEndState. Later
 * waves are hidden behind a mask that OnBattleStart removes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

/// <summary>
/// 战斗抽象类
/// config的抽象
/// </summary>
public class NBattle : NMessageObject
{
    public NBTeamManager m_TeamManager;
    public NBTeamCreater m_HeroCreater;
    public NBTeamCreater m_MonsterCreater;

    /// <summary>
    /// Remaining wave configs, one entry per wave; null when SetMonsterConfig was never given a
    /// config.
    /// </summary>
    private Queue<string> m_MonstList;
    /// <summary>
    /// True while a follow-up wave is being set up; it makes Init show the mask first and
    /// OnBattleStart hide it.
    /// </summary>
    private bool m_NotFirstWave;

    public enum BattleState
    {
        Init,
        Normal,
        End,
    }

    //-------------------------------
    public AudioClip BattleWinClip;
    public Transform BattleMapNode;
    public BattleState m_State;

    private BattleMapdata CurrentUseBattleMapPrefab;
    public BattleMapdata CurMapdata;
    public BattleEndState mBattleEndState;

    public enum BattleEndState
    {
        PlayeBossAMState,
        OpenBattleResult,
        End,
        AttackWin = PlayeBossAMState    // NBattle sends L = 0 with the boss-end message (11306)
    }

    public TPBossUnitDeadData BossData;

    private string UseSceneName = string.Empty;
    private string WhoApplyBattle = string.Empty;

    public void SetHeroConfig(string _Config)
    {
        if (m_HeroCreater != null && !string.IsNullOrEmpty(_Config)) { m_HeroCreater.m_TeamConfig = _Config; }
    }

    public void SetMonsterConfig(string _Config)
    {
        if (!string.IsNullOrEmpty(_Config))
        {
            if (m_MonstList == null) { m_MonstList = new Queue<string>(); }
            // Waves are separated by ':', so "w1:w2" queues two waves and empty segments as in
            // "w1::w2" are skipped; repeated calls append to the same queue.
            string[] _Datas = _Config.Split(':');
            foreach (string m_Elemeng in _Datas)
            {
                if (!string.IsNullOrEmpty(m_Elemeng)) { m_MonstList.Enqueue(m_Elemeng); }
            }
        }
    }

    public void Init(string _UseScene, string _WhoCall)
    {
        UseSceneName = _UseScene;
        WhoApplyBattle = _WhoCall;
        // For a later wave the coroutine starts only from the mask's callback, OnMaskShow.
        if (m_NotFirstWave) { NFrame.ShowSimpleMask(OnMaskShow); }
        else { StartCoroutine(__Init()); }
    }

    public void CreatBattleMap()
    {
    }

    private void OnMaskShow() 
    {
        StartCoroutine(__Init());
    }

    private IEnumerator __Init()
    {
        m_State = BattleState.Init;
        m_TeamManager.Init();
        // The hero team is built only while the creater has no team, so later waves keep the
        // heroes from the first one.
        if (m_HeroCreater != null && m_HeroCreater.Team == null)
        {
            m_HeroCreater.Init();
            while (!m_HeroCreater.IsFinish()) { yield return null; }

            m_TeamManager.m_HeroTeam = m_HeroCreater.Team;
        }

        if (m_MonsterCreater != null)
        {
            if (m_MonsterCreater.Team != null) { m_MonsterCreater.Team.Clear(); }
    
            // Each pass consumes the next wave config from the queue before the egg is started.
            if (m_MonstList != null) { m_MonsterCreater.m_TeamConfig = m_MonstList.Dequeue(); }
            m_MonsterCreater.Init();
            while (!m_MonsterCreater.IsFinish()) { yield return null; }
        }

        yield return null;

        if (NFUnitManager.Instance != null)
        {
            List<NUnit> Units = new List<NUnit>();
            NFUnitManager.Instance.gameObject.GetComponentsInChildren<NUnit>(Units);

            if (Units != null && Units.Count > 0)
            {
                // Polls once a frame until IsReady holds for every unit collected at this moment;
                // units added later are not checked.
                bool AllReady = false;
                while (!AllReady)
                {
                    yield return null;
                    AllReady = true;
                    foreach (NUnit _token in Units)
                    {
                        if (!_token.IsReady()) { AllReady = false; }
                    }
                }
            }
        }

        yield return null;

		//调用战斗开始。
        OnBattleStart();

        yield return null;

        // Monsters are readied before the team message and the 0.4 second wait, so the heroes
        // start last.
        MakeUnitFight_Monster();

        //设置英雄队伍
        NFrame.AddMessage((int)MsgID.BattleInitTeamMessage, "Battle", IDALL, 0, 0, m_HeroCreater.Team);
        yield return new WaitForSeconds(0.4f);
        m_State = BattleState.Normal;

        //调用英雄出战（角色动作与战斗开始。）
        MakeUnitFight_Hero();
    }

    public void OnNormal()
    { 
    }

    public void OnBattleStart()
    {
        NFrame.MessagePool.Add((int)MsgID.BattleStart, "Battle", IDALL, 0, 0, null);

        if (m_TeamManager != null) { m_TeamManager.OnBattleStart(); }

        //设置所有战斗单位的SearchManager内的敌方阵营
        if (m_HeroCreater != null && m_MonsterCreater != null)
        {
            // Each team is told the other is its opponent, which needs both teams already created
            // by __Init.
            m_HeroCreater.Team.SetOpponentTeam(m_MonsterCreater.Team);
            m_MonsterCreater.Team.SetOpponentTeam(m_HeroCreater.Team);
        }


        if (m_NotFirstWave) { NFrame.HideSimpleMask(null); }
    }

    /// <summary>
    /// 让英雄队伍出击
    /// </summary>
    private void MakeUnitFight_Hero()
    {
        if (m_HeroCreater != null) { m_HeroCreater.Team.OnTeamReady(); }
    }

    /// <summary>
    /// 让怪物队伍开始战斗
    /// </summary>
    private void MakeUnitFight_Monster()
    {
        if (m_MonsterCreater != null) { m_MonsterCreater.Team.OnTeamReady(); }
    }

    public void OnFightEnd()
    {

    }

    public bool CheckBattleEnd()
    {
        if (m_TeamManager == null) { return false; }
        // Returns true whenever a team manager exists; it does not look at the units.
        return true;
    }
//----------------

    public void OnBattleEnd(bool _Succeed)
    {
        NFrame.AudioManager.StopBGMAudio();
        m_State = BattleState.End;

        NFrame.AddMessage((int)MsgID.BattleEnd, "NBattle", IDALL, 0, 0, null);
        if (m_TeamManager != null) { m_TeamManager.OnBattleEnd(); }

        // After a win, remaining waves restart Init immediately, and the end-of-battle handling
        // below still runs for this wave. A loss drops any remaining waves.
        if (m_MonstList != null)
        {
            // Example: with two waves queued and the first won, one wave is left, so Init runs
            // again for the second.
            if (_Succeed && m_MonstList.Count > 0)
            {
                m_NotFirstWave = true;
                Init(UseSceneName, WhoApplyBattle);
            }
            else { m_NotFirstWave = false; m_MonstList.Clear(); }
        }
        else { m_NotFirstWave = false; }

       //如果处于Boss世界，特殊处理，先让Boss播放结束动画
        if (NFrame.SceneManager.GetCurrentScene() != NFSceneManager.SceneNameMacro.sc_BossShow)
        {
            // Reached only outside the boss scene, where a win opens the result view through
            // BattleEnd and a loss sends the team back home; in the boss scene the boss death
            // message goes out with BossData instead.
            if (_Succeed)
            {
                //胜利
                SetBattleEndState(BattleEndState.OpenBattleResult);
                NGameDataCollector.AddLog("BATTLE_WIN_TIMES", string.Empty, 1);
                BattleEnd();
            }
            else
            {
                //失败
                NGameDataCollector.AddLog("BATTLE_LOSE_TIMES", string.Empty, 1);
                NFrame.Account.Role.TeamDeadBackFortress(false);
                NHexagonMapManager.Instance.BackHome(1);
            }
        }
        else
        {
            //播放Boss死亡镜头
            NFrame.AddMessage((int)MsgID.BattleEndPlayBossAMMessage, "NBattle", IDALL, 0, 0, BossData);
        }
    }

    public void OpenBattleResultView()
    {
        // The current wave's monster config is sent along with the hero units and also logged as
        // killed monsters.
        string m_MonstList = m_MonsterCreater.m_TeamConfig;
        NUnit[] m_NUnits = m_TeamManager.m_HeroTeam.GetNUnitList();
        BattleResultMsg m_Data = new BattleResultMsg();
        m_Data.mMonsterConfig = m_MonstList;
        m_Data.unitList = m_NUnits;
        NFrame.AddMessage((int)MsgID.OpenBattleResultMessage, "NBattle", IDALL, 0, 0, m_Data);

        NGameDataCollector.AddLog("KILLED_MONSTER", m_MonstList, 1);
    }

    public void SetBattleEndState(BattleEndState _battleEndState)
    {
        mBattleEndState = _battleEndState;
    }

    public void BattleEnd()
    {
        // PlayeBossAMState and AttackWin are the same value, so both re-send the boss death
        // message.
        if (mBattleEndState == BattleEndState.PlayeBossAMState)
        {
            //播放动画方式死亡
            string m_MonstList = m_MonsterCreater.m_TeamConfig;
            NFrame.AddMessage((int)MsgID.BattleEndPlayBossAMMessage, "NBattle", IDALL, 0, 0, BossData);
        }
        else if (mBattleEndState == BattleEndState.OpenBattleResult)
        {
            NFrame.Play2DAudio(BattleWinClip);
            //打开结算界面
            OpenBattleResultView();
        }
        else if (mBattleEndState == BattleEndState.End)
        {
            //普通模式
            string _to = WhoApplyBattle + ":1";
            // The caller id gets ":1" appended, so a battle applied for by "X" enters the world
            // map with "X:1"; the kept boss object is destroyed afterwards.
            TPWorldGameManager.EnterWorldMap(_to);
            if (BossData != null)
            {
                UnityEngine.Object.Destroy(BossData.gameObject);
                BossData = null;
            }
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages that the base class rejects are not handled here, and false is passed back.
        if (!base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        { return false; }

        switch (_MessageID)
        {
            case (int)MsgID.RaidCommond:
                OnRaidCommond(_L);
                break;
            case (int)MsgID.UnitDead:
                // On any unit's death the hero team drops its dead members.
                m_TeamManager.m_HeroTeam.ClearDeadTeamMembers();
                break;
            case (int)MsgID.BattleEndPlayBoss:
                // The L value is cast straight to BattleEndState: 0 plays the boss animation, 1
                // opens the result view and 2 goes back to the world map.
                SetBattleEndState((BattleEndState)_L);
                BattleEnd();
                break;
            case (int)MsgID.BossDeadCarryRoleMessage:
                // The boss data is only stored here; it is used later when the boss death message
                // is sent or when the End branch destroys its object.
                BossData = (TPBossUnitDeadData)_Data;
                break;
        }
        return true;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        // These four IDs are the ones HandleMessage acts on.
        _ListOfID.Add((int)MsgID.RaidCommond);
        _ListOfID.Add((int)MsgID.UnitDead);
        _ListOfID.Add((int)MsgID.BattleEndPlayBoss);
        _ListOfID.Add((int)MsgID.BossDeadCarryRoleMessage);
    }

    public void OnRaidCommond(int _Code)
    {
        switch (_Code)
        {
            // Check and Speed150 are accepted but do nothing here.
            case TPBattleController.RaidCommond_Check: break;
            case TPBattleController.RaidCommond_Speed150: break;
            case TPBattleController.RaidCommond_StopAttack: StopAttack(); break;
            case TPBattleController.RaidCommond_ContinueAttack: ContinueAttack(); break;
        }
    }

    private void StopAttack()
    {
        // BroadcastMessage reaches every object under the unit manager, and DontRequireReceiver
        // lets objects without a PauseAI method pass without an error.
        if (NFUnitManager.Instance != null) { NFUnitManager.Instance.gameObject.BroadcastMessage("PauseAI", SendMessageOptions.DontRequireReceiver);  }
    }

    private void ContinueAttack()
    {
        if (NFUnitManager.Instance != null) { NFUnitManager.Instance.gameObject.BroadcastMessage("ResumAI", SendMessageOptions.DontRequireReceiver); }
    }
}
