/*
 * Switches the world scene between two sub-scenes, the hex world map (index 0) and the battle
 * field (index 1), by opening one root and closing the other. Init runs the hex map's own setup
 * step by step before showing the map. EnterSubScene records the index that OnEnterCurrentScene
 * then acts on, and after the swap a simple mask covers the screen until the active root reports
 * InitFinish. The static EnterBattle and EnterWorldMap work through the first instance to wake and
 * do nothing before Awake has set it.
 */
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using System.Collections;

/// <summary>
/// 基础的世界场景管理器,用于管理场景的切换/初始化/加载
/// </summary>
public class TPWorldGameManager : NFSLocalSceneManager
{
    #region    场景内部物件

    // 世界地图
    public TPWorld_Map      m_WorldMapRoot;

    // 战斗场景
    public TPWorld_Battle   m_BattleFieldRoot;

    #endregion

    // 唯一实例
    static TPWorldGameManager m_Instance;
	public TPWorldGameManager Instance { get { return   m_Instance; } }

    // 当前场景
    int m_CurrentScene;

	#region	MonoBehaviour
    public void Awake()
    {
        // Only the first instance to wake is kept; later ones leave m_Instance unchanged.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }
	#endregion

	public override IEnumerator<int> Init()
    {
        m_CurrentScene = 0;
        yield return 0;

        // After one yield, returns early when no map root is set, which leaves the battle root as
        // it was.
        if (m_WorldMapRoot == null)
        {
            yield break;
        }

        // 初始化事件管理
        IEnumerator IEN = m_WorldMapRoot.m_HexagonMap.Init();
        // Steps the hex map's Init iterator to its end, yielding one frame per step, so the map
        // opens only after its setup has finished.
        while (IEN.MoveNext())
        { 
            yield return 0;   
        }

        if (m_WorldMapRoot != null)
        {
            m_WorldMapRoot.Open();
        }
        if (m_BattleFieldRoot != null)
        {
            m_BattleFieldRoot.Close();
        }
	}

    public override bool EnterSubScene(int _Index)
    {
        // Only 0 (map) and 1 (battle) are accepted; any other index leaves m_CurrentScene
        // unchanged and returns false.
        if (_Index > 1 || _Index < 0)
        {
            return false;
        }
        m_CurrentScene = _Index;
        return true;
    }
    public override void OnEnterCurrentScene()
    {
        if (m_CurrentScene == 0)
        {
            if (m_WorldMapRoot != null)
            {
                m_WorldMapRoot.Open();
            }
            if (m_BattleFieldRoot != null)
            {
                m_BattleFieldRoot.Close();
            }
        }
        else if (m_CurrentScene == 1)
        {
            if (m_WorldMapRoot != null)
            {
                m_WorldMapRoot.Close();
            }
            if (m_BattleFieldRoot != null)
            {
                m_BattleFieldRoot.Open();
            }
        }
        NFrame.ShowSimpleMask(OnShowSimpleMaskFinish);
    }
    public void OnShowSimpleMaskFinish()
    {
        if (m_CurrentScene == 0)
        {
            if (m_WorldMapRoot != null && !m_WorldMapRoot.InitFinish())
            {
                // Defers hiding the mask until the active root reports ready.
                StartCoroutine(WaitForCurrentReady());
                return;
            }
        }
        else if (m_CurrentScene == 1)
        {
            if (m_BattleFieldRoot != null && !m_BattleFieldRoot.InitFinish())
            {
                StartCoroutine(WaitForCurrentReady());
                return;
            }
        }
        NFrame.HideSimpleMask(null);
    }

    IEnumerator WaitForCurrentReady()
    {
        yield return null;
        while(true)
        {
            if (m_CurrentScene == 0)
            {
                if (m_WorldMapRoot != null && m_WorldMapRoot.InitFinish())
                {
                    break;
                }
            }
            else if (m_CurrentScene == 1)
            {
                if (m_BattleFieldRoot != null && m_BattleFieldRoot.InitFinish())
                {
                    break;
                }
            }
            yield return null;
        }
        NFrame.HideSimpleMask(null);
    }

	public override void OnLevelLastScene()
	{
		base.OnLevelLastScene();
	}
	public override void OnLevelLoadFinish()
	{
		base.OnLevelLoadFinish();
	}

    public static void EnterBattle(string _Config)
    {
        if (m_Instance == null)
        {
            return;
        }
        // If SetBattleConfig rejects the config, the scene stays on the map and the map's event
        // manager receives an empty message instead.
        if (m_Instance.m_BattleFieldRoot.SetBattleConfig(_Config))
        {
            NFrame.SwitchSceneInLevel(1);
        }
        else
        {
            m_Instance.m_WorldMapRoot.SetMsg(string.Empty);
        }
    }

    public static void EnterWorldMap(string _Msg)
    {
        if (m_Instance == null)
        {
            return;
        }
        m_Instance.m_WorldMapRoot.SetMsg(_Msg);
        NFrame.SwitchSceneInLevel(0);
    }
}
