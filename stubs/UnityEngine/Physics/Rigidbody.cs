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

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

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
        public float linearDamping { get { return drag; } set { drag = value; } }
        public float angularDamping { get { return angularDrag; } set { angularDrag = value; } }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        public float maxAngularVelocity { get; set; } = 7f;
        public float sleepThreshold { get; set; } = 0.005f;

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

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public Vector3 velocity { get { return velocityField; } set { velocityField = value; sleeping = false; } }
        public Vector3 linearVelocity { get { return velocity; } set { velocity = value; } }
        public Vector3 angularVelocity { get { return angularVelocityField; } set { angularVelocityField = value; sleeping = false; } }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void Sleep() { velocityField = angularVelocityField = Vector3.zero; ClearForces(); sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }

        void ClearForces() { pendingAcceleration = pendingVelocityChange = pendingAngular = Vector3.zero; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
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

        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

        /// <summary>Plain: only the linear part of the force acts; no torque about the centre of mass.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

        /// <summary>Plain: the inertia is taken as the mass about every axis.</summary>
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematicField || !gameObject.activeInHierarchy) return;
            sleeping = false;
            bool perMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
            bool perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            pendingAngular += (perMass ? torque / massField : torque) * (perStep ? Time.fixedDeltaTime : 1f);
        }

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
