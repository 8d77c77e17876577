// Stands in for Unity's 2D physics: colliders, queries filtered by layer mask, and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal virtual bool Contains(Vector2 p) { return false; }
        internal virtual bool Overlaps(Vector2 min, Vector2 max) { return false; }
        // Distance along the segment (0..1) where it first enters the collider, or -1.
        internal virtual float Enter(Vector2 a, Vector2 b) { return -1; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half { get { Vector2 s = Scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }
        internal override bool Contains(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }
        internal override bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 c = Center, h = Half;
            return c.x - h.x <= max.x && c.x + h.x >= min.x && c.y - h.y <= max.y && c.y + h.y >= min.y;
        }
        internal override float Enter(Vector2 a, Vector2 b)
        {
            Vector2 c = Center, h = Half, d = b - a;
            float t0 = 0, t1 = 1;
            if (!Clip(d.x, c.x - h.x - a.x, c.x + h.x - a.x, ref t0, ref t1) || !Clip(d.y, c.y - h.y - a.y, c.y + h.y - a.y, ref t0, ref t1)) return -1;
            return t0;
        }
        static bool Clip(float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return lo <= 0 && hi >= 0;
            float ta = lo / d, tb = hi / d;
            if (ta > tb) { float t = ta; ta = tb; tb = t; }
            t0 = Math.Max(t0, ta);
            t1 = Math.Min(t1, tb);
            return t0 <= t1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius { get { Vector2 s = Scale; return radius * Math.Max(s.x, s.y); } }
        internal override bool Contains(Vector2 p) { return (p - Center).magnitude <= Radius; }
        internal override bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 c = Center;
            var nearest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
            return (nearest - c).magnitude <= Radius;
        }
        internal override float Enter(Vector2 a, Vector2 b)
        {
            if (Contains(a)) return 0;
            Vector2 d = b - a, f = a - Center;
            float qa = d.x * d.x + d.y * d.y, qb = 2 * (f.x * d.x + f.y * d.y), qc = f.x * f.x + f.y * f.y - Radius * Radius;
            float disc = qb * qb - 4 * qa * qc;
            if (qa < 1e-12f || disc < 0) return -1;
            float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
            return t >= 0 && t <= 1 ? t : -1;
        }
    }

    /// <summary>
    /// Holds only a mass, which nothing in this file reads; no body is moved or kept apart from
    /// others, unlike Unity, which simulates a Rigidbody2D.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && !col.destroyed) yield return col;
        }

        /// <summary>
        /// The default mask of -1 takes every layer, while Unity's default of DefaultRaycastLayers
        /// leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            return Colliders(layerMask).FirstOrDefault(c => c.Contains(point));
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = -1)
        {
            var min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            var max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return Colliders(layerMask).Where(c => c.Overlaps(min, max)).ToArray();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = -1)
        {
            var hits = new List<RaycastHit2D>();
            float length = (end - start).magnitude;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Enter(start, end);
                if (t >= 0) hits.Add(new RaycastHit2D { collider = c, point = start + (end - start) * t, distance = t * length });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            float m = direction.magnitude;
            Vector2 end = origin + (m > 0 ? direction / m : Vector2.zero) * distance;
            RaycastHit2D[] hits = LinecastAll(origin, end, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        // After each fixed step: OnTriggerEnter2D/OnTriggerExit2D to both objects when a trigger starts or stops
        // overlapping another collider and one of the two objects has a Rigidbody2D.
        internal static void Step()
        {
            // Only enter and exit are sent: there is no OnTriggerStay2D for pairs that keep
            // touching, unlike Unity, which sends it at each fixed step.
            List<Collider2D> all = Colliders(-1).ToList();
            var bodies = new HashSet<GameObject>(all.Where(c => c.GetComponent<Rigidbody2D>() != null).Select(c => c.gameObject));
            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Collider2D a in all.Where(c => c.isTrigger))
                foreach (Collider2D b in all)
                {
                    // Two triggers meet only once, through the order of their hash codes, so each
                    // such pair is told once and not twice.
                    if (a == b || a.gameObject == b.gameObject || (b.isTrigger && b.GetHashCode() < a.GetHashCode())) continue;
                    if (!bodies.Contains(a.gameObject) && !bodies.Contains(b.gameObject)) continue;
                    if (Touch(a, b)) now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now.Where(p => !p.Key.destroyed && !p.Value.destroyed));
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (b is BoxCollider2D box) { Vector2 c = box.Center, h = box.Half; return a.Overlaps(c - h, c + h); }
            if (a is BoxCollider2D boxA) { Vector2 c = boxA.Center, h = boxA.Half; return b.Overlaps(c - h, c + h); }
            var ca = (CircleCollider2D)a;
            var cb = (CircleCollider2D)b;
            return (ca.Center - cb.Center).magnitude <= ca.Radius + cb.Radius;
        }

        static void Tell(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.Key, pair.Value), (pair.Value, pair.Key) })
                if (!self.destroyed && self.gameObject.activeInHierarchy)
                    foreach (Component c in self.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Engine.Send(mb, message, other, true);
        }
    }
}
