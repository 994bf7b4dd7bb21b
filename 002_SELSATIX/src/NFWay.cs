/*
 * Holds a serializable polyline of world-space waypoints, with index lookup, an end point,
 * appending another way, and a cached total length. Length is summed on first read and stored in
 * m_Length. Combine resets the cache to 0, which makes the next read sum it again.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class NFWay {

    public List<Vector3> m_WayPoints;

    /// <summary>
    /// A value of -1 or 0 means not yet computed; any positive value is returned as it is.
    /// </summary>
    private float m_Length = -1;
    
    public NFWay(Vector3[] _WayPoints)
    {
        // A null or empty array leaves m_WayPoints null.
        if (_WayPoints!= null && _WayPoints.Length > 0)
        {
            if (m_WayPoints == null)
            {
                m_WayPoints = new List<Vector3>();
            }
            m_WayPoints.Clear();
            m_WayPoints.AddRange(_WayPoints);
        }
    }

    public void Combine(NFWay _Other)
    {
        if (_Other != null)
        {
            List<Vector3> wms = _Other.m_WayPoints;
            if (wms.Count < 1)
            {
                return;
            }
            // Drops the other way's first point when it lies within 0.5 of this way's end, so the
            // joint is not doubled. RemoveAt acts on _Other's own list, so the other way loses
            // that point too.
            if (Vector3.Distance(wms[0], GetWayEndPoint()) < 0.5f)
            {
                wms.RemoveAt(0);
            }
            m_WayPoints.AddRange(wms);
            m_Length = 0;
        }
    }

    /// <summary>
    /// 获得指定索引的点
    /// </summary>
    /// <param name="_Index"></param>
    /// <returns></returns>
    public Vector3 GetWayPoint(int _Index)
    {
        if (m_WayPoints == null ||
            _Index < 0 || _Index >= m_WayPoints.Count)
        {
            // Out of range gives the zero vector, which looks the same as a real point at the
            // origin.
            return Vector3.zero;
        }
        else
        {
            return m_WayPoints[_Index];
        }
    }

    /// <summary>
    /// 获得终点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetWayEndPoint()
    {
        if (m_WayPoints == null ||
           m_WayPoints.Count < 1)
        {
            return Vector3.zero;
        }
        return m_WayPoints[m_WayPoints.Count - 1];
    }

    public bool IsWayEnd(int _Index)
    {
        // Returns true only when the list is null or empty or the index lies outside 0..Count-1.
        if (m_WayPoints == null || _Index < 0 || _Index >= m_WayPoints.Count ||
            m_WayPoints.Count < 1)
        {
            return true;
        }
        return _Index >= m_WayPoints.Count;
    }

    public float Length 
    {
        get
        {
            if (m_Length > 0)
            {
                return m_Length;
            }
            if (m_WayPoints == null || m_WayPoints.Count < 2)
            {
                return 0;
            }
            m_Length = 0;
            // Sums the segment lengths. For example, (0,0,0), (3,4,0), (3,4,12) gives 5 + 12 = 17.
            for (int i = 0, j = m_WayPoints.Count; i < j - 1; i++)
            {
                m_Length += Vector3.Magnitude(m_WayPoints[i] - m_WayPoints[i + 1]);
            }
            return m_Length;
        }
    }
}
