// Stand-in for UnityEngine.Rigidbody: body state, and the forces added since the last fixed step, which Physics.Simulate integrates
// with gravity, drag and the velocities (no collision response).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Forces go into pending velocity changes that Integrate folds in on the next step, so
    /// velocity reads unchanged until then and two forces added before a step both count; the enums
    /// keep Unity's values and flag bits, which Integrate shifts right to pick the frozen axes.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private RigidbodyInterpolation m_Interpolation;
        [SerializeField] private CollisionDetectionMode m_CollisionDetectionMode;
        private bool m_Sleeping;
        private Vector3 m_Velocity, m_AngularVelocity;
        // Velocity changes from forces added since the last step; applied by the next one, as in Unity.
        private Vector3 m_PendingVelocity, m_PendingAngular;

        public Rigidbody() { Physics.Register(); }

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; if (!value) m_Sleeping = false; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation : m_Constraints & ~RigidbodyConstraints.FreezeRotation; }
        }
        public RigidbodyInterpolation interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
        public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }
        public bool detectCollisions { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
        public float maxAngularVelocity { get; set; } = 7f;
        public float maxDepenetrationVelocity { get; set; } = 1e+32f;
        /// <summary>
        /// The threshold is stored but never read, so a body here sleeps only when Sleep is called,
        /// unlike Unity, which puts a body to sleep by itself once its energy falls below this
        /// value.
        /// </summary>
        public float sleepThreshold { get; set; } = 0.005f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public bool IsSleeping() { return m_Sleeping; }
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }

        /// <summary>
        /// Both set the transform at once, unlike Unity, where a kinematic body is moved to the
        /// target during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>
        /// One fixed step: the added forces and gravity change the velocities, drag slows them
        /// (v / (1 + drag dt)), frozen axes are zeroed, then the body moves and turns by them.
        /// Kinematic and sleeping bodies stay where they are put.
        /// </summary>
        internal void Integrate(float dt)
        {
            Vector3 dv = m_PendingVelocity, dw = m_PendingAngular;
            m_PendingVelocity = m_PendingAngular = Vector3.zero;
            if (m_IsKinematic || m_Sleeping) return;
            Vector3 v = (m_Velocity + dv + (m_UseGravity ? Physics.gravity * dt : Vector3.zero)) / (1f + m_Drag * dt);
            Vector3 w = Vector3.ClampMagnitude((m_AngularVelocity + dw) / (1f + m_AngularDrag * dt), maxAngularVelocity);
            m_Velocity = Freeze(v, (int)m_Constraints >> 1);
            m_AngularVelocity = Freeze(w, (int)m_Constraints >> 4);
            transform.position += m_Velocity * dt;
            float angle = m_AngularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, m_AngularVelocity.normalized) * transform.rotation;
        }

        /// <summary>Zeroes the world axes whose bit (x = 1, y = 2, z = 4) is set.</summary>
        private static Vector3 Freeze(Vector3 v, int axes)
        {
            return new Vector3((axes & 1) != 0 ? 0f : v.x, (axes & 2) != 0 ? 0f : v.y, (axes & 4) != 0 ? 0f : v.z);
        }

        /// <summary>The velocity change a force gives in one fixed step, by mode.</summary>
        private Vector3 Change(Vector3 force, ForceMode mode, float massOrInertia)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / massOrInertia);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / massOrInertia;
                default: return force;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            m_PendingVelocity += Change(force, mode, m_Mass);
            m_Sleeping = false;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            // Torque is divided by the mass in Force and Impulse modes, unlike Unity, which uses
            // the inertia tensor.
            m_PendingAngular += Change(torque, mode, m_Mass);
            m_Sleeping = false;
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }
        /// <summary>Pushes the body away from position, full at the centre and fading to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 offset = worldCenterOfMass - from;
            float distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce((distance > 0f ? offset / distance : Vector3.up) * explosionForce * scale, mode);
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return GetPointVelocity(transform.TransformPoint(relativePoint)); }

        public void ResetCenterOfMass() { centerOfMass = Vector3.zero; }
        /// <summary>
        /// Restores fixed defaults, unlike Unity, which recomputes the tensor and its rotation from
        /// the attached colliders.
        /// </summary>
        public void ResetInertiaTensor() { inertiaTensor = Vector3.one; inertiaTensorRotation = Quaternion.identity; }
        /// <summary>Mass from density and the volume of the attached colliders' bounds.</summary>
        public void SetDensity(float density)
        {
            float volume = 0f;
            foreach (Collider c in OwnColliders()) { Vector3 s = c.bounds.size; volume += s.x * s.y * s.z; }
            if (volume > 0f) mass = density * volume;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Collider[] own = OwnColliders();
            if (own.Length == 0) return transform.position;
            Bounds b = own[0].bounds;
            for (int i = 1; i < own.Length; i++) b.Encapsulate(own[i].bounds);
            return b.ClosestPoint(position);
        }

        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = SweepTestAll(direction, maxDistance, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>Sweeps the bounds of the body's colliders along direction, ignoring the body itself.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance = Mathf.Infinity, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Collider[] own = OwnColliders();
            if (own.Length == 0) return new RaycastHit[0];
            Bounds b = own[0].bounds;
            for (int i = 1; i < own.Length; i++) b.Encapsulate(own[i].bounds);
            return Physics.CastAll(b.center, direction, b.extents, maxDistance, Physics.AllLayers, queryTriggerInteraction, own);
        }

        private Collider[] OwnColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && c.attachedRigidbody == this) list.Add(c);
            return list.ToArray();
        }
    }
}
