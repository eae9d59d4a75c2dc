// Stand-in for UnityEngine.Physics2D (Unity 5), plain: colliders are world-space boxes and circles of active objects
// (found with Object.FindObjectsOfType<Collider2D>()), queried with layer masks. Step (called by EngineHost.Frame in
// the fixed step) moves Rigidbody2Ds, pushes dynamic bodies out of solid colliders, and sends the trigger and
// collision enter/stay/exit messages with GameObject.SendMessage.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Contacts closer than this count as touching (a body resting on a floor keeps its contact).
        const float ContactSlop = 0.01f;

        static Vector2 s_Gravity = new Vector2(0f, -9.81f);
        static Dictionary<Pair, bool> s_Contacts = new Dictionary<Pair, bool>();

        public static Vector2 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

        // ---- shapes ----

        struct Shape
        {
            public Collider2D collider;
            public Vector2 center;
            public Vector2 half;
            public float radius; // < 0 for a box

            public Shape(Collider2D c)
            {
                collider = c;
                center = c.WorldCenter;
                half = c.HalfExtents;
                radius = c.WorldRadius;
            }

            public Vector2 Min { get { return center - half; } }
            public Vector2 Max { get { return center + half; } }
        }

        static List<Shape> ActiveShapes()
        {
            List<Shape> list = new List<Shape>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c != null && c.IsActive) list.Add(new Shape(c));
            return list;
        }

        static Vector2 ClosestPointInBox(Vector2 min, Vector2 max, Vector2 p)
        {
            return new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
        }

        static bool OverlapsBox(Shape s, Vector2 min, Vector2 max, float slop)
        {
            if (s.radius >= 0f)
                return (ClosestPointInBox(min, max, s.center) - s.center).magnitude <= s.radius + slop;
            Vector2 smin = s.Min, smax = s.Max;
            return smin.x <= max.x + slop && smax.x >= min.x - slop && smin.y <= max.y + slop && smax.y >= min.y - slop;
        }

        static bool OverlapsCircle(Shape s, Vector2 c, float r, float slop)
        {
            if (s.radius >= 0f) return (s.center - c).magnitude <= s.radius + r + slop;
            return (ClosestPointInBox(s.Min, s.Max, c) - c).magnitude <= r + slop;
        }

        static bool Overlaps(Shape a, Shape b, float slop)
        {
            if (b.radius >= 0f) return OverlapsCircle(a, b.center, b.radius, slop);
            return OverlapsBox(a, b.Min, b.Max, slop);
        }

        internal static bool Touching(Collider2D a, Collider2D b, float slop)
        {
            return a.IsActive && b.IsActive && Overlaps(new Shape(a), new Shape(b), slop);
        }

        // ---- queries ----

        static bool Accepts(Shape s, int layerMask, float minDepth, float maxDepth)
        {
            Collider2D c = s.collider;
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            float z = c.transform.position.z;
            return z >= minDepth && z <= maxDepth;
        }

        // Distance along the (unit) direction at which the ray enters the shape; false when it misses.
        static bool Cast(Shape s, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (s.radius >= 0f)
            {
                Vector2 m = o - s.center;
                float b = Vector2.Dot(m, d);
                float c = m.sqrMagnitude - s.radius * s.radius;
                // A ray that starts inside a shape always counts as a hit at distance 0 with the
                // normal opposite the ray. Unity does the same only while its start-in-colliders
                // query setting is on.
                if (c <= 0f) return true;
                float disc = b * b - c;
                if (b > 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                normal = ((o + d * t) - s.center).normalized;
                return true;
            }
            Vector2 min = s.Min, max = s.Max;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            Vector2 nNear = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear)
                {
                    tNear = t1;
                    nNear = axis == 0 ? new Vector2(da > 0f ? -1f : 1f, 0f) : new Vector2(0f, da > 0f ? -1f : 1f);
                }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar || tFar < 0f) return false;
            }
            if (tNear <= 0f) return true;
            t = tNear;
            normal = nNear;
            return true;
        }

        static List<RaycastHit2D> CastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Shape s in ActiveShapes())
            {
                // Trigger colliders are hit just like solid ones. Unity does this by default, but
                // its queries-hit-triggers setting can turn it off, and this stub has no such
                // setting.
                if (!Accepts(s, layerMask, minDepth, maxDepth)) continue;
                float t;
                Vector2 n;
                if (!Cast(s, origin, d, out t, out n) || t > distance) continue;
                RaycastHit2D hit = new RaycastHit2D();
                hit.m_Collider = s.collider;
                hit.m_Distance = t;
                hit.m_Point = origin + d * t;
                hit.m_Normal = n;
                hits.Add(hit);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            List<RaycastHit2D> hits = CastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            return CastAll(origin, direction, distance, layerMask, minDepth, maxDepth).ToArray();
        }

        // ---- the fixed step ----

        struct Pair
        {
            public Collider2D a;
            public Collider2D b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
        }

        sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }

            public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
        }

        static bool IsDynamic(Rigidbody2D rb) { return !ReferenceEquals(rb, null) && rb.IsDynamic; }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Integrate(dt, s_Gravity);

            List<Shape> shapes = ActiveShapes();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Shape s in shapes) bodies.Add(s.collider.attachedRigidbody);

            Resolve(shapes, bodies);

            Dictionary<Pair, bool> current = new Dictionary<Pair, bool>(new PairComparer());
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ReferenceEquals(ra, null) && ReferenceEquals(rb, null)) continue;
                    if (ReferenceEquals(ra, rb)) continue;
                    if ((!ReferenceEquals(ra, null) && !ra.simulated) || (!ReferenceEquals(rb, null) && !rb.simulated)) continue;
                    Collider2D a = shapes[i].collider, b = shapes[j].collider;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !IsDynamic(ra) && !IsDynamic(rb)) continue;
                    if (Overlaps(shapes[i], shapes[j], ContactSlop)) current[new Pair(a, b)] = trigger;
                }
            }

            Dictionary<Pair, bool> previous = s_Contacts;
            s_Contacts = current;
            foreach (KeyValuePair<Pair, bool> kv in current)
            {
                bool was;
                bool stay = previous.TryGetValue(kv.Key, out was) && was == kv.Value;
                Notify(kv.Key, kv.Value, stay ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<Pair, bool> kv in previous)
            {
                bool now;
                if (current.TryGetValue(kv.Key, out now) && now == kv.Value) continue;
                // A destroyed collider's contacts end without a message; a disabled or moved-away one gets Exit.
                if (kv.Key.a == null || kv.Key.b == null) continue;
                Notify(kv.Key, kv.Value, "Exit");
            }
        }

        // Push dynamic solid bodies out of the solid colliders they overlap, along the axis of least overlap,
        // and stop their motion into the other collider.
        static void Resolve(List<Shape> shapes, List<Rigidbody2D> bodies)
        {
            for (int i = 0; i < shapes.Count; i++)
            {
                Rigidbody2D ra = bodies[i];
                if (!IsDynamic(ra) || shapes[i].collider.isTrigger) continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    Rigidbody2D rb = bodies[j];
                    if (j == i || ReferenceEquals(ra, rb) || shapes[j].collider.isTrigger) continue;
                    bool otherDynamic = IsDynamic(rb);
                    if (otherDynamic && j < i) continue; // each dynamic pair once
                    if (!ReferenceEquals(rb, null) && !rb.simulated) continue;

                    Shape sa = new Shape(shapes[i].collider), sb = new Shape(shapes[j].collider);
                    Vector2 delta = sa.center - sb.center;
                    float px = sa.half.x + sb.half.x - Mathf.Abs(delta.x);
                    float py = sa.half.y + sb.half.y - Mathf.Abs(delta.y);
                    if (px <= 0f || py <= 0f) continue;

                    Vector2 push = px < py
                        ? new Vector2(delta.x < 0f ? -px : px, 0f)
                        : new Vector2(0f, delta.y < 0f ? -py : py);
                    // Two dynamic bodies each move half the overlap, whatever their masses.
                    // Unity's solver shares the correction by mass.
                    if (otherDynamic)
                    {
                        Move(ra, push / 2f);
                        Move(rb, -push / 2f);
                    }
                    else
                    {
                        Move(ra, push);
                    }
                }
            }
        }

        static void Move(Rigidbody2D body, Vector2 push)
        {
            Transform t = body.transform;
            t.position = t.position + new Vector3(push.x, push.y, 0f);
            Vector2 v = body.velocity;
            // Only the velocity into the contact is zeroed. No bounce or friction is applied,
            // whereas Unity takes both from the colliders' physics materials.
            if (push.x != 0f && v.x * push.x < 0f) v.x = 0f;
            if (push.y != 0f && v.y * push.y < 0f) v.y = 0f;
            body.velocity = v;
        }

        static void Notify(Pair pair, bool trigger, string phase)
        {
            Collider2D a = pair.a, b = pair.b;
            if (trigger)
            {
                string message = "OnTrigger" + phase + "2D";
                Send(a, message, b);
                Send(b, message, a);
            }
            else
            {
                string message = "OnCollision" + phase + "2D";
                Send(a, message, MakeCollision(b));
                Send(b, message, MakeCollision(a));
            }
        }

        // To the collider's object and, if the collider sits on a child, to its Rigidbody2D's object too.
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // The collision as its receiver sees it: collider/gameObject/transform are the other one's.
        static Collision2D MakeCollision(Collider2D other)
        {
            Collision2D c = new Collision2D();
            c.m_Collider = other;
            return c;
        }
    }
}
