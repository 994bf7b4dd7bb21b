// Stand-in for the Unity engine (UnityEngine.RaycastHit, RaycastHit2D): what a physics ray hit.
// The physics stand-in fills the internal collider fields.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;

        public Collider2D collider
        {
            get { return m_Collider; }
        }
    }
}
