/*
 * Shared canvas root that pools floating texts and health bars by prefab index. AddInfo and
 * AddHPBar make sure the target has a TP_User_InfoAnchor. They then pick an idle pooled instance
 * or clone a new prefab, parent it under m_UIRoot and bind it. Instances are never removed from
 * the pools, and isUsing alone marks them as busy. Hide turns the whole root off for a span of
 * real time, and Update turns it back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldUIRoot : MonoBehaviour
{
    public Vector2 m_XRandom;
    public UnitInfo[] m_UnitInfoPrefab;
    public TPIUnitHpInfo[] m_UnitHpInfoPrefab;
    private static WorldUIRoot m_Instance;
    
    /// <summary>
    /// Keyed by prefab index; each list holds every instance cloned from that prefab, busy or idle.
    /// </summary>
    private Dictionary<int, List<UnitInfo>> recycleDic;
    private Dictionary<int, List<TPIUnitHpInfo>> recycleHpDic;

    public static WorldUIRoot Instance
    {
        get { return m_Instance; }
    }

    public Transform m_UIRoot;

    private void Awake()
    {
        m_Instance = this;
        if (recycleDic == null)
            recycleDic = new Dictionary<int, List<UnitInfo>>();
        if (recycleHpDic == null)
            recycleHpDic = new Dictionary<int, List<TPIUnitHpInfo>>();
        // If no root is assigned, creates an empty child at the local origin to parent all popups.
        if (m_UIRoot == null)
        {
            GameObject go = new GameObject("UIRoot");
            m_UIRoot = go.transform;
            m_UIRoot.SetParent(transform);
            m_UIRoot.localPosition = Vector3.zero;
            m_UIRoot.localScale = Vector3.one;
            m_UIRoot.rotation = Quaternion.identity;
        }
    }

    public static void AddInfo(string _Info, int _Param, Transform _Anchor)
    {
        if (m_Instance != null && _Anchor != null)
        {
            TP_User_InfoAnchor _Ank = _Anchor.GetComponent<TP_User_InfoAnchor>();
            if (_Ank == null)
            {
                // Init fills the new anchor's tokens here; if Awake has already run, this call
                // returns at once.
                _Ank = _Anchor.gameObject.AddComponent<TP_User_InfoAnchor>();
                _Ank.Init();
            }
            m_Instance.__AddInfo(_Info, _Param, _Ank);
        }
    }

    private void __AddInfo(string _Info, int _Param, TP_User_InfoAnchor _Anchor)
    {
        if (m_UnitInfoPrefab == null || m_UnitInfoPrefab.Length < 1 || _Anchor == null)
        {
            return;
        }

        // Decodes _Param into a prefab index and a detail value: 205 gives prefab 2 and detail 5.
        // An index outside the prefab array falls back to prefab 0, for example 7 with three
        // prefabs, or -250, which gives -2.
        int L = _Param / 100;
        int H = _Param % 100;
        if (L < 0 || L >= m_UnitInfoPrefab.Length)
        {
            L = 0;
        }

        UnitInfo xSp = null;
        if (recycleDic.ContainsKey(L))
        {
            List<UnitInfo> tempList = recycleDic[L];
            if (tempList != null)
            {
                if (tempList.Count > 0)
                {
                    // The loop keeps overwriting xSp, so the last idle entry in the list is
                    // chosen.
                    foreach (UnitInfo temp in tempList)
                    {
                        if (temp.isUsing == false)
                        {
                            xSp = temp;
                        }
                    }

                    // Every pooled instance is busy, so a new clone grows the pool.
                    if (xSp == null)
                    {
                        xSp = Instantiate(m_UnitInfoPrefab[L]) as UnitInfo;
                        tempList.Add(xSp);
                    }
                }
                else
                {
                    xSp = Instantiate(m_UnitInfoPrefab[L]) as UnitInfo;
                    tempList.Add(xSp);
                }
            }
            else
            {
                // Handles a null list stored under the key by replacing it.
                xSp = Instantiate(m_UnitInfoPrefab[L]) as UnitInfo;
                tempList = new List<UnitInfo>();
                tempList.Add(xSp);
                recycleDic[L] = tempList;
            }

        }
        else
        {
            xSp = Instantiate(m_UnitInfoPrefab[L]) as UnitInfo;
            List<UnitInfo> tempList = new List<UnitInfo>();
            tempList.Add(xSp);
            recycleDic.Add(L, tempList);
        }

        if (xSp != null)
        {
            xSp.transform.SetParent(m_UIRoot);
            // Parenting comes first so that SetAnchor sets position, scale and rotation in
            // m_UIRoot's space. Each popup takes the anchor's next token, which spreads repeated
            // hits over its points.
            xSp.SetAnchor(_Anchor.GetToken());
            // The prefab index is passed as the recycle type and the detail as the parameter.
            xSp.SetInfo(_Info, H, L);
            if (!xSp.gameObject.activeInHierarchy)
                xSp.gameObject.SetActive(true);
        }
    }

    public static void recycleUnitInfo(UnitInfo _info)
    {

    }

    public static void AddHPBar(int _Param, NUnit _Owner, Transform _Anchor)
    {
        if (m_Instance != null)
        {
            TP_User_InfoAnchor _Ank = _Anchor.GetComponent<TP_User_InfoAnchor>();
            if (_Ank == null)
            {
                _Ank = _Anchor.gameObject.AddComponent<TP_User_InfoAnchor>();
                _Ank.Init();
            }
            m_Instance.__AddHPBar(_Param, _Owner, _Ank);
        }
    }

    private void __AddHPBar(int _Param, NUnit Owner, TP_User_InfoAnchor _Anchor)
    {
        if (m_UnitHpInfoPrefab == null || m_UnitHpInfoPrefab.Length < 1)
        {
            return;
        }

        int L = _Param / 100;
        int H = _Param % 100;
        if (L < 0 || L >= m_UnitHpInfoPrefab.Length)
        {
            L = 0;
        }

        TPIUnitHpInfo xSp = null;
        if (recycleHpDic.ContainsKey(L))
        {
            List<TPIUnitHpInfo> tempList = recycleHpDic[L];
            if (tempList != null)
            {
                if (tempList.Count > 0)
                {
                    foreach (TPIUnitHpInfo temp in tempList)
                    {
                        if (temp.isUsing == false)
                        {
                            xSp = temp;
                        }
                    }

                    if (xSp == null)
                    {
                        xSp = Instantiate(m_UnitHpInfoPrefab[L]) as TPIUnitHpInfo;
                        tempList.Add(xSp);
                    }
                }
                else
                {
                    xSp = Instantiate(m_UnitHpInfoPrefab[L]) as TPIUnitHpInfo;
                    tempList.Add(xSp);
                }
            }
            else
            {
                xSp = Instantiate(m_UnitHpInfoPrefab[L]) as TPIUnitHpInfo;
                tempList = new List<TPIUnitHpInfo>();
                tempList.Add(xSp);
                recycleHpDic[L] = tempList;
            }

        }
        else
        {
            xSp = Instantiate(m_UnitHpInfoPrefab[L]) as TPIUnitHpInfo;
            List<TPIUnitHpInfo> tempList = new List<TPIUnitHpInfo>();
            tempList.Add(xSp);
            recycleHpDic.Add(L, tempList);
        }

        if (xSp != null)
        {
            xSp.transform.SetParent(m_UIRoot);
            // SetInfo comes before SetAnchor because SetAnchor's first refresh returns early when
            // there is no owner.
            xSp.SetInfo(H, Owner, L);
            // Health bars follow the whole anchor rather than one of its tokens.
            xSp.SetAnchor(_Anchor);
            if (!xSp.gameObject.activeInHierarchy)
                xSp.gameObject.SetActive(true);
        }
    }

    public static void recycleHpUnitInfo(TPIUnitHpInfo _info)
    {

    }

    public static void OnUnitDead(string NID)
    {
        if (Instance != null)
        {
            Instance.__OnUnitDead(NID);
        }
    }

    private void __OnUnitDead(string NID)
    {
    }

    public static void Hide(float _time)
    {
        if (Instance != null)
        {
            Instance.__Hide(_time);
        }
    }

    private void __Hide(float _Time)
    {
        // Despite its name, StartTime holds the time when hiding ends: Hide(2) at real time 10
        // stores 12. Real time ignores Time.timeScale, and a later call replaces the end time.
        StartTime = Time.realtimeSinceStartup + _Time;
        Hiding = true;
        if (m_UIRoot != null)
        {
            m_UIRoot.gameObject.SetActive(false);
        }
    }

    private float StartTime;
    private bool Hiding = false;
    private void Update()
    {
        // Shows the root again on the first frame after the stored end time.
        if (Hiding && Time.realtimeSinceStartup - StartTime > 0.0f)
        {
            Hiding = false;

            if (m_UIRoot != null)
            {
                m_UIRoot.gameObject.SetActive(true);
            }
        }
    }
}
