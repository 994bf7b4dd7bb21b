// Stand-in for GameCenterManager, the Game Center sign-in service: not rebuilt. Start signs a
// local player in at once; achievement progress is accepted and the last value kept per id.
using System.Collections.Generic;

public class GameCenterManager
{
    private static GameCenterManager s_Instance;

    private bool m_Authenticated;
    private Dictionary<string, double> m_Progress = new Dictionary<string, double>();

    public static GameCenterManager GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new GameCenterManager();
        }
        return s_Instance;
    }

    public bool GetLocalUserAuthentState
    {
        get { return m_Authenticated; }
    }

    /// <summary>
    /// The last progress reported for each achievement id (for tests).
    /// </summary>
    public Dictionary<string, double> ReportedProgress
    {
        get { return m_Progress; }
    }

    public void Start()
    {
        m_Authenticated = true;
    }

    public void ReportProgress(string achievementId, double percent)
    {
        if (achievementId == null)
        {
            return;
        }
        m_Progress[achievementId] = percent;
    }
}
