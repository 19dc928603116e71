// Stand-in for UnityEngine.Physics and its query types: casts and overlaps answered from the enabled colliders of active objects, each seen as its world bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        private static readonly string[] s_BuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The built-in layers only; other names give -1.</summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_BuiltinLayers, layerName); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /// <summary>What OnCollision* messages receive.</summary>
    public class Collision
    {
        public Collision() { contacts = new ContactPoint[0]; }
        internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public ContactPoint[] contacts { get; private set; }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        // ------------------------------------------------------------------ the query core

        internal static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction query)
        {
            bool triggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && (triggers || !c.isTrigger))
                    yield return c;
        }

        /// <summary>Sweeps a box of half size extents from origin along direction against one collider.</summary>
        internal static bool Cast(Collider c, Vector3 origin, Vector3 direction, Vector3 extents, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = c.bounds;
            var grown = new Bounds(b.center, b.size + extents * 2f);
            float distance;
            if (direction.sqrMagnitude == 0f || grown.Contains(origin) || !grown.IntersectRay(new Ray(origin, direction), out distance) || distance > maxDistance)
                return false;
            Vector3 centre = origin + direction.normalized * distance;
            Vector3 local = centre - grown.center, e = grown.extents;
            Vector3 ratio = new Vector3(e.x > 0f ? local.x / e.x : 0f, e.y > 0f ? local.y / e.y : 0f, e.z > 0f ? local.z / e.z : 0f);
            Vector3 normal = Mathf.Abs(ratio.x) >= Mathf.Abs(ratio.y) && Mathf.Abs(ratio.x) >= Mathf.Abs(ratio.z) ? new Vector3(Mathf.Sign(ratio.x), 0f, 0f)
                : Mathf.Abs(ratio.y) >= Mathf.Abs(ratio.z) ? new Vector3(0f, Mathf.Sign(ratio.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(ratio.z));
            hit.collider = c;
            hit.distance = distance;
            hit.normal = normal;
            hit.point = b.ClosestPoint(centre);
            return true;
        }

        internal static RaycastHit[] CastAll(Vector3 origin, Vector3 direction, Vector3 extents, float maxDistance, int layerMask, QueryTriggerInteraction query, Collider[] ignore = null)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask, query))
            {
                RaycastHit hit;
                if ((ignore == null || System.Array.IndexOf(ignore, c) < 0) && Cast(c, origin, direction, extents, maxDistance, out hit))
                    hits.Add(hit);
            }
            // Hits are sorted nearest first here. Unity makes no promise about the order of
            // RaycastAll and the other All results, so code that passes with this stub may rely on
            // an order Unity does not give.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        internal static bool CastFirst(Vector3 origin, Vector3 direction, Vector3 extents, float maxDistance, int layerMask, QueryTriggerInteraction query, out RaycastHit hit)
        {
            RaycastHit[] hits = CastAll(origin, direction, extents, maxDistance, layerMask, query);
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        private static Collider[] Overlap(System.Func<Bounds, bool> test, int layerMask, QueryTriggerInteraction query)
        {
            var result = new List<Collider>();
            foreach (Collider c in Colliders(layerMask, query))
                if (test(c.bounds)) result.Add(c);
            return result.ToArray();
        }

        private static Bounds CapsuleBounds(Vector3 point0, Vector3 point1, float radius)
        {
            var b = new Bounds(point0, Vector3.zero);
            b.Encapsulate(point1);
            b.Expand(radius * 2f);
            return b;
        }

        // ------------------------------------------------------------------ casts

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(origin, direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(origin, direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, queryTriggerInteraction);
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The sphere is swept as a cube of half size radius, so near the edges of a collider a
            // hit can be reported where Unity's sphere would pass by.
            return CastFirst(origin, direction, new Vector3(radius, radius, radius), maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(origin, direction, new Vector3(radius, radius, radius), maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // orientation is ignored here, so the box is always swept axis-aligned; Unity turns
            // the box by it.
            return CastFirst(center, direction, halfExtents, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(center, direction, halfExtents, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The capsule is swept as the box around it, corners included, which Unity's round
            // capsule does not reach.
            Bounds b = CapsuleBounds(point1, point2, radius);
            return CastFirst(b.center, direction, b.extents, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds b = CapsuleBounds(point1, point2, radius);
            return CastAll(b.center, direction, b.extents, maxDistance, layerMask, queryTriggerInteraction);
        }

        // ------------------------------------------------------------------ overlaps

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(b => b.SqrDistance(position) <= radius * radius, layerMask, queryTriggerInteraction);
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // orientation is ignored, so the box is tested axis-aligned, unlike Unity, and
            // CheckBox inherits this.
            var box = new Bounds(center, halfExtents * 2f);
            return Overlap(b => b.Intersects(box), layerMask, queryTriggerInteraction);
        }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = CapsuleBounds(point0, point1, radius);
            return Overlap(b => b.Intersects(box), layerMask, queryTriggerInteraction);
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
        }
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapBox(center, halfExtents, orientation, layerMask, queryTriggerInteraction).Length > 0;
        }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapCapsule(start, end, radius, layerMask, queryTriggerInteraction).Length > 0;
        }

        /// <summary>The point of the collider, placed at position and rotation, nearest to point.</summary>
        public static Vector3 ClosestPoint(Vector3 point, Collider collider, Vector3 position, Quaternion rotation)
        {
            // rotation is ignored, and the collider's world bounds are only shifted by position
            // minus its transform position. A turned collider therefore gives the nearest point on
            // its unturned box, while Unity places the real shape at both position and rotation.
            Bounds b = collider.bounds;
            var placed = new Bounds(b.center - collider.transform.position + position, b.size);
            return placed.ClosestPoint(point);
        }
    }
}
