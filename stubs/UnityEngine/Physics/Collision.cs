// Stand-in for UnityEngine.Collision and ContactPoint: what OnCollisionEnter receives, seen from one side.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 pointField, normalField;
        internal Collider thisField, otherField;
    }

    public class Collision
    {
        readonly Collider colliderField;
        readonly ContactPoint[] contactsField;
        readonly Vector3 relativeVelocityField;

        internal Collision(Collider other, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            colliderField = other;
            contactsField = contacts;
            relativeVelocityField = relativeVelocity;
        }

        public Rigidbody rigidbody { get { return colliderField != null ? colliderField.attachedRigidbody : null; } }
        /// <summary>As in Unity: the other body's object if it has a Rigidbody, else the other collider's object.</summary>
        public GameObject gameObject { get { var rb = rigidbody; return rb != null ? rb.gameObject : colliderField != null ? colliderField.gameObject : null; } }
        public Transform transform { get { var go = gameObject; return go != null ? go.transform : null; } }
    }
}
