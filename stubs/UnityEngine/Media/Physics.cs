// Stand-in for the Unity engine (UnityEngine 4.6): physics and navigation. There is no physics world:
// rays hit nothing, colliders and bodies keep their settings, paths go straight to the target.
namespace UnityEngine
{
    public class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D();
        }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public class CapsuleCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        /// <summary>The ground is flat under the controller: it moves sideways and always stands on it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // The y part of motion is dropped and nothing blocks the move, so Below is returned
            // whatever the motion. Unity instead sweeps the capsule against colliders and reports
            // what it actually touched.
            transform.position = transform.position + new Vector3(motion.x, 0f, motion.z);
            return CollisionFlags.Below;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        private bool m_UseGravity = true;
        private RigidbodyConstraints m_Constraints = RigidbodyConstraints.None;

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public void WakeUp()
        {
        }
    }

    public struct NavMeshHit
    {
        private Vector3 m_Position;

        public Vector3 position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
        }
    }

    public static class NavMesh
    {
        /// <summary>The whole world is walkable: the path is the straight line from start to end.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { sourcePosition, targetPosition };
            return true;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Gives back sourcePosition itself and true, whatever maxDistance and areaMask are.
            // Unity returns the nearest point on the navigation mesh within maxDistance, and false
            // when there is none.
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private float m_StoppingDistance;

        public Vector3 destination
        {
            get { return m_Destination; }
            set { m_Destination = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            // Only stores the target, so the agent never moves. Unity computes a path and steers
            // the agent along it.
            m_Destination = target;
            return true;
        }

        // The stand-in agent keeps no path (it does not move), so there is nothing to clear.
        public void ResetPath()
        {
        }
    }
}
