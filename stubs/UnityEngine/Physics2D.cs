// Stand-in for Unity's 2D physics (engine stub): rigidbodies with gravity and forces, box and circle
// colliders as axis-aligned bounds, dynamic bodies stopped by solid colliders, trigger messages and
// raycasts. Layers have fixed numbers here, in place of the project's tag manager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Extents { get { return Vector2.zero; } }
        internal Rigidbody2D Body { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

        // The axis-aligned box around the scaled, z-rotated shape.
        internal Bounds bounds
        {
            get
            {
                Vector2 e = Extents;
                Vector3 r = transform.rotation * new Vector3(1, 0, 0);
                float c = Math.Abs(r.x), s = Math.Abs(r.y);
                Vector3 half = new Vector3(c * e.x + s * e.y, s * e.x + c * e.y, 0);
                return new Bounds(transform.TransformPoint(offset), half * 2);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        internal float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        // The layers the scenes use: Unity's built-in ones and the project's own from 8 on.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "Overlay" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return layerName == "" ? -1 : Array.IndexOf(names, layerName); }
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static readonly Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

        internal static void Reset() { contacts.Clear(); }

        // Enabled colliders of live active objects (for the simulation: objects that were live before this frame).
        static List<Collider2D> Colliders(bool simulated)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject g in Engine.objects)
            {
                if (!g.Live || !g.activeInHierarchy || simulated && g.liveSince >= Engine.frame) continue;
                foreach (Component c in g.components) if (c is Collider2D col && col.enabled) list.Add(col);
            }
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        // Every collider on the ray (triggers too, and those the ray starts in), nearest first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len < 1e-6f) return hits.ToArray();
            Vector2 d = direction / len;
            foreach (Collider2D c in Colliders(false))
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * near, distance = near });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        // One fixed step: move the bodies, stop dynamic ones against solid colliders, then send trigger messages.
        internal static void Step(float dt)
        {
            List<Collider2D> cols = Colliders(true);
            Dictionary<Collider2D, Rigidbody2D> body = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Collider2D c in cols) body[c] = c.Body;
            HashSet<Rigidbody2D> bodies = new HashSet<Rigidbody2D>();
            foreach (GameObject g in Engine.objects)
                if (g.Live && g.activeInHierarchy && g.liveSince < Engine.frame)
                    foreach (Component c in g.components) if (c is Rigidbody2D rb) bodies.Add(rb);
            // Kinematic bodies stay where the scripts put them.
            foreach (Rigidbody2D rb in bodies)
            {
                Vector2 f = rb.force;
                rb.force = Vector2.zero;
                if (rb.isKinematic) continue;
                rb.velocity += (gravity * rb.gravityScale + f / rb.mass) * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                Collide(rb, cols, body);
            }
            // The bodies have moved: each collider's box once, for every pair it is tested in.
            Dictionary<Collider2D, Bounds> box = new Dictionary<Collider2D, Bounds>();
            foreach (Collider2D c in cols) box[c] = c.bounds;
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            foreach (Collider2D a in cols)
            {
                if (body[a] == null || body[a].isKinematic) continue; // as in Unity 5, a pair needs a dynamic body
                foreach (Collider2D b in cols)
                {
                    if (b == a || !a.isTrigger && !b.isTrigger || body[b] == body[a] || b.gameObject == a.gameObject) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    if (!now.ContainsKey(key) && box[a].Overlaps(box[b])) now[key] = new[] { a, b };
                }
            }
            foreach (KeyValuePair<long, Collider2D[]> p in now)
                Send(contacts.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", p.Value[0], p.Value[1]);
            foreach (KeyValuePair<long, Collider2D[]> p in contacts)
                if (!now.ContainsKey(p.Key)) Send("OnTriggerExit2D", p.Value[0], p.Value[1]);
            contacts.Clear();
            foreach (KeyValuePair<long, Collider2D[]> p in now) contacts[p.Key] = p.Value;
        }

        // Pushes the body's solid colliders out of the solid colliders that no dynamic body carries,
        // along the axis of least penetration, and stops the velocity on that axis.
        static void Collide(Rigidbody2D rb, List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> body)
        {
            foreach (Collider2D own in cols)
            {
                if (own.isTrigger || body[own] != rb) continue;
                foreach (Collider2D s in cols)
                {
                    if (s.isTrigger || body[s] != null && !body[s].isKinematic) continue;
                    Bounds a = own.bounds, b = s.bounds;
                    if (!a.Overlaps(b)) continue;
                    float px = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x), py = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                    bool pushRight = a.center.x > b.center.x, pushUp = a.center.y > b.center.y;
                    if (px < py)
                    {
                        rb.transform.position += new Vector3(pushRight ? px : -px, 0, 0);
                        if (pushRight ? rb.velocity.x < 0 : rb.velocity.x > 0) rb.velocity.x = 0;
                    }
                    else
                    {
                        rb.transform.position += new Vector3(0, pushUp ? py : -py, 0);
                        if (pushUp ? rb.velocity.y < 0 : rb.velocity.y > 0) rb.velocity.y = 0;
                    }
                }
            }
        }

        // The message goes to the scripts of both objects (disabled scripts too, as in Unity), if still there.
        static void Send(string message, Collider2D a, Collider2D b)
        {
            if (Engine.Active(a)) Engine.Message(a.gameObject, message, b);
            if (Engine.Active(b)) Engine.Message(b.gameObject, message, a);
        }
    }
}
