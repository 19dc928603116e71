// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes that the physics queries and the
// contact tests see as their world bounds (the box around the turned shape); spheres also as spheres.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public Collider() { Physics.Register(); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>World-space box around the shape; a bare Collider is a point at its transform.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(m_Center + Vector3.Scale(m_Size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
                return b;
            }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r) * 2f);
            }
        }

        internal float WorldRadius { get { return m_Radius * MaxScale(transform); } }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = BoxCollider.Abs(t.lossyScale);
            return Mathf.Max(s.x, Mathf.Max(s.y, s.z));
        }
    }

    /// <summary>A capsule along a local axis (direction 0 = x, 1 = y, 2 = z); height includes the round ends.</summary>
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        public override Bounds bounds
        {
            get
            {
                var axis = new Vector3(m_Direction == 0 ? 1f : 0f, m_Direction == 1 ? 1f : 0f, m_Direction == 2 ? 1f : 0f);
                Vector3 half = axis * Mathf.Max(0f, m_Height * 0.5f - m_Radius);
                var b = new Bounds(transform.TransformPoint(m_Center - half), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(m_Center + half));
                // The ends are placed by the full transform, and the radius grows by the largest
                // of all three scales. Unity scales the radius by the larger of the two axes
                // across the capsule, so a capsule stretched along its own axis comes out wider
                // here than in Unity.
                b.Expand(2f * m_Radius * SphereCollider.MaxScale(transform));
                return b;
            }
        }
    }
}
