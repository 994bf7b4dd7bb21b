/*
 * On a pointer hit with the hero within m_MinDistance, it opens the talk of the NPC task found on
 * this object or a parent. It then plays the talk action on the hero's unit and, if present, on
 * this NPC's unit.
 */
using UnityEngine;

public class TT_PointerMSGTest : MonoBehaviour {

    public Transform m_Hero;//玩家

    public NAType m_TalkAction;//NPC说话的Action

    public NPC_Option CurentOption;

    int HeroState;

    public TP_MainCityNpcTask m_CurrentTask = null;

    //用于判定触发距离
    public float m_MinDistance = 1f;

	// Use this for initialization
	void Start () 
    {
        // GetComponentInParent also searches this object itself.
        m_CurrentTask = GetComponentInParent<TP_MainCityNpcTask>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 点中的消息
    /// </summary>
    public void OnPointHit()
    {
        if (m_Hero == null)
        {
            return;
        }
        // For example, a hero 1.5 away with the default 1 is ignored.
        if (Vector3.Magnitude(m_Hero.position - transform.position) > m_MinDistance)
        {
            return;
        }

        // Stored with -1 when the key is absent; nothing in this class reads it afterwards.
        HeroState = PlayerPrefs.GetInt("HeroBattleRes", -1);

        //如果有正在进行的任务，打开他，并触发任务
        if (m_CurrentTask != null)
        {
            m_CurrentTask.OnOpenTaskTalk();
        }
        //主角播放对话动作
        NUnit player = m_Hero.GetComponent<NUnit>();
        if (player != null)
        {
            player.AM.Play(m_TalkAction);
        }
        NUnit npc = GetComponent<NUnit>();
        if (npc!=null)
        {
            if (npc.AM != null)
            {
                npc.AM.Play(m_TalkAction);
            }
        }
    }


    /// <summary>
    /// Empty body, so task triggers currently have no effect here.
    /// </summary>
    public void OnTaskIsTriger(TP_MainCityNpcTask.TaskData Data)
    {
        
    }
}
