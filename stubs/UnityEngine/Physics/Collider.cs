// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider (PhysX shapes), plain: boxes and spheres.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledField = true;
        bool isTriggerField;

        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        public bool isTrigger { get { return isTriggerField; } set { isTriggerField = value; } }

        /// <summary>The nearest Rigidbody on this object or its parents, as in Unity.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live { get { return !destroyed && enabledField && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>The world-space shape; a plain Collider is a point box at its transform.</summary>
        internal virtual Shape WorldShape() { return Shape.Box(transform, Vector3.zero, Vector3.zero); }

        public Vector3 ClosestPoint(Vector3 position) { return WorldShape().Closest(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape WorldShape() { return Shape.Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape WorldShape() { return Shape.Sphere(transform, center, radius); }
    }

    /// <summary>A world-space oriented box (center c, unit axes, half extents e) or sphere (center c, radius r).</summary>
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c;
        public float r;
        public Vector3 ax, ay, az, e;
        public Vector3 min, max;

        public Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }

        public static Shape Sphere(Transform t, Vector3 center, float radius)
        {
            var s = t.lossyScale;
            var scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            var sh = new Shape { sphere = true, c = t.TransformPoint(center), r = Mathf.Abs(radius) * scale };
            var ext = new Vector3(sh.r, sh.r, sh.r);
            sh.min = sh.c - ext; sh.max = sh.c + ext;
            return sh;
        }

        public static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            var sh = new Shape { c = t.TransformPoint(center) };
            var rot = t.rotation;
            sh.ax = Unit(t.TransformVector(new Vector3(size.x * 0.5f, 0f, 0f)), rot * Vector3.right, out sh.e.x);
            sh.ay = Unit(t.TransformVector(new Vector3(0f, size.y * 0.5f, 0f)), rot * Vector3.up, out sh.e.y);
            sh.az = Unit(t.TransformVector(new Vector3(0f, 0f, size.z * 0.5f)), rot * Vector3.forward, out sh.e.z);
            var ext = new Vector3(
                Mathf.Abs(sh.ax.x) * sh.e.x + Mathf.Abs(sh.ay.x) * sh.e.y + Mathf.Abs(sh.az.x) * sh.e.z,
                Mathf.Abs(sh.ax.y) * sh.e.x + Mathf.Abs(sh.ay.y) * sh.e.y + Mathf.Abs(sh.az.y) * sh.e.z,
                Mathf.Abs(sh.ax.z) * sh.e.x + Mathf.Abs(sh.ay.z) * sh.e.y + Mathf.Abs(sh.az.z) * sh.e.z);
            sh.min = sh.c - ext; sh.max = sh.c + ext;
            return sh;
        }

        static Vector3 Unit(Vector3 v, Vector3 fallback, out float length)
        {
            length = v.magnitude;
            return length > 1e-9f ? v / length : fallback;
        }

        /// <summary>Smallest half extent: how far the shape may move in a step before it could skip something.</summary>
        public float MinHalf { get { return sphere ? r : Mathf.Min(e.x, Mathf.Min(e.y, e.z)); } }

        public Vector3 Closest(Vector3 p)
        {
            var d = p - c;
            if (sphere) return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
            return c + ax * Mathf.Clamp(Vector3.Dot(d, ax), -e.x, e.x)
                     + ay * Mathf.Clamp(Vector3.Dot(d, ay), -e.y, e.y)
                     + az * Mathf.Clamp(Vector3.Dot(d, az), -e.z, e.z);
        }

        public bool BoundsOverlap(Shape o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }

        float Project(Vector3 axis)
        {
            if (sphere) return r * axis.magnitude;
            return e.x * Mathf.Abs(Vector3.Dot(ax, axis)) + e.y * Mathf.Abs(Vector3.Dot(ay, axis)) + e.z * Mathf.Abs(Vector3.Dot(az, axis));
        }

        public bool Overlaps(Shape o)
        {
            if (!BoundsOverlap(o)) return false;
            if (sphere && o.sphere) return (o.c - c).sqrMagnitude <= (r + o.r) * (r + o.r);
            if (sphere) return (o.Closest(c) - c).sqrMagnitude <= r * r;
            if (o.sphere) return (Closest(o.c) - o.c).sqrMagnitude <= o.r * o.r;
            // Two oriented boxes: separating-axis test over the 15 candidate axes.
            var d = o.c - c;
            for (int i = 0; i < 3; i++)
            {
                if (Separates(Axis(i), d, o)) return false;
                if (Separates(o.Axis(i), d, o)) return false;
            }
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    var axis = Vector3.Cross(Axis(i), o.Axis(j));
                    if (axis.sqrMagnitude > 1e-8f && Separates(axis, d, o)) return false;
                }
            return true;
        }

        bool Separates(Vector3 axis, Vector3 d, Shape o)
        {
            return Mathf.Abs(Vector3.Dot(d, axis)) > Project(axis) + o.Project(axis) + 1e-5f;
        }

        /// <summary>
        /// The ray from origin along unit dir, up to maxDistance, against this shape: entry distance t and the
        /// surface normal there; inside is true (t = 0) when the origin is already in the shape.
        /// </summary>
        public bool Intersect(Vector3 origin, Vector3 dir, float maxDistance, out float t, out Vector3 normal, out bool inside)
        {
            // A ray whose origin lies in the shape is reported as a hit, with inside set and t =
            // 0, while Unity's raycasts do not detect a collider whose volume contains the ray's
            // origin.
            t = 0f; normal = -dir; inside = false;
            var o = origin - c;
            if (sphere)
            {
                float cc = o.sqrMagnitude - r * r;
                if (cc <= 0f) { inside = true; return true; }
                float b = Vector3.Dot(o, dir);
                if (b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                if (t > maxDistance) return false;
                normal = (o + dir * t).normalized;
                return true;
            }
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axisIn = 0; float signIn = 1f;
            for (int i = 0; i < 3; i++)
            {
                var a = Axis(i);
                float ext = e[i], p = Vector3.Dot(o, a), q = Vector3.Dot(dir, a);
                if (Mathf.Abs(q) < 1e-9f)
                {
                    if (p < -ext || p > ext) return false;
                    continue;
                }
                float t1 = (-ext - p) / q, t2 = (ext - p) / q;
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > tEnter) { tEnter = near; axisIn = i; signIn = q > 0f ? -1f : 1f; }
                if (far < tExit) tExit = far;
                if (tEnter > tExit) return false;
            }
            if (tExit < 0f) return false;
            if (tEnter <= 0f) { inside = true; return true; }
            if (tEnter > maxDistance) return false;
            t = tEnter;
            normal = Axis(axisIn) * signIn;
            return true;
        }
    }
}
