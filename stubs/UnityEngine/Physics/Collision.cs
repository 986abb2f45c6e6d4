// Stand-in for UnityEngine.Collision and ContactPoint: what OnCollisionEnter receives, seen from one side.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 pointField, normalField;
        internal Collider thisField, otherField;
        internal float separationField;

        public Vector3 point { get { return pointField; } }
        public Vector3 normal { get { return normalField; } }
        public Collider thisCollider { get { return thisField; } }
        public Collider otherCollider { get { return otherField; } }
        public float separation { get { return separationField; } }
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

        public Collider collider { get { return colliderField; } }
        public Rigidbody rigidbody { get { return colliderField != null ? colliderField.attachedRigidbody : null; } }
        /// <summary>As in Unity: the other body's object if it has a Rigidbody, else the other collider's object.</summary>
        public GameObject gameObject { get { var rb = rigidbody; return rb != null ? rb.gameObject : colliderField != null ? colliderField.gameObject : null; } }
        public Transform transform { get { var go = gameObject; return go != null ? go.transform : null; } }
        public ContactPoint[] contacts { get { return (ContactPoint[])contactsField.Clone(); } }
        public int contactCount { get { return contactsField.Length; } }
        public ContactPoint GetContact(int index) { return contactsField[index]; }
        public int GetContacts(ContactPoint[] contacts)
        {
            int n = System.Math.Min(contacts.Length, contactsField.Length);
            System.Array.Copy(contactsField, contacts, n);
            return n;
        }
        /// <summary>The other side's velocity minus this side's.</summary>
        public Vector3 relativeVelocity { get { return relativeVelocityField; } }
        /// <summary>No solver, so no impulse.</summary>
        public Vector3 impulse { get { return Vector3.zero; } }
    }
}
