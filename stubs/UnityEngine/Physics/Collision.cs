// Stand-in for UnityEngine.Collision: what OnCollisionEnter receives, seen from one side.
namespace UnityEngine
{
    public class Collision
    {
        readonly Collider colliderField;

        internal Collision(Collider other)
        {
            colliderField = other;
        }

        public Rigidbody rigidbody { get { return colliderField != null ? colliderField.attachedRigidbody : null; } }
        /// <summary>As in Unity: the other body's object if it has a Rigidbody, else the other collider's object.</summary>
        public GameObject gameObject { get { var rb = rigidbody; return rb != null ? rb.gameObject : colliderField != null ? colliderField.gameObject : null; } }
        public Transform transform { get { var go = gameObject; return go != null ? go.transform : null; } }
    }
}
