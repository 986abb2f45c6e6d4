// Stand-in for UnityEngine.WheelCollider, plain: torque pushes the body, brakes slow it, steering turns it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each fixed step (for a non-kinematic body): a ray down from the wheel centre, radius + suspensionDistance long,
    /// finds the ground; motorTorque / (radius * body mass) accelerates the body along the wheel's forward (turned by
    /// steerAngle); brakeTorque decelerates it the same way without reversing; steerAngle yaws the body at a rate
    /// proportional to its forward speed. A grounded wheel holds the body up and stops its sideways slide.
    /// WheelColliders are not met by queries or contacts (their ground is found by the ray only).
    /// </summary>
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }

        [NonSerialized] float rpmField, spin;
        [NonSerialized] bool groundedField;

        internal override Shape WorldShape() { return Shape.Sphere(transform, center, radius); }

        Vector3 Forward { get { return Quaternion.AngleAxis(steerAngle, transform.up) * transform.forward; } }

        void FindGround(Rigidbody body, Collider[] world)
        {
            var origin = transform.TransformPoint(center);
            var down = -transform.up;
            groundedField = Physics.Cast(world, origin, down, radius + suspensionDistance, Physics.AllLayers,
                QueryTriggerInteraction.Ignore, body, out RaycastHit hit, null);
        }

        internal static Vector3 Drive(Rigidbody body, WheelCollider[] wheels, Collider[] world, Vector3 v, float step, out bool grounded)
        {
            grounded = false;
            var bt = body.transform;
            float yawRate = 0f;
            int steered = 0;
            foreach (var w in wheels)
            {
                w.FindGround(body, world);
                grounded |= w.groundedField;
                var fwd = w.Forward;
                float perTorque = 1f / (Mathf.Max(w.radius, 0.01f) * body.mass);
                v += fwd * (w.motorTorque * perTorque * step);
                if (w.brakeTorque > 0f)
                {
                    float vf = Vector3.Dot(v, fwd);
                    v -= fwd * (Mathf.Sign(vf) * Mathf.Min(Mathf.Abs(vf), w.brakeTorque * perTorque * step));
                }
                if (w.steerAngle != 0f)
                {
                    float arm = Mathf.Max(1f, 2f * Mathf.Abs(Vector3.Dot(w.transform.position - bt.position, bt.forward)));
                    yawRate += Vector3.Dot(v, bt.forward) * Mathf.Tan(w.steerAngle * Mathf.Deg2Rad) / arm;
                    steered++;
                }
            }
            if (steered > 0)
            {
                var turn = Quaternion.AngleAxis(yawRate / steered * step * Mathf.Rad2Deg, bt.up);
                bt.rotation = turn * bt.rotation;
                v = turn * v;
            }
            if (grounded)
            {
                var side = bt.right;
                v -= side * Vector3.Dot(v, side);
            }
            foreach (var w in wheels)
            {
                w.rpmField = Vector3.Dot(v, w.Forward) / (2f * Mathf.PI * Mathf.Max(w.radius, 0.01f)) * 60f;
                w.spin = (w.spin + w.rpmField * 6f * step) % 360f;
            }
            return v;
        }
    }
}
