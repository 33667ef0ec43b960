// Stand-in for the Unity engine (UnityEngine): colliders, ray casts and trigger messages (Physics, Physics2D).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 direction
        {
            get { return m_direction; }
            set { m_direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + m_direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        /// <summary>True if something was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>3D collider; only boxes are tested (world AABB from position and scale).</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored. A box turned 45 degrees about z keeps its unturned size
                // here, while Unity's bounds grow to enclose the turned box. Since ray casts test
                // this box, they can miss or hit corners differently from Unity.
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>World AABB (z from the transform).</summary>
        public abstract Bounds bounds { get; }

        public abstract bool OverlapPoint(Vector2 point);

        internal Vector2 ToLocal(Vector2 point)
        {
            return (Vector2)transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z)) - offset;
        }

        internal static Bounds BoundsOf(Transform t, IEnumerable<Vector2> localPoints)
        {
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (Vector2 p in localPoints)
            {
                Vector3 w = pos + rot * Vector3.Scale(scale, p);
                x0 = Math.Min(x0, w.x);
                y0 = Math.Min(y0, w.y);
                x1 = Math.Max(x1, w.x);
                y1 = Math.Max(y1, w.y);
            }
            if (x0 > x1)
                return new Bounds(pos, Vector3.zero);
            return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, pos.z), new Vector3(x1 - x0, y1 - y0, 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector2 h = size / 2;
                return BoundsOf(transform, new[] { offset + new Vector2(-h.x, -h.y), offset + new Vector2(h.x, -h.y), offset + new Vector2(h.x, h.y), offset + new Vector2(-h.x, h.y) });
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = ToLocal(point);
            return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = worldRadius;
                Vector3 c = transform.TransformPoint(offset);
                return new Bounds(c, new Vector3(2 * r, 2 * r, 0));
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 c = transform.TransformPoint(offset);
            return Vector2.Distance(c, point) <= worldRadius;
        }
    }

    /// <summary>Paths of local points; a point inside an odd number of paths is inside.</summary>
    public class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// The collider starts as a single empty path, so OverlapPoint is false and bounds collapse
        /// to the position until SetPath is called. Unity gives a newly added polygon collider a
        /// default shape.
        /// </summary>
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index)
                paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
        }

        public override Bounds bounds
        {
            get
            {
                var all = new List<Vector2>();
                foreach (Vector2[] path in paths)
                    foreach (Vector2 p in path)
                        all.Add(p + offset);
                return BoundsOf(transform, all);
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = ToLocal(point);
            bool inside = false;
            foreach (Vector2[] path in paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if ((path[i].y > p.y) != (path[j].y > p.y) &&
                        p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
                }
            }
            return inside;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider, Collider)> contacts3D = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts2D = new HashSet<(Collider2D, Collider2D)>();

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        /// <summary>Nearest enabled BoxCollider of an active object on a layer in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in World.colliders3D)
            {
                if (!Usable(c) || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float t = Slab(ray, c.bounds);
                if (t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static float Slab(Ray ray, Bounds b)
        {
            // t0 starts at 0, so a ray whose origin lies inside a box hits it at distance 0.
            // Unity's ray casts do not detect colliders that contain the ray's origin.
            double t0 = 0, t1 = double.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                double o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                double d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                double l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
                double h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(d) < 1e-12)
                {
                    if (o < l || o > h)
                        return float.PositiveInfinity;
                    continue;
                }
                double tLo = (l - o) / d, tHi = (h - o) / d;
                t0 = Math.Max(t0, Math.Min(tLo, tHi));
                t1 = Math.Min(t1, Math.Max(tLo, tHi));
                if (t0 > t1)
                    return float.PositiveInfinity;
            }
            return (float)t0;
        }

        internal static bool Usable(Behaviour c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        /// <summary>Once a frame: Enter/Stay/Exit for overlapping pairs where at least one is a trigger.</summary>
        internal static void UpdateTriggers()
        {
            // Unlike Unity, no Rigidbody is needed here. Any usable trigger that overlaps a usable
            // collider on another GameObject produces the messages, and both sides are told.
            Pairs(World.colliders3D, contacts3D, (a, b, boundsA, boundsB) => boundsA.Intersects(boundsB), "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit");
            Pairs(World.colliders2D, contacts2D, (a, b, boundsA, boundsB) => Overlap2D(a, b), "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D");
        }

        /// <summary>Pairs has already found their bounds overlapping in x and y; two circles are tested exactly.</summary>
        static bool Overlap2D(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(ca.transform.TransformPoint(ca.offset), cb.transform.TransformPoint(cb.offset)) <= ca.worldRadius + cb.worldRadius;
            // Boxes and polygons, and a circle paired with either, count as touching as soon as
            // their axis-aligned bounds meet. So a circle near a box's corner can trigger here
            // where Unity's exact shape test would not.
            return true;
        }

        /// <summary>overlap gets the pair and their bounds, which overlap in x and y.</summary>
        static void Pairs<T>(List<T> all, HashSet<(T, T)> contacts, Func<T, T, Bounds, Bounds, bool> overlap, string enter, string stay, string exit) where T : Behaviour
        {
            if (contacts.Count == 0 && !all.Exists(c => IsTrigger(c) && Usable(c)))
                return;
            var live = new List<T>();
            var boxes = new List<Bounds>();
            foreach (T c in all)
            {
                if (Usable(c))
                {
                    live.Add(c);
                    boxes.Add(c is Collider2D c2 ? c2.bounds : ((Collider)(object)c).bounds);
                }
            }
            var now = new List<(T, T)>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!IsTrigger(live[i]))
                    continue;
                Bounds bi = boxes[i];
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i || (j < i && IsTrigger(live[j])) || live[i].gameObject == live[j].gameObject)
                        continue;
                    Bounds bj = boxes[j];
                    if (bi.min.x > bj.max.x || bi.max.x < bj.min.x || bi.min.y > bj.max.y || bi.max.y < bj.min.y)
                        continue;
                    (T, T) pair = i < j ? (live[i], live[j]) : (live[j], live[i]);
                    if (overlap(pair.Item1, pair.Item2, bi, bj))
                        now.Add(pair);
                }
            }
            var current = new HashSet<(T, T)>(now);
            foreach ((T a, T b) in new List<(T, T)>(contacts))
            {
                if (current.Contains((a, b)))
                    continue;
                contacts.Remove((a, b));
                Notify(a, b, exit);
            }
            foreach ((T a, T b) in now)
                Notify(a, b, contacts.Add((a, b)) ? enter : stay);
        }

        static bool IsTrigger(Behaviour c)
        {
            return c is Collider2D c2 ? c2.isTrigger : ((Collider)c).isTrigger;
        }

        static void Notify(Component a, Component b, string message)
        {
            Deliver(a.gameObject, message, b);
            Deliver(b.gameObject, message, a);
        }

        static void Deliver(GameObject go, string message, Component other)
        {
            if (go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
                {
                    System.Reflection.MethodInfo m = World.Lookup(c.GetType(), message)[1];
                    if (m != null)
                        World.Call(m, c, new object[] { other });
                }
            }
        }

        internal static void Clear()
        {
            contacts3D.Clear();
            contacts2D.Clear();
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest enabled 2D collider along the ray, on a layer in the mask.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            float best = float.PositiveInfinity;
            foreach (Collider2D c in World.colliders2D)
            {
                if (!Physics.Usable(c) || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float z = c.transform.position.z;
                float t = Math.Abs(ray.direction.z) < 1e-9f ? (Math.Abs(ray.origin.z - z) < 1e-6f ? 0 : -1) : (z - ray.origin.z) / ray.direction.z;
                if (t < 0 || t > distance || t >= best)
                    continue;
                Vector3 p = ray.GetPoint(t);
                if (c.OverlapPoint(p))
                {
                    best = t;
                    hit = new RaycastHit2D { point = p, distance = t, collider = c };
                }
            }
            return hit;
        }
    }
}
