// Stand-in for iTween (the Hashtable-driven tweening library): MoveTo along a path, RotateBy,
// ScaleTo, Hash and the gizmo helpers the project calls. Like iTween, each tween is a component on
// the moved object, advanced by its Update on scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        linear
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        MoveTo,
        RotateBy,
        ScaleTo
    }

    /// <summary>
    /// This value is fixed here, while iTween reads a "lookahead" key for orienttopath (default
    /// 0.05); this stub ignores that key.
    /// </summary>
    private const float LookAhead = 0.05f;

    private Kind m_Kind;
    private Hashtable m_Args;
    private float m_Time;
    private float m_Delay;
    private EaseType m_EaseType;
    private LoopType m_LoopType;
    private bool m_IsLocal;
    private bool m_OrientToPath;

    private Vector3[] m_Points;
    private Vector3 m_From;
    private Vector3 m_To;
    private Quaternion m_FromRotation;

    private bool m_Begun;
    private bool m_Running;
    private bool m_Reverse;
    private float m_Waited;
    private float m_Elapsed;

    /// <summary>
    /// Builds the argument table from name, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    /// <summary>
    /// Moves along "path" (Transform[] or Vector3[]) in a smooth curve through its points, from the
    /// current position first unless "movetopath" is false. "time" or "speed", "islocal",
    /// "orienttopath", "delay", "easetype", "looptype", "onupdate"/"oncomplete" (+"target").
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    /// <summary>
    /// Turns by "amount" or "x", "y", "z", counted in whole turns, about the object's own axes.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateBy);
    }

    /// <summary>
    /// Scales to "scale" or "x", "y", "z".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleTo);
    }

    /// <summary>
    /// Gizmo: straight lines through the points.
    /// </summary>
    public static void DrawLine(Transform[] line, Color color)
    {
        Gizmos.color = color;
        for (int i = 0; i < line.Length - 1; i++)
        {
            Gizmos.DrawLine(line[i].position, line[i + 1].position);
        }
    }

    /// <summary>
    /// Gizmo: the curve MoveTo follows through the points.
    /// </summary>
    public static void DrawPath(Transform[] path, Color color)
    {
        if (path.Length < 2)
        {
            return;
        }
        Vector3[] points = ControlPoints(Positions(path));
        Gizmos.color = color;
        int steps = path.Length * 20;
        Vector3 prev = Interp(points, 0f);
        for (int i = 1; i <= steps; i++)
        {
            Vector3 next = Interp(points, (float)i / steps);
            Gizmos.DrawLine(prev, next);
            prev = next;
        }
    }

    private static void Launch(GameObject _Target, Hashtable _Args, Kind _Kind)
    {
        // Keys are read case-blind ("easeType" is "easetype").
        Hashtable args = new Hashtable(_Args.Count);
        foreach (DictionaryEntry entry in _Args)
        {
            args[entry.Key.ToString().ToLower()] = entry.Value;
        }
        // A new tween of the same kind replaces the one already on the object.
        foreach (iTween old in _Target.GetComponents<iTween>())
        {
            if (old.m_Args != null && old.m_Kind == _Kind)
            {
                old.m_Args = null;
                Destroy(old);
            }
        }
        iTween tween = _Target.AddComponent<iTween>();
        tween.Init(_Kind, args);
    }

    private void Init(Kind _Kind, Hashtable _Args)
    {
        m_Kind = _Kind;
        m_Args = _Args;
        m_Time = GetFloat("time", 1f);
        m_Delay = GetFloat("delay", 0f);
        // Every caller gives an ease.
        m_EaseType = _Args.Contains("easetype") ? GetEnum<EaseType>(_Args["easetype"]) : EaseType.linear;
        m_LoopType = _Args.Contains("looptype") ? GetEnum<LoopType>(_Args["looptype"]) : LoopType.none;
        m_IsLocal = GetBool("islocal", false);
        m_OrientToPath = GetBool("orienttopath", false);
    }

    void Update()
    {
        if (m_Args == null)
        {
            return;
        }
        // The "ignoretimescale" key is never read: this stub always steps by scaled
        // Time.deltaTime, while iTween steps by real time when that key is true.
        float deltaTime = Time.deltaTime;
        if (!m_Running)
        {
            m_Waited += deltaTime;
            if (m_Waited < m_Delay)
            {
                return;
            }
            if (!m_Begun)
            {
                m_Begun = true;
                Begin();
            }
            m_Running = true;
            m_Elapsed = 0f;
        }

        m_Elapsed += deltaTime;
        float p = m_Time > 0f ? m_Elapsed / m_Time : 1f;
        if (p < 1f)
        {
            Apply(m_Reverse ? 1f - p : p);
            Callback("onupdate");
            return;
        }

        Apply(m_Reverse ? 0f : 1f);
        switch (m_LoopType)
        {
            case LoopType.none:
                Callback("oncomplete");
                m_Args = null;
                Destroy(this);
                return;
            case LoopType.loop:
                Apply(0f);
                break;
            case LoopType.pingPong:
                m_Reverse = !m_Reverse;
                break;
        }
        m_Running = false;
        m_Waited = 0f;
        Callback("oncomplete");
    }

    /// <summary>
    /// Reads the start values once the delay is over.
    /// </summary>
    private void Begin()
    {
        float speed = GetFloat("speed", 0f);
        float distance = 0f;
        switch (m_Kind)
        {
            case Kind.MoveTo:
                {
                    Vector3[] nodes;
                    // Only "path" is read, while iTween's MoveTo also takes "position" or "x",
                    // "y", "z". Without a "path" here, the cast gives null and Clone throws.
                    object path = m_Args["path"];
                    if (path is Transform[])
                    {
                        nodes = Positions((Transform[])path);
                    }
                    else
                    {
                        nodes = (Vector3[])((Vector3[])path).Clone();
                    }
                    if (GetBool("movetopath", true))
                    {
                        Vector3[] withStart = new Vector3[nodes.Length + 1];
                        withStart[0] = m_IsLocal ? transform.localPosition : transform.position;
                        Array.Copy(nodes, 0, withStart, 1, nodes.Length);
                        nodes = withStart;
                    }
                    if (nodes.Length == 1)
                    {
                        nodes = new Vector3[] { nodes[0], nodes[0] };
                    }
                    m_Points = ControlPoints(nodes);
                    distance = PathLength(m_Points);
                }
                break;
            case Kind.RotateBy:
                m_FromRotation = transform.localRotation;
                m_To = GetVector("amount", Vector3.zero) * 360f;
                distance = m_To.magnitude;
                break;
            case Kind.ScaleTo:
                m_From = transform.localScale;
                m_To = GetVector("scale", m_From);
                distance = (m_To - m_From).magnitude;
                break;
        }
        if (speed > 0f)
        {
            m_Time = distance / speed;
        }
    }

    private void Apply(float _Percentage)
    {
        float e = m_EaseType == EaseType.linear ? _Percentage : _Percentage * _Percentage;
        switch (m_Kind)
        {
            case Kind.MoveTo:
                {
                    Vector3 pos = Interp(m_Points, e);
                    if (m_IsLocal)
                    {
                        transform.localPosition = pos;
                    }
                    else
                    {
                        transform.position = pos;
                    }
                    if (m_OrientToPath)
                    {
                        Vector3 ahead = Interp(m_Points, Mathf.Min(e + LookAhead, 1f));
                        if ((ahead - pos).sqrMagnitude > 1e-8f)
                        {
                            if (m_IsLocal && transform.parent != null)
                            {
                                ahead = transform.parent.TransformPoint(ahead);
                            }
                            transform.LookAt(ahead);
                        }
                    }
                }
                break;
            case Kind.RotateBy:
                transform.localRotation = m_FromRotation * Quaternion.Euler(m_To * e);
                break;
            case Kind.ScaleTo:
                transform.localScale = m_From + (m_To - m_From) * e;
                break;
        }
    }

    /// <summary>
    /// A method name is sent with SendMessage to "...target" (this object if not given), with
    /// "...params" when given.
    /// </summary>
    private void Callback(string _Name)
    {
        if (m_Args == null)
        {
            return;
        }
        string method = m_Args[_Name] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject target = m_Args[_Name + "target"] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        if (m_Args.Contains(_Name + "params"))
        {
            target.SendMessage(method, m_Args[_Name + "params"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private float GetFloat(string _Key, float _Default)
    {
        return m_Args.Contains(_Key) ? Convert.ToSingle(m_Args[_Key]) : _Default;
    }

    private bool GetBool(string _Key, bool _Default)
    {
        return m_Args.Contains(_Key) ? (bool)m_Args[_Key] : _Default;
    }

    /// <summary>
    /// The Vector3 under _Key, or else _Default with any "x", "y", "z" given put in.
    /// </summary>
    private Vector3 GetVector(string _Key, Vector3 _Default)
    {
        if (m_Args.Contains(_Key))
        {
            return (Vector3)m_Args[_Key];
        }
        Vector3 v = _Default;
        v.x = GetFloat("x", v.x);
        v.y = GetFloat("y", v.y);
        v.z = GetFloat("z", v.z);
        return v;
    }

    private static T GetEnum<T>(object _Value)
    {
        if (_Value is string)
        {
            return (T)Enum.Parse(typeof(T), (string)_Value, true);
        }
        return (T)_Value;
    }

    private static Vector3[] Positions(Transform[] _Path)
    {
        Vector3[] nodes = new Vector3[_Path.Length];
        for (int i = 0; i < _Path.Length; i++)
        {
            nodes[i] = _Path[i].position;
        }
        return nodes;
    }

    /// <summary>
    /// The nodes with one extra point past each end, for the Catmull-Rom curve.
    /// </summary>
    private static Vector3[] ControlPoints(Vector3[] _Nodes)
    {
        Vector3[] points = new Vector3[_Nodes.Length + 2];
        Array.Copy(_Nodes, 0, points, 1, _Nodes.Length);
        int last = points.Length - 1;
        points[0] = points[1] + (points[1] - points[2]);
        points[last] = points[last - 1] + (points[last - 1] - points[last - 2]);
        return points;
    }

    /// <summary>
    /// The point at _T (0 to 1) on the Catmull-Rom curve through the control points.
    /// </summary>
    private static Vector3 Interp(Vector3[] _Points, float _T)
    {
        int sections = _Points.Length - 3;
        int current = Mathf.Min(Mathf.FloorToInt(_T * sections), sections - 1);
        float u = _T * sections - current;
        Vector3 a = _Points[current];
        Vector3 b = _Points[current + 1];
        Vector3 c = _Points[current + 2];
        Vector3 d = _Points[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    private static float PathLength(Vector3[] _Points)
    {
        int steps = (_Points.Length - 3) * 20;
        float length = 0f;
        Vector3 prev = Interp(_Points, 0f);
        for (int i = 1; i <= steps; i++)
        {
            Vector3 next = Interp(_Points, (float)i / steps);
            length += (next - prev).magnitude;
            prev = next;
        }
        return length;
    }
}
