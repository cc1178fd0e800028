// Stand-in for the Unity engine's 2D physics: box colliders, bodies pushed by forces (no gravity),
// raycasts, and the trigger and collision messages when two colliders begin to touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal (Vector2 min, Vector2 max) Bounds(Vector3 position)
        {
            Vector3 s = transform.lossyScale;
            var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            var c = new Vector2(position.x + offset.x * s.x, position.y + offset.y * s.y);
            return (c - half, c + half);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        internal Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f * (1 / mass);
            else force += f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        const float touch = 0.01f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders() =>
            Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider2D>().Where(c => c.enabled).ToList();

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        /// <summary>The nearest collider along the ray, skipping those that hold its origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction * (1 / direction.magnitude);
            foreach (var c in Colliders())
            {
                var (min, max) = c.Bounds(c.transform.position);
                // A collider that holds the ray's origin is skipped. This differs from Unity,
                // where Physics2D.queriesStartInColliders is true by default, so such a collider
                // is hit at distance zero.
                if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y) continue;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, d.y, min.y, max.y, ref near, ref far)) continue;
                if (near < best.distance) best = new RaycastHit2D { collider = c, distance = near };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>Moves the bodies, stopping each at a solid collider, then reports new contacts.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders();
            foreach (var body in Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity += body.force * (dt / body.mass);
                body.force = Vector2.zero;
                if (body.velocity.sqrMagnitude == 0) continue;
                var own = all.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                Vector3 start = body.transform.position, move = body.velocity * dt;
                var solids = all.Where(o => !o.isTrigger && o.gameObject != body.gameObject &&
                    !own.Any(c => Overlap(c.Bounds(start), o.Bounds(o.transform.position), 0))).ToList();
                bool Blocked(float t) => own.Any(c => solids.Any(o => Overlap(c.Bounds(start + move * t), o.Bounds(o.transform.position), 0)));
                if (!Blocked(1)) { body.transform.position = start + move; continue; }
                float lo = 0, hi = 1;
                for (int i = 0; i < 20; i++) { float mid = (lo + hi) / 2; if (Blocked(mid)) hi = mid; else lo = mid; }
                body.transform.position = start + move * lo;
                // The body stops dead at the last free point the bisection found. Unity's solver
                // instead resolves the contact and can keep the body moving along it.
                body.velocity = Vector2.zero;
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            // Pairs are reported whether or not either object has a Rigidbody2D. In Unity, two
            // colliders with no body between them send no messages.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (Overlap(a.Bounds(a.transform.position), b.Bounds(b.transform.position), trigger ? 0 : touch)) now.Add((a, b));
                }
            // Only the enter messages are sent here, while Unity also sends Stay and Exit
            // messages.
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                else { Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b }); Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a }); }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell(Collider2D to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed) Engine.Send(m, message, arg);
        }
    }
}
