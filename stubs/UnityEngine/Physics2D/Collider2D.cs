// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D: shapes the 2D queries see as their bounds in the XY plane (rotation ignored).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>World box around the shape (z: the object's depth); a bare Collider2D is a point.</summary>
        public virtual Bounds bounds { get { return Box(Vector2.zero); } }

        internal Bounds Box(Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            Vector3 centre = transform.TransformPoint(m_Offset);
            return new Bounds(centre, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
        }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return Box(m_Size); } }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public override Bounds bounds { get { return Box(new Vector2(m_Radius * 2f, m_Radius * 2f)); } }
    }
}
