// Stand-in for UnityEngine.Physics, RaycastHit and QueryTriggerInteraction (PhysX scene), plain: motion, contacts and queries, no solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        Collider colliderField;
        Vector3 pointField, normalField;
        float distanceField;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            colliderField = collider; pointField = point; normalField = normal; distanceField = distance;
        }

        public Vector3 point { get { return pointField; } set { pointField = value; } }
        public float distance { get { return distanceField; } set { distanceField = value; } }
        public Rigidbody rigidbody { get { return colliderField != null ? colliderField.attachedRigidbody : null; } }
        /// <summary>As in Unity: the hit body's transform if the collider has a Rigidbody, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                var rb = rigidbody;
                return rb != null ? rb.transform : colliderField != null ? colliderField.transform : null;
            }
        }
    }

    /// <summary>
    /// Simulate(step), called by the frame loop once per fixed step after FixedUpdate: moves the non-kinematic
    /// Rigidbodies (forces, wheels, gravity, drag), then finds which colliders touch (boxes and spheres; a body that
    /// moved further than its own half size in the step is also tested along the segment its centre swept) and sends
    /// OnTriggerEnter/Exit and OnCollisionEnter/Exit for pairs that began or stopped touching. Bodies pass through
    /// each other: there is no solver; only a body without wheels that falls onto a static collider rests there.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        struct Contact
        {
            public Collider a, b;
            public bool trigger;
            public Vector3 point, normal; // normal points from b toward a
            public Collider mover; // a body found along the segment it swept: point is where its centre met the other
            public float along;    // how far along that segment
        }

        static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();
        static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        static readonly int[] ignoredLayers = new int[32];

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
            if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
            else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return layer1 >= 0 && layer1 < 32 && layer2 >= 0 && layer2 < 32 && (ignoredLayers[layer1] & (1 << layer2)) != 0;
        }

        // ---- queries ----

        static Collider[] QueryColliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(c is WheelCollider)).ToArray();
        }

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (!c.isTrigger) return true;
            return queryTriggerInteraction == QueryTriggerInteraction.Collide || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        /// <summary>A ray against the given colliders; a collider the ray starts inside is not hit, as in Unity.</summary>
        internal static bool Cast(Collider[] colliders, Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction, Rigidbody ignore, out RaycastHit nearest, List<RaycastHit> all)
        {
            nearest = new RaycastHit();
            bool found = false;
            float len = direction.magnitude;
            if (len < 1e-9f || !(maxDistance >= 0f)) return false;
            var dir = direction / len;
            foreach (var c in colliders)
            {
                if (!Accepts(c, layerMask, queryTriggerInteraction)) continue;
                if (!ReferenceEquals(ignore, null) && ReferenceEquals(c.attachedRigidbody, ignore)) continue;
                if (!c.WorldShape().Intersect(origin, dir, maxDistance, out float t, out Vector3 n, out bool inside) || inside) continue;
                var hit = new RaycastHit(c, origin + dir * t, n, t);
                if (all != null) all.Add(hit);
                if (!found || t < nearest.distance) { nearest = hit; found = true; }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(QueryColliders(), origin, direction, maxDistance, layerMask, queryTriggerInteraction, null, out _, null);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(QueryColliders(), origin, direction, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo, null);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var ext = new Vector3(radius, radius, radius);
            var probe = new Shape { sphere = true, c = position, r = radius, min = position - ext, max = position + ext };
            return QueryColliders().Where(c => Accepts(c, layerMask, queryTriggerInteraction) && c.WorldShape().Overlaps(probe)).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = OverlapSphere(position, radius, layerMask, queryTriggerInteraction);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        // ---- the fixed step ----

        static bool Dynamic(Rigidbody rb) { return !ReferenceEquals(rb, null) && !rb.isKinematic; }

        public static void Simulate(float step)
        {
            if (step <= 0f) return;
            var live = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var solid = live.Where(c => !(c is WheelCollider)).ToArray();
            var bodyOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            var ownColliders = new Dictionary<Rigidbody, List<Collider>>(ReferenceEqualityComparer.Instance);
            var ownWheels = new Dictionary<Rigidbody, List<WheelCollider>>(ReferenceEqualityComparer.Instance);
            foreach (var c in live)
            {
                var rb = c.attachedRigidbody;
                bodyOf[c] = rb;
                if (rb == null) continue;
                if (c is WheelCollider w)
                {
                    if (!ownWheels.TryGetValue(rb, out var wl)) ownWheels[rb] = wl = new List<WheelCollider>();
                    wl.Add(w);
                }
                else
                {
                    if (!ownColliders.TryGetValue(rb, out var cl)) ownColliders[rb] = cl = new List<Collider>();
                    cl.Add(c);
                }
            }

            // 1. Motion. Remember where each moved collider's centre went, for the swept test.
            var swept = new Dictionary<Collider, Vector3[]>(ReferenceEqualityComparer.Instance);
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                ownColliders.TryGetValue(rb, out var own);
                var before = own == null ? null : own.Select(c => c.WorldShape().c).ToArray();
                var wheels = ownWheels.TryGetValue(rb, out var wl) ? wl.ToArray() : new WheelCollider[0];
                var move = rb.Integrate(step, wheels, solid);
                if (own == null || move == Vector3.zero) continue;
                for (int i = 0; i < own.Count; i++)
                {
                    var shape = own[i].WorldShape();
                    if ((shape.c - before[i]).magnitude > shape.MinHalf) swept[own[i]] = new[] { before[i], shape.c };
                }
            }

            // 2. Contacts: pairs with at least one body; a non-trigger pair needs a non-kinematic body.
            var shapes = solid.Select(c => c.WorldShape()).ToArray();
            var bodies = solid.Select(c => bodyOf[c]).ToArray();
            // Each collider's box, grown over the segment it swept, rules out the pairs that cannot touch.
            var lo = new Vector3[solid.Length];
            var hi = new Vector3[solid.Length];
            for (int i = 0; i < solid.Length; i++)
            {
                lo[i] = shapes[i].min; hi[i] = shapes[i].max;
                if (!swept.TryGetValue(solid[i], out var seg)) continue;
                var back = seg[0] - seg[1];
                lo[i] = Vector3.Min(lo[i], lo[i] + back); hi[i] = Vector3.Max(hi[i], hi[i] + back);
            }
            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < solid.Length; i++)
                for (int j = i + 1; j < solid.Length; j++)
                {
                    if (lo[i].x > hi[j].x || lo[j].x > hi[i].x || lo[i].y > hi[j].y || lo[j].y > hi[i].y
                        || lo[i].z > hi[j].z || lo[j].z > hi[i].z) continue;
                    Collider a = solid[i], b = solid[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ReferenceEquals(ra, null) && ReferenceEquals(rb, null)) continue;
                    if (ReferenceEquals(ra, rb)) continue;
                    if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || ignoredPairs.Contains(Key(a, b))) continue;
                    if (Touch(a, shapes[i], b, shapes[j], swept, out Vector3 point, out Vector3 normal, out Collider mover))
                        now[Key(a, b)] = new Contact { a = a, b = b, trigger = trigger, point = point, normal = normal, mover = mover,
                            along = Math.Max(Along(a, shapes[j], swept), Along(b, shapes[i], swept)) };
                }

            // 3. Messages: first the pairs that ended (also when a collider was disabled, deactivated or destroyed),
            //    then the new ones, nearest along a swept segment first. A pair whose collider a previous message switched
            //    off gets no Enter. A body that met a solid collider along its sweep is put back where it met it, as
            //    Unity's contact would hold it there, before it hears of the collision.
            var old = touching;
            touching = new Dictionary<long, Contact>();
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value, false);
            foreach (var pair in now.OrderBy(p => p.Value.along))
            {
                if (old.ContainsKey(pair.Key)) { touching[pair.Key] = pair.Value; continue; }
                if (!pair.Value.a.Live || !pair.Value.b.Live) continue;
                touching[pair.Key] = pair.Value;
                if (pair.Value.mover != null && !pair.Value.trigger)
                    pair.Value.mover.attachedRigidbody.transform.position += pair.Value.point - pair.Value.mover.WorldShape().c;
                Send(pair.Value, true);
                if (!pair.Value.trigger) Land(pair.Value, ownWheels);
            }
        }

        /// <summary>A body without wheels that falls onto a collider without a body (the contact faces up) comes to rest
        /// there, asleep until something pushes it, as Unity's contact would hold it: a crate landing on the ground.</summary>
        static void Land(Contact contact, Dictionary<Rigidbody, List<WheelCollider>> wheels)
        {
            Rigidbody ra = contact.a.attachedRigidbody, rb = contact.b.attachedRigidbody;
            var body = ReferenceEquals(ra, null) ? rb : ReferenceEquals(rb, null) ? ra : null;
            if (!Dynamic(body) || wheels.ContainsKey(body)) return;
            bool isA = ReferenceEquals(body, ra);
            // Met along its sweep: the contact's normal (from b toward a) is the surface's; else from the other's surface
            // to the body's centre.
            var c = (isA ? contact.a : contact.b).WorldShape().c;
            var up = contact.mover != null ? (isA ? contact.normal : -contact.normal) : c - (isA ? contact.b : contact.a).WorldShape().Closest(c);
            if (up.normalized.y > 0.7f && body.velocity.y < 0f) body.Sleep();
        }

        static bool Touch(Collider a, Shape sa, Collider b, Shape sb, Dictionary<Collider, Vector3[]> swept, out Vector3 point, out Vector3 normal, out Collider mover)
        {
            mover = null;
            if (sa.Overlaps(sb))
            {
                var onB = sb.Closest(sa.c);
                point = sa.Closest(onB);
                normal = sa.c - onB;
                if (normal.sqrMagnitude < 1e-12f) normal = sa.c - sb.c;
                normal = normal.sqrMagnitude < 1e-12f ? Vector3.up : normal.normalized;
                return true;
            }
            if (SweepHits(a, sb, swept, out point, out normal)) { mover = a; return true; }
            if (SweepHits(b, sa, swept, out point, out normal)) { mover = b; normal = -normal; return true; }
            return false;
        }

        /// <summary>The segment that mover's centre swept this step against a shape; normal is the shape's surface normal.</summary>
        static bool SweepHits(Collider mover, Shape other, Dictionary<Collider, Vector3[]> swept, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            if (!swept.TryGetValue(mover, out var seg)) return false;
            var d = seg[1] - seg[0];
            float len = d.magnitude;
            if (len < 1e-9f) return false;
            var dir = d / len;
            if (!other.Intersect(seg[0], dir, len, out float t, out normal, out bool inside)) return false;
            point = seg[0] + dir * t;
            if (inside) normal = -dir;
            return true;
        }

        /// <summary>How far along the segment it swept this step a collider's centre enters a shape it touches (a shell that
        /// ends its step in the ground beyond a plate meets the plate first); one its centre never enters counts from the
        /// segment's end. Not swept: 0.</summary>
        static float Along(Collider mover, Shape other, Dictionary<Collider, Vector3[]> swept)
        {
            if (!swept.TryGetValue(mover, out var seg)) return 0f;
            float len = (seg[1] - seg[0]).magnitude;
            return other.Intersect(seg[0], (seg[1] - seg[0]) / len, len, out float t, out _, out _) ? t : len;
        }

        static void Send(Contact contact, bool enter)
        {
            if (contact.trigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                Deliver(contact.a, message, contact.b);
                Deliver(contact.b, message, contact.a);
                return;
            }
            string name = enter ? "OnCollisionEnter" : "OnCollisionExit";
            Deliver(contact.a, name, new Collision(contact.b));
            Deliver(contact.b, name, new Collision(contact.a));
        }

        /// <summary>To the collider's object and, when the collider sits on a child of a body, to the body's object too.</summary>
        static void Deliver(Collider self, string message, object arg)
        {
            var go = self.gameObject;
            if (go == null) return;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
