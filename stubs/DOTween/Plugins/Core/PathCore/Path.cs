// Stand-in for DOTween (DG.Tweening.Plugins.Core.PathCore.Path): the waypoints of a DOPath,
// followed in straight lines at an even speed from where the target starts.
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        internal Vector3[] m_Waypoints;

        internal Path(Vector3[] _Waypoints)
        {
            m_Waypoints = _Waypoints;
        }

        internal float Length(Vector3 _Start)
        {
            float length = 0f;
            Vector3 prev = _Start;
            for (int i = 0; i < m_Waypoints.Length; i++)
            {
                length += (m_Waypoints[i] - prev).magnitude;
                prev = m_Waypoints[i];
            }
            return length;
        }

        internal Vector3 Point(Vector3 _Start, float _Position)
        {
            float left = Length(_Start) * _Position;
            Vector3 prev = _Start;
            for (int i = 0; i < m_Waypoints.Length; i++)
            {
                float segment = (m_Waypoints[i] - prev).magnitude;
                if (left <= segment && segment > 0f)
                {
                    return prev + (m_Waypoints[i] - prev) * (left / segment);
                }
                left -= segment;
                prev = m_Waypoints[i];
            }
            return prev;
        }
    }
}
