// Stand-in for the Unity engine: 2D physics with boxes only (bodies, solid colliders, triggers, queries, layers).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        [field: NonSerialized] public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        internal virtual Vector2 Size => Vector2.zero;

        internal bool Live => !destroyed && enabledField && go.activeInHierarchy;

        // the Rigidbody2D on this object or the nearest parent
        internal Rigidbody2D Body()
        {
            for (Transform t = go.transform; !(t is null); t = t.parentField)
            {
                Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                if (!(rb is null)) return rb;
            }
            return null;
        }

        // world box: the offset point moves with the transform, the size is scaled, rotation is ignored
        internal Box WorldBox()
        {
            Transform t = go.transform;
            Vector3 s = t.lossyScale;
            Vector3 c = t.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            float hx = Math.Abs(Size.x * s.x) / 2f, hy = Math.Abs(Size.y * s.y) / 2f;
            return new Box { minX = c.x - hx, maxX = c.x + hx, minY = c.y - hy, maxY = c.y + hy };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }

    internal struct Box
    {
        public float minX, maxX, minY, maxY;
        public bool Overlaps(Box o) => minX < o.maxX && o.minX < maxX && minY < o.maxY && o.minY < maxY;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Unity's built-in layers and the game's table in ProjectSettings/Layers.txt ("index name" lines)
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                var table = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int index)) table[parts[1].Trim()] = index;
                    }
                layers = table;
            }
            return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<long> touching = new HashSet<long>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        internal static void ResetState()
        {
            touching.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabledField) list.Add(col);
            return list;
        }

        // ---------- the step ----------
        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Rigidbody2D rb) bodies.Add(rb);
            List<Collider2D> colliders = LiveColliders();
            var solids = new List<Box>();
            foreach (Collider2D c in colliders)
                if (!c.isTrigger && c.Body() is null) solids.Add(c.WorldBox());

            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += gravity * rb.gravityScale * dt;
                    MoveDynamic(rb, colliders, solids, dt);
                }
                else if (rb.bodyType == RigidbodyType2D.Kinematic)
                    rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            // triggers: pairs that start to overlap, one a trigger, at least one with a body
            var boxes = new Box[colliders.Count];
            var rbs = new Rigidbody2D[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].WorldBox();
                rbs[i] = colliders[i].Body();
            }
            var now = new HashSet<long>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger || ReferenceEquals(rbs[i], rbs[j]) || !boxes[i].Overlaps(boxes[j])) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add((a, b));
                }
            touching = now;
            // Only OnTriggerEnter2D is raised here. Unity also sends OnTriggerStay2D while a pair
            // overlaps and OnTriggerExit2D when it separates, plus OnCollisionEnter2D,
            // OnCollisionStay2D and OnCollisionExit2D for solid contacts. This stub sends none of
            // those.
            foreach ((Collider2D a, Collider2D b) in enters)
            {
                TriggerEnter(a, b);
                TriggerEnter(b, a);
            }
        }

        // moves by velocity one axis at a time; a solid box in the way stops it there and zeroes that velocity
        static void MoveDynamic(Rigidbody2D rb, List<Collider2D> colliders, List<Box> solids, float dt)
        {
            var own = new List<Box>();
            foreach (Collider2D c in colliders)
                if (!c.isTrigger && ReferenceEquals(c.Body(), rb)) own.Add(c.WorldBox());
            Vector2 v = rb.velocity;
            float dx = Allowed(own, solids, v.x * dt, true);
            if (dx != v.x * dt) v.x = 0f;
            for (int i = 0; i < own.Count; i++)
            {
                Box b = own[i];
                b.minX += dx; b.maxX += dx;
                own[i] = b;
            }
            float dy = Allowed(own, solids, v.y * dt, false);
            if (dy != v.y * dt) v.y = 0f;
            rb.velocity = v;
            rb.transform.position += new Vector3(dx, dy, 0f);
        }

        static float Allowed(List<Box> own, List<Box> solids, float d, bool xAxis)
        {
            const float eps = 1e-4f;
            if (d == 0f) return 0f;
            float allowed = d;
            foreach (Box o in own)
                foreach (Box s in solids)
                {
                    float oMin = xAxis ? o.minX : o.minY, oMax = xAxis ? o.maxX : o.maxY;
                    float sMin = xAxis ? s.minX : s.minY, sMax = xAxis ? s.maxX : s.maxY;
                    bool across = xAxis ? o.maxY > s.minY + eps && o.minY < s.maxY - eps
                                        : o.maxX > s.minX + eps && o.minX < s.maxX - eps;
                    if (!across) continue;
                    if (d > 0f && oMax <= sMin + eps && oMax + d > sMin) allowed = Math.Min(allowed, Math.Max(0f, sMin - oMax));
                    if (d < 0f && oMin >= sMax - eps && oMin + d < sMax) allowed = Math.Max(allowed, Math.Min(0f, sMax - oMin));
                }
            return allowed;
        }

        // sent to the collider's object and to its body's object, disabled behaviours included as in Unity
        static void TriggerEnter(Collider2D self, Collider2D other)
        {
            if (!self.Live) return;
            Rigidbody2D rb = self.Body();
            foreach (GameObject go in rb is null || rb.go == self.go ? new[] { self.go } : new[] { self.go, rb.go })
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Engine.Send(mb, "OnTriggerEnter2D", other);
        }

        // ---------- queries: enabled colliders of active objects on the mask's layers ----------
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            var hit = new RaycastHit2D();
            float best = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                Box b = c.WorldBox();
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, d.x, b.minX, b.maxX, ref tMin, ref tMax) || !Slab(origin.y, d.y, b.minY, b.maxY, ref tMin, ref tMax)) continue;
                if (tMin < best)
                {
                    best = tMin;
                    hit = new RaycastHit2D { collider = c, point = origin + d * tMin, distance = tMin };
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                Box b = c.WorldBox();
                float dx = point.x - Math.Clamp(point.x, b.minX, b.maxX), dy = point.y - Math.Clamp(point.y, b.minY, b.maxY);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        public static int OverlapArea(Vector2 pointA, Vector2 pointB, ContactFilter2D contactFilter, Collider2D[] results)
        {
            var area = new Box
            {
                minX = Math.Min(pointA.x, pointB.x), maxX = Math.Max(pointA.x, pointB.x),
                minY = Math.Min(pointA.y, pointB.y), maxY = Math.Max(pointA.y, pointB.y)
            };
            int count = 0;
            foreach (Collider2D c in LiveColliders())
            {
                if (count >= results.Length) break;
                if (contactFilter.useLayerMask && (contactFilter.layerMask & (1 << c.go.layer)) == 0) continue;
                if (!contactFilter.useTriggers && c.isTrigger) continue;
                if (c.WorldBox().Overlaps(area)) results[count++] = c;
            }
            return count;
        }
    }
}
