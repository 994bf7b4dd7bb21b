// Stand-in for the Unity engine (UnityEngine.Touch): one finger on the screen. Unity gives
// getters only; the public constructor lets a test build the touches Input reports.
namespace UnityEngine
{
    public struct Touch
    {
        private int m_FingerId;
        private Vector2 m_Position;

        public Touch(int fingerId, Vector2 position)
        {
            m_FingerId = fingerId;
            m_Position = position;
        }

        public int fingerId
        {
            get { return m_FingerId; }
        }

        public Vector2 position
        {
            get { return m_Position; }
        }
    }
}
