// Stand-in for UnityEngine.Physics2D and its query types: casts and overlaps in the XY plane answered from the enabled 2D colliders of active objects, each seen as its bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every query walks the enabled colliders that pass a ContactFilter2D and tests each one's
    /// axis-aligned bounds flattened to XY. Casts sort their hits by distance, while overlaps keep
    /// the order that FindObjectsOfType returns. The forms that fill an array copy only as many
    /// results as fit and return that count.
    /// </summary>
    public enum CapsuleDirection2D { Vertical, Horizontal }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA { get; set; }
        public Vector2 pointB { get; set; }
        public float distance { get; set; }
        public bool isValid { get; set; }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public bool useDepth;
        public LayerMask layerMask;
        public float minDepth;
        public float maxDepth;

        public ContactFilter2D NoFilter()
        {
            useTriggers = true; useLayerMask = false; useDepth = false;
            return this;
        }

        internal bool Accepts(Collider2D c)
        {
            float z = c.transform.position.z;
            return (useTriggers || !c.isTrigger) && (!useLayerMask || ((1 << c.gameObject.layer) & layerMask) != 0)
                && (!useDepth || (z >= minDepth && z <= maxDepth));
        }
    }

    /// <summary>What OnCollision*2D messages receive.</summary>
    public class Collision2D
    {
        public Collision2D() { contacts = new ContactPoint2D[0]; }
        internal Collision2D(Collider2D other, Vector2 relativeVelocity, ContactPoint2D[] contacts)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public Collider2D collider { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        private static readonly int[] s_LayerCollisionMasks = NewMasks();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;

        private static int[] NewMasks()
        {
            var masks = new int[32];
            for (int i = 0; i < 32; i++) masks[i] = -1;
            return masks;
        }

        public static void SetLayerCollisionMask(int layer, int layerMask) { s_LayerCollisionMasks[layer] = layerMask; }

        // ------------------------------------------------------------------ the query core

        private static ContactFilter2D Filter(int layerMask, float minDepth, float maxDepth)
        {
            return new ContactFilter2D { useTriggers = queriesHitTriggers, useLayerMask = true, layerMask = layerMask, useDepth = true, minDepth = minDepth, maxDepth = maxDepth };
        }

        internal static IEnumerable<Collider2D> Colliders(ContactFilter2D filter)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && filter.Accepts(c)) yield return c;
        }

        /// <summary>Sweeps a box of half size extents from origin along direction against one collider.</summary>
        internal static bool Cast(Collider2D c, Vector2 origin, Vector2 direction, Vector2 extents, float maxDistance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            Bounds b = c.bounds;
            var flat = new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x + extents.x * 2f, b.size.y + extents.y * 2f, 0f));
            float distance;
            Vector3 start = new Vector3(origin.x, origin.y, 0f);
            // A cast that starts inside a collider misses that collider, unlike Unity, which by
            // default reports a hit at distance zero.
            if (direction.sqrMagnitude == 0f || flat.Contains(start) || !flat.IntersectRay(new Ray(start, direction), out distance) || distance > maxDistance)
                return false;
            Vector2 centre = origin + direction.normalized * distance;
            Vector2 local = centre - (Vector2)flat.center;
            float rx = flat.extents.x > 0f ? local.x / flat.extents.x : 0f, ry = flat.extents.y > 0f ? local.y / flat.extents.y : 0f;
            hit.collider = c;
            hit.distance = distance;
            hit.normal = Mathf.Abs(rx) >= Mathf.Abs(ry) ? new Vector2(Mathf.Sign(rx), 0f) : new Vector2(0f, Mathf.Sign(ry));
            hit.point = (Vector2)b.ClosestPoint(centre);
            return true;
        }

        internal static RaycastHit2D[] CastAll(Vector2 origin, Vector2 direction, Vector2 extents, float maxDistance, ContactFilter2D filter, Collider2D[] ignore = null)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(filter))
            {
                RaycastHit2D hit;
                if ((ignore == null || System.Array.IndexOf(ignore, c) < 0) && Cast(c, origin, direction, extents, maxDistance, out hit))
                    hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        private static RaycastHit2D First(RaycastHit2D[] hits) { return hits.Length > 0 ? hits[0] : default(RaycastHit2D); }

        private static Collider2D[] Overlap(float minX, float minY, float maxX, float maxY, ContactFilter2D filter)
        {
            var result = new List<Collider2D>();
            foreach (Collider2D c in Colliders(filter))
            {
                Bounds b = c.bounds;
                if (b.min.x <= maxX && b.max.x >= minX && b.min.y <= maxY && b.max.y >= minY) result.Add(c);
            }
            return result.ToArray();
        }

        private static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, ContactFilter2D filter)
        {
            return Overlap(point.x - size.x * 0.5f, point.y - size.y * 0.5f, point.x + size.x * 0.5f, point.y + size.y * 0.5f, filter);
        }

        private static Collider2D FirstOf(Collider2D[] colliders) { return colliders.Length > 0 ? colliders[0] : null; }

        private static int Fill<T>(T[] found, T[] results)
        {
            int count = Mathf.Min(found.Length, results.Length);
            System.Array.Copy(found, results, count);
            return count;
        }

        // ------------------------------------------------------------------ casts

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return First(RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return CastAll(origin, direction, Vector2.zero, distance, Filter(layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
        }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return RaycastAll(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
        }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return First(CircleCastAll(origin, radius, direction, distance, layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            // The circle is swept as a square with half size equal to the radius, so it can hit
            // near corners where Unity's circle would pass by.
            return CastAll(origin, direction, new Vector2(radius, radius), distance, Filter(layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return First(BoxCastAll(origin, size, angle, direction, distance, layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            // The angle is ignored, unlike Unity, which rotates the box by it.
            return CastAll(origin, direction, size * 0.5f, distance, Filter(layerMask, minDepth, maxDepth));
        }
        public static RaycastHit2D CapsuleCast(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            // Capsule direction and angle are ignored and the capsule is swept as its bounding
            // box, unlike Unity, which sweeps the rounded shape.
            return BoxCast(origin, size, angle, direction, distance, layerMask, minDepth, maxDepth);
        }
        public static RaycastHit2D[] CapsuleCastAll(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return BoxCastAll(origin, size, angle, direction, distance, layerMask, minDepth, maxDepth);
        }
        /// <summary>Casts a 3D ray against the 2D colliders, where it crosses their depth.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return First(GetRayIntersectionAll(ray, distance, layerMask));
        }
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(Filter(layerMask, -Mathf.Infinity, Mathf.Infinity)))
            {
                Bounds b = c.bounds;
                b.Expand(new Vector3(0f, 0f, 0.0001f));
                float d;
                if (b.IntersectRay(ray, out d) && d <= distance)
                    hits.Add(new RaycastHit2D { collider = c, distance = d, point = ray.GetPoint(d), normal = -(Vector2)ray.direction });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // ------------------------------------------------------------------ overlaps

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return Overlap(point.x, point.y, point.x, point.y, Filter(layerMask, minDepth, maxDepth));
        }
        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, Collider2D[] results)
        {
            return Fill(Overlap(point.x, point.y, point.x, point.y, contactFilter), results);
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return FirstOf(OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth));
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            var result = new List<Collider2D>();
            foreach (Collider2D c in Colliders(Filter(layerMask, minDepth, maxDepth)))
            {
                Bounds b = c.bounds;
                Vector2 closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                if ((closest - point).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            // The angle is ignored, unlike Unity, which rotates the box by it.
            return FirstOf(OverlapBoxAll(point, size, Filter(layerMask, minDepth, maxDepth)));
        }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            return FirstOf(OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth));
        }
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
            return Overlap(min.x, min.y, max.x, max.y, Filter(layerMask, minDepth, maxDepth));
        }
        public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            // Direction and angle are ignored and the capsule is tested as an unrotated box of its
            // size, unlike Unity.
            return FirstOf(OverlapBoxAll(point, size, Filter(layerMask, minDepth, maxDepth)));
        }
        /// <summary>The colliders overlapping the collider's bounds, itself excluded.</summary>
        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
        {
            Bounds b = collider.bounds;
            var found = new List<Collider2D>(Overlap(b.min.x, b.min.y, b.max.x, b.max.y, contactFilter));
            found.Remove(collider);
            return Fill(found.ToArray(), results);
        }
        /// <summary>The contacts of a collider: one per collider touching or overlapping it.</summary>
        public static int GetContacts(Collider2D collider, ContactPoint2D[] contacts)
        {
            Bounds b = collider.bounds;
            var found = new List<ContactPoint2D>();
            // Triggers and all layers count here, and contacts come from bounds overlapping at the
            // moment of the call, unlike Unity, which reports the contacts found by its last
            // simulation step.
            foreach (Collider2D other in Overlap(b.min.x, b.min.y, b.max.x, b.max.y, new ContactFilter2D().NoFilter()))
            {
                if (other == collider) continue;
                Vector2 point = (Vector2)other.bounds.ClosestPoint(b.center);
                Vector2 normal = ((Vector2)b.center - point).sqrMagnitude > 0f ? ((Vector2)b.center - point).normalized : Vector2.zero;
                found.Add(new ContactPoint2D { collider = other, otherCollider = collider, point = point, normal = normal });
            }
            return Fill(found.ToArray(), contacts);
        }
        /// <summary>Distance between the bounds of two colliders, negative when they overlap.</summary>
        public static ColliderDistance2D Distance(Collider2D colliderA, Collider2D colliderB)
        {
            if (colliderA == null || colliderB == null) return default(ColliderDistance2D);
            Bounds a = colliderA.bounds, b = colliderB.bounds;
            Vector2 pointB = (Vector2)b.ClosestPoint(a.center);
            Vector2 pointA = (Vector2)a.ClosestPoint(pointB);
            float gapX = Mathf.Max(a.min.x - b.max.x, b.min.x - a.max.x), gapY = Mathf.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            float distance = gapX > 0f || gapY > 0f ? (pointB - pointA).magnitude : Mathf.Max(gapX, gapY);
            return new ColliderDistance2D { pointA = pointA, pointB = pointB, distance = distance, isValid = true };
        }
    }
}
