// Stand-in for the physics step of UnityEngine.Physics: once per fixed step (Engine.FixedStep, after FixedUpdate) spring joints
// pull, rigidbodies integrate, and overlapping colliders send OnTrigger*/OnCollision* messages by Unity's rules. No collision response.
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static partial class Physics
    {
        private struct Shape
        {
            public Collider Collider;
            public Bounds Bounds;
            public Rigidbody Body;
        }

        /// <summary>The touching pairs of the last step and whether each touches as a trigger.</summary>
        private static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

        /// <summary>
        /// Hooks the step into the frame loop. Every new collider, rigidbody and joint calls it, so
        /// the hook comes back after Engine.Reset has cleared it.
        /// </summary>
        internal static void Register()
        {
            Engine.FixedStep -= Simulate;
            Engine.FixedStep += Simulate;
        }

        internal static void Simulate()
        {
            foreach (SpringJoint joint in Object.FindObjectsOfType<SpringJoint>()) joint.Apply();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Integrate(Time.fixedDeltaTime);
            UpdateContacts();
        }

        /// <summary>
        /// Pairs touch as triggers when either collider is a trigger and either has a rigidbody, and
        /// as a collision when neither is a trigger and either has a non-kinematic rigidbody. A pair
        /// that stops touching gets Exit; one whose collider was disabled or destroyed gets nothing, as in Unity.
        /// </summary>
        private static void UpdateContacts()
        {
            var shapes = new List<Shape>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) shapes.Add(new Shape { Collider = c, Bounds = c.bounds, Body = c.attachedRigidbody });

            var current = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.Body == b.Body || (a.Body != null && !a.Body.detectCollisions) || (b.Body != null && !b.Body.detectCollisions)) continue;
                    bool trigger = a.Collider.isTrigger || b.Collider.isTrigger;
                    if (!trigger && !IsDynamic(a.Body) && !IsDynamic(b.Body)) continue;
                    if (!Touching(a, b)) continue;
                    bool ordered = a.Collider.GetInstanceID() < b.Collider.GetInstanceID();
                    current[ordered ? (a.Collider, b.Collider) : (b.Collider, a.Collider)] = trigger;
                }
            }

            var live = new HashSet<Collider>();
            foreach (Shape s in shapes) live.Add(s.Collider);
            foreach (var pair in s_Contacts)
            {
                bool trigger;
                bool still = current.TryGetValue(pair.Key, out trigger) && trigger == pair.Value;
                if (!still && live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2)) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            }
            foreach (var pair in current)
            {
                bool trigger;
                bool stay = s_Contacts.TryGetValue(pair.Key, out trigger) && trigger == pair.Value;
                if (!stay) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Enter");
                else if (!Asleep(pair.Key.Item1.attachedRigidbody) || !Asleep(pair.Key.Item2.attachedRigidbody)) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Stay");
            }
            s_Contacts = current;
        }

        private static bool IsDynamic(Rigidbody body) { return body != null && !body.isKinematic; }
        private static bool Asleep(Rigidbody body) { return body == null || body.IsSleeping(); }

        private static bool Touching(Shape a, Shape b)
        {
            bool sa = a.Collider is SphereCollider, sb = b.Collider is SphereCollider;
            if (sa && sb) return (a.Bounds.center - b.Bounds.center).magnitude <= a.Bounds.extents.x + b.Bounds.extents.x;
            if (sa) return b.Bounds.SqrDistance(a.Bounds.center) <= a.Bounds.extents.x * a.Bounds.extents.x;
            if (sb) return a.Bounds.SqrDistance(b.Bounds.center) <= b.Bounds.extents.x * b.Bounds.extents.x;
            return a.Bounds.Intersects(b.Bounds);
        }

        /// <summary>Sends OnTrigger{phase}/OnCollision{phase} to both colliders' objects (and their rigidbodies' objects).</summary>
        private static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object toA = trigger ? (object)b : MakeCollision(a, b);
            object toB = trigger ? (object)a : MakeCollision(b, a);
            SendTo(a, message, toA);
            SendTo(b, message, toB);
        }

        private static void SendTo(Collider receiver, string message, object arg)
        {
            if (Object.IsNull(receiver)) return;
            GameObject own = receiver.gameObject;
            Rigidbody body = receiver.attachedRigidbody;
            Engine.SendMessageTo(own, message, arg);
            if (body != null && body.gameObject != own) Engine.SendMessageTo(body.gameObject, message, arg);
        }

        /// <summary>
        /// What self's scripts receive: one contact at the middle of the overlap of the bounds, its
        /// normal along the axis of least overlap pointing from the other collider toward self.
        /// </summary>
        private static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds bs = self.bounds, bo = other.bounds;
            Vector3 min = Vector3.Max(bs.min, bo.min), max = Vector3.Min(bs.max, bo.max), overlap = max - min;
            Vector3 away = bs.center - bo.center;
            Vector3 normal = overlap.x <= overlap.y && overlap.x <= overlap.z ? new Vector3(away.x < 0f ? -1f : 1f, 0f, 0f)
                : overlap.y <= overlap.z ? new Vector3(0f, away.y < 0f ? -1f : 1f, 0f) : new Vector3(0f, 0f, away.z < 0f ? -1f : 1f);
            var contact = new ContactPoint { point = (min + max) * 0.5f, normal = normal, thisCollider = self, otherCollider = other };
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 relative = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
            return new Collision(other, relative, new[] { contact });
        }
    }
}
