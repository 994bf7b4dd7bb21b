/*
 * Battle scene root that holds a camera, which Open and Close toggle, and the battle config that
 * Open feeds into the battle. SetBattleConfig must run first, because Open passes the stored scene
 * and apply strings to m_Battle.Init.
 */
using UnityEngine;

public class TPWorld_Battle : MonoBehaviour
{
    public GameObject m_Camera;
    public NBattle m_Battle;
    [SerializeField]
    string m_CurrentMonsterConfig = string.Empty;
    string m_CurrentScene = string.Empty;
    string m_CurrentApply = string.Empty;

    public bool SetBattleConfig(string _Config)
    {
        if (SELSATIX.U3D.Frame.NFrame.SceneManager.GetCurrentScene() == SELSATIX.U3D.Frame.NFSceneManager.SceneNameMacro.sc_BossShow)
        {
            return true;
        }
        // Expects "scene:apply#monster"; for example, "S1:A2#M3" gives scene S1, apply A2 and
        // monster M3. Any other shape returns false and keeps the previous values.
        string[] Config = _Config.Split('#');
        if (Config.Length == 2)
        {
            string[] RealConfig = Config[0].Split(':');
            if (RealConfig.Length != 2)
            {
                return false;
            }
            m_CurrentScene = RealConfig[0];
            m_CurrentApply = RealConfig[1];
            m_CurrentMonsterConfig = Config[1];
            return true;
        }
        return false;
    }

    public void Open()
    {
        if (m_Camera != null)
        {
            m_Camera.SetActive(true);
        }
        
        string Hero = string.Empty;
        if (SELSATIX.U3D.Frame.NFrame.Account != null && SELSATIX.U3D.Frame.NFrame.Account.Role!= null)
        {
            foreach (NHeroBaseData item in SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero.Values)
            {
                for (int i = 0; i < item.m_Count; i++)
                {
                    // Repeats each hero symbol m_Count times, each followed by a colon; counts 2
                    // and 1 give "a:a:b:". With no account or role the string stays empty.
                    Hero += item.m_DataSource.hero_symbol + ":";
                }
            }
        }
        
        string Monster = m_CurrentMonsterConfig;
        
        m_Battle.SetHeroConfig(Hero);
        m_Battle.SetMonsterConfig(Monster);
        m_Battle.Init(m_CurrentScene, m_CurrentApply);
    }

    public void Close()
    {
        if (m_Camera != null)
        {
            m_Camera.SetActive(false);
        }
    }

    public bool InitFinish()
    {
        if (m_Battle == null)
        {
            return true;
        }
        // Relies on enum order: any state at or past bsFighting counts as ready.
        return (int)m_Battle.m_State >= (int)BDBattleState.bsFighting;
    }
}
