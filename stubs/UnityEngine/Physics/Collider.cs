// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider: shapes the physics queries see as their world bounds (rotation ignored).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>World-space box around the shape; a bare Collider is a point at its transform.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Cast(this, ray.origin, ray.direction, Vector3.zero, maxDistance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(m_Size, Abs(transform.lossyScale))); }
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
                Vector3 s = BoxCollider.Abs(transform.lossyScale);
                float r = m_Radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r) * 2f);
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>The axis the capsule lies along: 0 x, 1 y, 2 z.</summary>
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
                size[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
                return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(size, BoxCollider.Abs(transform.lossyScale)));
            }
        }
    }
}
