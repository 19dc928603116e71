// Stand-in for UnityEngine.Rigidbody: plain body state (velocities, kinematic flag).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private bool m_IsKinematic;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
    }
}
