// Stand-in for the Unity engine's physics, kept plain: Rigidbody velocity, sphere colliders,
// trigger and collision messages between overlapping colliders, and Physics.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger, enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>A force over one 0.02 s physics step.</summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        internal static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static SphereCollider[] Live() { return Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled).ToArray(); }

        /// <summary>Moves each Rigidbody, then sends the messages of the pairs that began, went on or ended.</summary>
        internal static void Step(float dt)
        {
            // Velocity alone moves a body here, with no gravity, drag or collision response,
            // though Unity applies gravity by default.
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.transform.position += rb.velocity * dt;
            var cols = Live();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < cols.Length; i++)
            {
                for (int j = i + 1; j < cols.Length; j++)
                {
                    SphereCollider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Contacts need a body, and a body's own colliders don't touch each other.
                    if ((!ra && !rb) || ra == rb || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    var trigger = a.isTrigger || b.isTrigger;
                    // OnCollisionStay and OnCollisionExit are never sent, unlike Unity.
                    if (!touching.Contains((a, b))) Tell(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", !trigger);
                    else if (trigger) Tell(a, b, "OnTriggerStay", false);
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && cols.Contains(p.Item1) && cols.Contains(p.Item2)).ToList())
            {
                if (a.isTrigger || b.isTrigger) Tell(a, b, "OnTriggerExit", false);
            }
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message, bool collision)
        {
            foreach (var (to, other) in new[] { (a, b), (b, a) })
            {
                foreach (var m in to.GetComponents<MonoBehaviour>().Where(m => m))
                {
                    Host.Send(m, message, collision ? new Collision { collider = other } : (object)other);
                }
            }
        }

        /// <summary>The nearest non-trigger collider along the ray, leaving out those that hold its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            var d = direction.normalized;
            var found = false;
            // Trigger colliders are always skipped, while Unity's Raycast hits them by default.
            foreach (var c in Live().Where(c => !c.isTrigger))
            {
                var oc = origin - c.transform.position;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - c.radius * c.radius, disc = b * b - cc;
                if (cc <= 0 || disc < 0) continue;
                var dist = -b - (float)Math.Sqrt(disc);
                if (dist < 0 || dist > maxDistance) continue;
                maxDistance = dist;
                found = true;
                hit = new RaycastHit { point = origin + d * dist, distance = dist, collider = c };
            }
            return found;
        }
    }
}
