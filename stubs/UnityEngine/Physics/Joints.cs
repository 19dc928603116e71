// Stand-in for UnityEngine's joints: SpringJoint pulls its bodies together (Physics.Simulate calls Apply each fixed step);
// HingeJoint and the drive, motor and limit structs keep plain state.
namespace UnityEngine
{
    public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }

    public struct JointDrive
    {
        public JointDriveMode mode { get; set; }
        public float positionSpring { get; set; }
        public float positionDamper { get; set; }
        public float maximumForce { get; set; }
    }

    public struct JointMotor
    {
        public float targetVelocity { get; set; }
    }

    public struct JointLimits
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class Joint : Component
    {
        [SerializeField] private Rigidbody m_ConnectedBody;
        [SerializeField] private Vector3 m_Anchor;
        [SerializeField] private Vector3 m_ConnectedAnchor;
        [SerializeField] private bool m_AutoConfigureConnectedAnchor = true;

        public Joint() { Physics.Register(); }

        /// <summary>
        /// Setting it with m_AutoConfigureConnectedAnchor on puts the connected anchor where the
        /// anchor is now, so the joint holds the bodies as they are placed at that moment.
        /// </summary>
        public Rigidbody connectedBody
        {
            get { return m_ConnectedBody; }
            set
            {
                m_ConnectedBody = value;
                if (m_AutoConfigureConnectedAnchor && value != null)
                    m_ConnectedAnchor = value.transform.InverseTransformPoint(transform.TransformPoint(m_Anchor));
            }
        }
        public Vector3 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Vector3 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
    }

    /// <summary>Keeps the anchors between minDistance and maxDistance with a damped spring.</summary>
    public class SpringJoint : Joint
    {
        [SerializeField] private float m_Spring = 10f;
        [SerializeField] private float m_Damper = 0.2f;
        [SerializeField] private float m_MinDistance;
        [SerializeField] private float m_MaxDistance;

        public float spring { get { return m_Spring; } set { m_Spring = value; } }
        public float damper { get { return m_Damper; } set { m_Damper = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }

        internal void Apply()
        {
            Rigidbody own = GetComponent<Rigidbody>(), other = connectedBody;
            Vector3 a = transform.TransformPoint(anchor);
            Vector3 b = other != null ? other.transform.TransformPoint(connectedAnchor) : connectedAnchor;
            Vector3 d = a - b;
            float distance = d.magnitude;
            float stretch = distance > m_MaxDistance ? distance - m_MaxDistance : distance < m_MinDistance ? distance - m_MinDistance : 0f;
            if (stretch == 0f || distance == 0f) return;
            Vector3 n = d / distance;
            Vector3 va = own != null ? own.GetPointVelocity(a) : Vector3.zero;
            Vector3 vb = other != null ? other.GetPointVelocity(b) : Vector3.zero;
            Vector3 force = n * (m_Spring * stretch + m_Damper * Vector3.Dot(va - vb, n));
            if (other != null) other.AddForceAtPosition(force, b);
            if (own != null) own.AddForceAtPosition(-force, a);
        }
    }

    /// <summary>Plain state: nothing turns the body about the hinge.</summary>
    public class HingeJoint : Joint
    {
        [SerializeField] private JointMotor m_Motor;
        [SerializeField] private JointLimits m_Limits;

        public JointMotor motor { get { return m_Motor; } set { m_Motor = value; } }
        public JointLimits limits { get { return m_Limits; } set { m_Limits = value; } }
        public float angle { get; internal set; }
    }
}
