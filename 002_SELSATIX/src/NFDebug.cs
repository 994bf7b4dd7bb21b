/*
 * An on-screen log console. Log calls are filtered by the Debuging and LogTrancing flags and by a
 * static level threshold. Each accepted message is wrapped in a numbered node and pushed into a
 * static queue, and also added to a static list. OnGUI draws a toggle button, then a toolbar that
 * can clear the queue, pause logging or change the level, then one coloured label per queued node.
 * A coroutine started in Awake drops the oldest queued node every DeletingDuration seconds while
 * logging is on, so entries age off the screen. The queue, list and counter are static, so every
 * instance shares them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("NFrame/Debug")]
public class NFDebug : MonoBehaviour
{
    /// <summary>
    /// Values start at 1, and OnGUI maps each one to a colour and a short tag.
    /// </summary>
    public enum EGDebugType
    {
        dtLog = 1,
        dtWarning = 2,
        dtError = 3,
        dtSuccess = 4,
    }

    /// <summary>
    /// Snapshot of one log entry. The source's name and position are copied when the node is built,
    /// so later moves or renames of the source do not show.
    /// </summary>
    public class EGDebugNode
    {
        public EGDebugType Type;  
        public int Index;
        public string LogString;
        public string ObjName;
        public GameObject From;
        public Vector3 ObjPos;
        public int Lines;
        public int Level;
        public EGDebugNode(int _index, EGDebugType _type, string _log, GameObject _from)
        {
            Index = _index;
            Type = _type;
            LogString = _log;
            From = _from;
            // With a null source the name becomes empty and the position becomes the zero vector,
            // so the node never needs its source again.
            if (From != null)
            {
                ObjName = From.name;
                ObjPos = From.transform.position;
            }else
            {
                ObjName = string.Empty;
                ObjPos = Vector3.zero;
            }
        }

        public override string ToString()
        {
            // For example, index 7, type dtWarning, text "hp" and source "Hero" give
            // "7:[dtWarning]_hp<<Hero".
            return string.Format("{0}:[{1}]_{2}<<{3}", Index.ToString(), Type.ToString(), LogString, ObjName);
        }
    }
    /// <summary>
    /// Debug模式开启
    /// </summary>
    public bool Debuging = false;

    /// <summary>
    /// 是否记录Log
    /// </summary>
    public bool LogTrancing = true;


    /// <summary>
    /// debug等级，大于这个的LOG就不打印了
    /// </summary>
    public static int m_CurrentLevel = 5;

    /// <summary>
    /// Set in Start to a 60x15 button centred at the top edge of the screen.
    /// </summary>
    Rect DebugButtonRect;

    #region 静态成员需要使用的Patch

    /// <summary>
    /// Running index shared by all instances. It goes up once per accepted log and is not reset by
    /// Clear Logs, so indices keep counting.
    /// </summary>
    static int iCOUNT = 0;

    /// <summary>
    /// Seconds between automatic removals of the oldest displayed entry.
    /// </summary>
    public float DeletingDuration = 15.0f;

    static Queue<EGDebugNode> Logs = new Queue<EGDebugNode>();

    static List<EGDebugNode> LogCash = new List<EGDebugNode>();

    List<EGDebugNode> tempCash = new List<EGDebugNode>();
    #endregion

    void Awake()
    {
        StartCoroutine(SyncDeleting());
    }

    /// <summary>
    /// Removes one oldest entry per tick. The tick is skipped while logging is paused or the queue
    /// is empty, so entries stay on screen while paused.
    /// </summary>
    IEnumerator SyncDeleting()
    {
        while (true)
        {
            yield return new WaitForSeconds(DeletingDuration);
            if (!LogTrancing) 
            {
                continue;
            }
            if (Logs.Count < 1)
            {
                continue;
            }

            Logs.Dequeue();
        }
    }

    /// <summary>
    /// 记录Log
    /// </summary>
    /// <param name="logs"></param>
    public void Log(string[] logs)
    {
        // A null or empty array logs nothing.
        if (logs == null || logs.Length < 1)
        {
            return;
        }
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        for (int i = 0; i < logs.Length;i++)
        {
            // Each part is followed by an underscore, so {"a","b"} becomes "a_b_".
            s.AppendFormat("{0}_",logs[i]);
        }
        Log(s.ToString());
    }

    /// <summary>
    /// 记录Log
    /// </summary>
    /// <param name="log"></param>
    public void Log(string log)
    {
        Log(log, null);
    }

    /// <summary>
    /// 记录带来源信息的Log
    /// </summary>
    /// <param name="log">信息</param>
    /// <param name="o">来源</param>
    public void Log(string log,GameObject o)
    {
        // Plain logs use dtLog at level 5, so they show only while m_CurrentLevel is at least 5,
        // which is the default.
        Log(EGDebugType.dtLog, 5, log, o);
    }
        
    public void Log(EGDebugType type,int level, string log, GameObject obj)
    {
        // All three gates must pass. A message rejected here is dropped, not buffered, so anything
        // logged before the console is opened is lost.
        if (!Debuging)
        {
            return;
        }
        if (!LogTrancing)
        {
            return;
        }
        if (level > m_CurrentLevel)
        {
            return;
        }
        // Caps the queue. At 16 entries one is dropped before the new one is added, so the queue
        // holds at most 16.
        if (Logs.Count > 15)
        {
            Logs.Dequeue();
        }
        // The index is read before it is incremented, so the first node gets 0.
        EGDebugNode node = new EGDebugNode(iCOUNT++,type, log,obj);
        Logs.Enqueue(node);
        LogCash.Add(node);

    }

    /// <summary>
    /// Has no upper bound.
    /// </summary>
    public static void MoreDetails()
    {
        m_CurrentLevel++;
    }

    public static void LessDetails()
    {
        // Clamped at 0, where only messages logged at level 0 or below pass.
        m_CurrentLevel--;
        if (m_CurrentLevel < 0)
        {
            m_CurrentLevel = 0;
        }
    }

    void Start()
    {
        DebugButtonRect = new Rect(Screen.width / 2f - 30, 0, 60, 15);
    }

    void OnGUI()
    {
        if (!Debuging)
        {
            // The button shows "V" while the console is closed and "A" while it is open.
            if (GUI.Button(DebugButtonRect, "V"))
            {
                Debuging = true;
            } 
        }else
        {
            if (GUI.Button(DebugButtonRect, "A"))
            {
                Debuging = false;
            }
        }

        if (!Debuging)
        {
            return;
        }

        // The 20-pixel gap keeps the toolbar below the 15-pixel-high toggle button.
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        {
            if (GUILayout.Button("Clear Logs"))
            {
                // Clears only the display queue; the counter and the static list are left as they
                // are.
                Logs.Clear();
            }

            // The button label shows the current state, and clicking it flips LogTrancing.
            if (LogTrancing)
            {
                if (GUILayout.Button("LogTrancing"))
                {
                    LogTrancing = false;
                }
            }
            else
            {
                if (GUILayout.Button("LogStoping"))
                {
                    LogTrancing = true;
                }
            }

            if (GUILayout.Button(" << "))
            {
                LessDetails();
            }
            GUILayout.Label("DBLvl:" + m_CurrentLevel);
            if (GUILayout.Button(" >> "))
            {
                MoreDetails();
            }
        }
        GUILayout.EndHorizontal();

        foreach (EGDebugNode each in Logs)
        {
            string DebugTipType = string.Empty;
            Color logColor = Color.white;
            // Unknown types fall through to white with an empty tag.
            switch (each.Type)
            { 
                case EGDebugType.dtLog :
                    logColor = Color.cyan;
                    DebugTipType = "Log ";
                    break;
                case EGDebugType.dtWarning :
                    logColor = Color.yellow;
                    DebugTipType = "warn";
                    break;
                case EGDebugType.dtError :
                    logColor = Color.red;
                    DebugTipType = "ERR";
                    break;
                case EGDebugType.dtSuccess :
                    logColor = Color.green;
                    DebugTipType = "O  K";
                    break;
                default :
                    break;
            }
            // GUI.color stays in effect for the following labels, so it is reset to white after
            // the loop to avoid tinting other GUI.
            GUI.color = logColor;
            // The line reads as the tag, the source name, "<<<" and then the message.
            string _log = "[" + DebugTipType + "]:";
            if (each.From != null && each.From.activeSelf)
            {
                _log += each.ObjName+"<<<" + each.LogString;
            }
            else
            {
                _log += each.ObjName + "<<<" + each.LogString;
            }
            // D3 pads the index to three digits, so 7 becomes "007".
            GUILayout.Label(each.Index.ToString("D3") + "  :" +_log);
        }

        GUI.color = Color.white;
    }




}
