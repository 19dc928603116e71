// Stand-in for UnityEngine.Rigidbody2D: plain body state in the XY plane; forces change the velocities at once, nothing integrates them yet.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints2D m_Constraints;
        [SerializeField] private RigidbodyInterpolation2D m_Interpolation;
        [SerializeField] private CollisionDetectionMode2D m_CollisionDetectionMode;
        private bool m_Sleeping;

        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-4f); } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { m_Constraints = value ? m_Constraints | RigidbodyConstraints2D.FreezeRotation : m_Constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
        public RigidbodyInterpolation2D interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
        public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }
        public Vector2 centerOfMass { get; set; }
        public Vector2 worldCenterOfMass { get { return GetRelativePoint(centerOfMass); } }
        public float inertia { get; set; } = 1f;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        /// <summary>Degrees about the z axis.</summary>
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }

        /// <summary>
        /// Sleep and WakeUp only set a flag that no member here reads, so a sleeping body still
        /// takes forces and keeps its velocity. Unity instead leaves a sleeping body out of the
        /// simulation until it is woken.
        /// </summary>
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }

        /// <summary>
        /// MovePosition and MoveRotation set the transform at once, unlike Unity, where the body is
        /// moved during the next physics update.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
        public void MoveRotation(float angle) { rotation = angle; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic) return;
            velocity += mode == ForceMode2D.Force ? force * (Time.fixedDeltaTime / m_Mass) : force / m_Mass;
            m_Sleeping = false;
        }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) { AddForce(GetRelativeVector(relativeForce), mode); }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic) return;
            float change = mode == ForceMode2D.Force ? torque * Time.fixedDeltaTime / inertia : torque / inertia;
            angularVelocity += change * Mathf.Rad2Deg;
            m_Sleeping = false;
        }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector2 arm = position - worldCenterOfMass;
            AddTorque(arm.x * force.y - arm.y * force.x, mode);
        }

        public Vector2 GetPoint(Vector2 point) { return transform.InverseTransformPoint(point); }
        public Vector2 GetRelativePoint(Vector2 relativePoint) { return transform.TransformPoint(relativePoint); }
        public Vector2 GetVector(Vector2 vector) { return transform.InverseTransformDirection(vector); }
        public Vector2 GetRelativeVector(Vector2 relativeVector) { return transform.TransformDirection(relativeVector); }
        public Vector2 GetPointVelocity(Vector2 point)
        {
            Vector2 arm = point - worldCenterOfMass;
            float w = angularVelocity * Mathf.Deg2Rad;
            return velocity + new Vector2(-w * arm.y, w * arm.x);
        }
        public Vector2 GetRelativePointVelocity(Vector2 relativePoint) { return GetPointVelocity(GetRelativePoint(relativePoint)); }

        public bool OverlapPoint(Vector2 point)
        {
            foreach (Collider2D c in OwnColliders()) if (c.OverlapPoint(point)) return true;
            return false;
        }
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var found = new List<Collider2D>();
            var buffer = new Collider2D[64];
            foreach (Collider2D c in OwnColliders())
            {
                int n = Physics2D.OverlapCollider(c, contactFilter, buffer);
                for (int i = 0; i < n; i++) if (buffer[i].attachedRigidbody != this && !found.Contains(buffer[i])) found.Add(buffer[i]);
            }
            int count = Mathf.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, count);
            return count;
        }
        /// <summary>Sweeps the bounds of the body's colliders along direction, ignoring the body itself.</summary>
        public int Cast(Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity)
        {
            Collider2D[] own = OwnColliders();
            if (own.Length == 0) return 0;
            Bounds b = own[0].bounds;
            for (int i = 1; i < own.Length; i++) b.Encapsulate(own[i].bounds);
            RaycastHit2D[] hits = Physics2D.CastAll(b.center, direction, b.extents, distance, new ContactFilter2D().NoFilter(), own);
            int count = Mathf.Min(hits.Length, results.Length);
            System.Array.Copy(hits, results, count);
            return count;
        }
        public ColliderDistance2D Distance(Collider2D collider)
        {
            Collider2D[] own = OwnColliders();
            return own.Length > 0 ? Physics2D.Distance(own[0], collider) : default(ColliderDistance2D);
        }

        private Collider2D[] OwnColliders()
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in GetComponentsInChildren<Collider2D>())
                if (c.enabled && c.attachedRigidbody == this) list.Add(c);
            return list.ToArray();
        }
    }
}
