// Stand-in for Unity: 2D physics, reduced to what the game needs. Rigidbody2D keeps a velocity only (the
// scripts move transforms themselves); each fixed step, colliders that start to overlap get
// OnTriggerEnter2D (either one a trigger) or OnCollisionEnter2D, on their object and their body's object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        public Bounds bounds
        {
            get
            {
                Vector2[] corners = LocalCorners();
                var b = new Bounds(transform.TransformPoint(corners[0]), Vector3.zero);
                foreach (var p in corners) b.Encapsulate(transform.TransformPoint(p));
                return b;
            }
        }

        internal virtual Vector2[] LocalCorners() { return new[] { offset }; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2[] LocalCorners()
        {
            Vector2 h = size / 2f;
            return new[] { offset - h, offset + h, offset + new Vector2(h.x, -h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Vector2[] LocalCorners() { return points.Select(p => p + offset).ToArray(); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(offset); } }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }

        internal override Vector2[] LocalCorners()
        {
            return new[] { offset - Vector2.one * radius, offset + Vector2.one * radius };
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public static class Physics2D
    {
        static HashSet<long> s_Touching = new HashSet<long>();
        static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        /// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
            if (ignore) s_IgnoredLayers.Add(key);
            else s_IgnoredLayers.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_IgnoredLayers.Contains(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2));
        }

        internal static void Clear() { s_Touching.Clear(); }

        static long Key(Collider2D a, Collider2D b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

        internal static void Simulate()
        {
            var colliders = Engine.components.OfType<Collider2D>()
                .Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    // isKinematic is never checked, so a kinematic body against another kinematic
                    // body or a body-less collider still gets OnCollisionEnter2D, which Unity by
                    // default does not send.
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (GetIgnoreLayerCollision(colliders[i].gameObject.layer, colliders[j].gameObject.layer)) continue;
                    if (!Overlap(colliders[i], colliders[j])) continue;
                    long key = Key(colliders[i], colliders[j]);
                    now.Add(key);
                    if (!s_Touching.Contains(key)) entered.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
                }
            }
            // Only enter messages exist here: pairs that stop overlapping just drop out of the
            // set, with no exit or stay messages as Unity sends.
            s_Touching = now;
            foreach (var pair in entered)
            {
                Collider2D a = pair.Key, b = pair.Value;
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        static void Send(Collider2D self, string message, object arg)
        {
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return ((Vector2)(ca.WorldCenter - cb.WorldCenter)).sqrMagnitude < r * r;
            }
            if (ca != null) return CircleBox(ca, b.bounds);
            if (cb != null) return CircleBox(cb, a.bounds);
            // Boxes and polygons are compared by their axis-aligned world bounds, so rotated or
            // non-rectangular shapes touch over a wider area than in Unity.
            Bounds ba = a.bounds, bb = b.bounds;
            return ba.min.x < bb.max.x && bb.min.x < ba.max.x && ba.min.y < bb.max.y && bb.min.y < ba.max.y;
        }

        static bool CircleBox(CircleCollider2D c, Bounds box)
        {
            Vector3 p = c.WorldCenter;
            float x = Mathf.Clamp(p.x, box.min.x, box.max.x);
            float y = Mathf.Clamp(p.y, box.min.y, box.max.y);
            float r = c.WorldRadius;
            return (p.x - x) * (p.x - x) + (p.y - y) * (p.y - y) < r * r;
        }
    }
}
