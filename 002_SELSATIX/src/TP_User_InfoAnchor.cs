/*
 * Tracks one object's screen position, measured from the screen centre. It hands out child tokens
 * in turn, so several popups over the same object can use different points.
 */
using UnityEngine;
using System.Collections.Generic;

public class TP_User_InfoAnchor : MonoBehaviour {
    private int Index;
    private Vector3 m_ScreenPos;
    private Transform m_Trans;

    public List<TP_User_InfoAnchorToken> Anchors = new List<TP_User_InfoAnchorToken>();

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Returns at once if Anchors already has entries, so calling it again after Awake adds
    /// nothing. Otherwise it takes the tokens found in children; failing that, it adds a token to
    /// each descendant; failing that, it creates one child at the local origin.
    /// </summary>
    public void Init()
    {
        if (Anchors.Count < 1)
        {
            GetComponentsInChildren<TP_User_InfoAnchorToken>(Anchors);
            if (Anchors.Count < 1)
            {
                if (transform.childCount > 0)
                {
                    Transform[] children = GetComponentsInChildren<Transform>();
                    foreach (Transform child in children)
                    {
                        if (child != null && child != transform)
                        {
                            Anchors.Add(child.gameObject.AddComponent<TP_User_InfoAnchorToken>());
                        }
                    }
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.SetParent(transform);
                    Anchors.Add(go.AddComponent<TP_User_InfoAnchorToken>());
                    go.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    public TP_User_InfoAnchorToken GetToken()
    {
        // Round robin that advances before reading: with three anchors, successive calls return 1,
        // 2, 0, 1.
        Index++;
        if (Index >= Anchors.Count)
        {
            Index = 0;
        }
        return Anchors[Index];
    }

    private void Start()
    {
        m_Trans = transform;
    }

    public void LateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        // The position is centre-relative: on a 1920x1080 screen, a point that projects to (960,
        // 540) gives (0, 0). Pos stays zero until this first runs with a main camera.
        m_ScreenPos = Camera.main.WorldToScreenPoint(m_Trans.position) - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
    }

    public Vector3 Pos
    {
        get { return m_ScreenPos; }
    }
}
