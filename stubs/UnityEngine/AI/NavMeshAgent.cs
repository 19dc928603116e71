// Stand-in for UnityEngine.AI.NavMeshAgent and its path types: the whole world is walkable and paths are straight lines; the agent keeps its settings and path but does not walk by itself.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public struct OffMeshLinkData
    {
    }

    public sealed class NavMeshPath
    {
        public NavMeshPath() { corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }

        public Vector3[] corners { get; internal set; }
        public NavMeshPathStatus status { get; internal set; }

        public void ClearCorners() { corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        private readonly float[] m_AreaCosts = NewCosts();
        private NavMeshPath m_Path = new NavMeshPath();

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public int avoidancePriority { get; set; } = 50;
        public int areaMask { get; set; } = -1;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always true here; Unity's agent reports true only while it is placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        public bool isOnOffMeshLink { get { return false; } }
        public bool isPathStale { get { return false; } }
        public bool pathPending { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }
        public bool hasPath { get { return m_Path.status != NavMeshPathStatus.PathInvalid; } }
        public NavMeshPathStatus pathStatus { get { return m_Path.status; } }
        public Vector3 destination
        {
            get { return hasPath ? m_Path.corners[m_Path.corners.Length - 1] : transform.position; }
            set { SetDestination(value); }
        }
        /// <summary>Straight-line distance left to the destination; infinity without a path.</summary>
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : Mathf.Infinity; } }
        /// <summary>Full speed towards the destination while it is beyond the stopping distance.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || isStopped || remainingDistance <= stoppingDistance) return Vector3.zero;
                return (destination - transform.position).normalized * speed;
            }
        }
        public NavMeshPath path
        {
            get { var copy = new NavMeshPath(); copy.corners = (Vector3[])m_Path.corners.Clone(); copy.status = m_Path.status; return copy; }
            set { m_Path = new NavMeshPath(); m_Path.corners = (Vector3[])value.corners.Clone(); m_Path.status = value.status; }
        }

        private static float[] NewCosts()
        {
            var costs = new float[32];
            for (int i = 0; i < costs.Length; i++) costs[i] = 1f;
            return costs;
        }

        public bool SetDestination(Vector3 target)
        {
            // The straight two-corner path is ready at once and pathPending stays false. Unity
            // computes the path asynchronously, and the result may be partial or invalid.
            m_Path.corners = new[] { transform.position, target };
            m_Path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public void ResetPath() { m_Path.ClearCorners(); }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        /// <summary>
        /// Here the offset is added freely; Unity keeps the agent's movement on the NavMesh.
        /// </summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public float GetAreaCost(int areaIndex) { return m_AreaCosts[areaIndex]; }
        public void SetAreaCost(int areaIndex, float areaCost) { m_AreaCosts[areaIndex] = areaCost; }

        /// <summary>Nothing blocks the straight line, so the ray always reaches the target.</summary>
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            // Always false here; Unity returns true when the ray meets a NavMesh edge before it
            // reaches the target.
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(transform.position, targetPosition), mask = areaMask, hit = false, normal = Vector3.zero };
            return false;
        }

        /// <summary>The point maxDistance along the path (or its end); true when the sample stopped short of the end.</summary>
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            Vector3 to = hasPath ? destination : transform.position;
            float length = Vector3.Distance(transform.position, to);
            float d = Mathf.Min(length, maxDistance);
            Vector3 position = length > 0f ? Vector3.Lerp(transform.position, to, d / length) : to;
            hit = new NavMeshHit { position = position, distance = d, mask = areaMask, hit = maxDistance < length, normal = Vector3.up };
            return hit.hit;
        }
    }
}
