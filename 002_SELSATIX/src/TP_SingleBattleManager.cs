/*
 * Holds a single battle's scene settings, such as hero prefabs, born points and the camera
 * manager, joins the message system through its base class, and applies temporary global time
 * scales that Update restores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TP_SingleBattleManager : NMessageObject
{
    [System.Serializable]
    public class UnitPrefabData
    {
        public NUnit Prefab;
        public string AtributeData;
        public int Num;
    }

    public string Line = "=======================================";

    private static TP_SingleBattleManager m_Instance;
    public static TP_SingleBattleManager Instance
    {
        get { return m_Instance; }
    }

    public NBattle_Old m_NBattle;
    public TP_SingleBattleBornPoint BornPoint;
    public NBMapConfig HerosConfig;
    public List<UnitPrefabData> HeroPrefabs;
    public float m_ShowDelay = 2f;
    public float m_StartDelay = 3f;
    private float m_StartTimeScale;
    private bool m_TimeScaling;

    public int m_LeaderIndex = 0;
    public NCameraManager CM;
    public TP_SingleBattle_CmdSystem CurrentCmd;
    public List<NUnit> Heros;
    public NBattle_Old CurrentBattle;

    void Awake()
    {
    }

    IEnumerator LoadPrefab()
    {
        HeroPrefabs.Clear();
        yield return 0;
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Returns true when the base accepts the message; no IDs get extra handling here.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            int callid = _MessageID;
            switch (callid)
            {
                default:
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        // Registers only the IDs the base class adds.
        base.InterestAdd(ref _ListOfID);
    }

    public void SetTimeScale(float _Scale, float _Duration)
    {
        if (_Duration < 0.01f)
            return;
        m_TimeScaling = true;
        // The end moment is kept in real time, so the wait is not stretched by the new scale; a
        // duration under 0.01 s is ignored, and a new call replaces the running one.
        m_StartTimeScale = Time.realtimeSinceStartup + _Duration;
        Time.timeScale = _Scale;
    }
    public void Update()
    {
        if (m_TimeScaling)
        {
            // Once real time passes the stored moment the scale returns to exactly 1, not to the
            // value it had before the change.
            if ((Time.realtimeSinceStartup - m_StartTimeScale) > 0)
            {
                Time.timeScale = 1f;
                m_TimeScaling = false;
            }
        }
    }
}
