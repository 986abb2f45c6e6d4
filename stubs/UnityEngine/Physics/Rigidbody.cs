// Stand-in for UnityEngine.Rigidbody (PhysX), plain: motion by velocity, gravity and drag, no solver.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
        FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        float massField = 1f;
        bool isKinematicField;
        [NonSerialized] Vector3 velocityField, angularVelocityField;
        // Forces wait for the next fixed step, as in Unity: accelerations (Force, Acceleration) and velocity changes.
        [NonSerialized] internal Vector3 pendingAcceleration, pendingVelocityChange, pendingAngular;
        [NonSerialized] bool sleeping;

        public float mass { get { return massField; } set { massField = Mathf.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>A body made kinematic stops: its velocity is dropped, so a later teleport carries none over.</summary>
        public bool isKinematic
        {
            get { return isKinematicField; }
            set
            {
                if (value && !isKinematicField) { velocityField = angularVelocityField = Vector3.zero; ClearForces(); }
                isKinematicField = value;
            }
        }

        public Vector3 velocity { get { return velocityField; } set { velocityField = value; sleeping = false; } }

        public void Sleep() { velocityField = angularVelocityField = Vector3.zero; ClearForces(); sleeping = true; }

        void ClearForces() { pendingAcceleration = pendingVelocityChange = pendingAngular = Vector3.zero; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // A body on an inactive object, or a kinematic one, takes no forces.
            if (isKinematicField || !gameObject.activeInHierarchy) return;
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / massField; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocityChange += force / massField; break;
                default: pendingVelocityChange += force; break;
            }
        }

        /// <summary>
        /// The position argument is ignored in this stub, so the force only changes linear motion;
        /// Unity's AddForceAtPosition also applies a torque when the position is off the centre of
        /// mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

        /// <summary>One fixed step of motion: forces, wheels, gravity, drag, constraints, then the move. Returns the displacement.</summary>
        internal Vector3 Integrate(float step, WheelCollider[] wheels, Collider[] world)
        {
            if (isKinematicField || sleeping) { ClearForces(); return Vector3.zero; }
            var v = velocityField + pendingAcceleration * step + pendingVelocityChange;
            angularVelocityField += pendingAngular;
            ClearForces();

            bool grounded = false;
            if (wheels.Length > 0) v = WheelCollider.Drive(this, wheels, world, v, step, out grounded);
            var g = Physics.gravity;
            if (useGravity && !grounded) v += g * step;
            if (grounded && g != Vector3.zero)
            {
                // The wheels' suspension holds the body up: no falling while a wheel stands on something.
                var down = g.normalized;
                float fall = Vector3.Dot(v, down);
                if (fall > 0f) v -= down * fall;
            }
            v *= 1f / (1f + drag * step);

            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocityField = v;

            var w = angularVelocityField * (1f / (1f + angularDrag * step));
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            angularVelocityField = w;
            if (w != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * step * Mathf.Rad2Deg, w.normalized) * transform.rotation;

            var move = v * step;
            transform.position += move;
            return move;
        }
    }
}
