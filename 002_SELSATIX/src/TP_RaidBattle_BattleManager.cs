/*
 * Coordinates a raid battle as a scene singleton: StartBattle prepares the current zone and starts
 * damage collection, and the zone calls EndBattle back when it finishes, which silences the
 * background audio and stops collection. It also tracks the boss's active warning skill by
 * watching its action type in a coroutine, and applies a temporary global time scale that Update
 * restores after a span of real time.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame.NDBM;

public class TP_RaidBattle_BattleManager : MonoBehaviour
{
    public TP_RaidBattle_BattleZone m_CurrentBattle;
    public NDBM_Manager m_DBMManager;

    public GameObject m_LeaderSign;
    public NMountType m_LeaderSignMont = NMountType.mtCenter;
    public static TP_RaidBattle_BattleManager Instance;
    public AudioSource BackSceneAudioController;
    public GameObject CameraMask;
    #region DBM
    NAType m_BossCurrentDMBSkill;

    #endregion

    public NBMapConfig DataConfig;

    void Awake()
    {
        // The zone and raid positions read this static Instance; a later Awake replaces it.
        Instance = this;
        if (DataConfig == null)
            DataConfig = new NBMapConfig();
    }

    public void StartBattle()
    {
        if(m_CurrentBattle != null)
            m_CurrentBattle.Prepare();
        TP_RaidBattle_DataCollector.StartBattle();
    }

    public void EndBattle(TP_RaidBattle_BattleZone _BZ, int _Res)
    {
        // Ends reported by any zone other than m_CurrentBattle are ignored.
        if (_BZ != m_CurrentBattle)
            return;
        if (BackSceneAudioController != null)
            BackSceneAudioController.gameObject.SetActive(false);

        TP_RaidBattle_DataCollector.EndBattle();
    }

    public void AddDBMData(int _Type, Vector3 _FoucsPos, float _P1, float _P2, float _ShowDuration)
    {
        if (m_DBMManager != null)
            m_DBMManager.AddDBMData(_Type, _FoucsPos, _P1, _P2, _ShowDuration, gameObject, gameObject);
    }

    public void OnBossUseDMBSkill(NAType _Type)
    {
        if (m_CurrentBattle == null)
            return;
        if (m_CurrentBattle.m_BossPos == null)
            return;
        if (m_CurrentBattle.m_BossPos.m_Boss == null)
            return;
        bool needWatch = false;
        // A watcher starts only when none is running; a call during a watched skill just swaps the
        // skill being compared.
        if (m_BossCurrentDMBSkill == NAType.atNone)
            needWatch = true;
        m_BossCurrentDMBSkill = _Type;
        if (needWatch)
            StartCoroutine(SuperviseBossSkill());

    }

    IEnumerator SuperviseBossSkill()
    {
        yield return null;
        NUnit Boss = m_CurrentBattle.m_BossPos.m_Boss;
        // Polls every frame until the boss's current action type no longer equals the stored
        // skill, then resets the warning to atNone.
        while (Boss.AM.CurrentType == m_BossCurrentDMBSkill)
            yield return null;
        m_BossCurrentDMBSkill = NAType.atNone;
    }

    public bool HasBossSkillWaring()
    {
        if (m_DBMManager == null)
            return false;
        return m_BossCurrentDMBSkill != NAType.atNone;
    }

    private float m_StartTimeScale;
    private bool m_TimeScaling;
    public void SetTimeScale(float _Scale, float _Duration)
    {
        if (_Duration < 0.01f)
            return;
        m_TimeScaling = true;
        // The end moment is stored in real time, so the wait is not stretched by the new scale;
        // e.g. scale 0.2 for 1 s restores scale 1 one real second later. A new call replaces both
        // scale and end time.
        m_StartTimeScale = Time.realtimeSinceStartup + _Duration;
        Time.timeScale = _Scale;
    }
    public void Update()
    {
        if (m_TimeScaling)
        {
            if ((Time.realtimeSinceStartup - m_StartTimeScale) > 0)
            {
                Time.timeScale = 1f;
                m_TimeScaling = false;
            }
        }
    }
}
