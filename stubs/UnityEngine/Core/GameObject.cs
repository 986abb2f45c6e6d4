// Stand-in for UnityEngine.GameObject: components, activation, tags, layers and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] Transform transformField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            transformField = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transformField);
            Engine.objects.Add(this);
            foreach (var type in components) if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string and any layer number are accepted here; Unity throws when a tag is not
        /// defined in the project and logs an error for a layer outside 0 to 31.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && !destroyed && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, wasActive);
        }

        internal void Attach(Component comp)
        {
            comp.gameObjectField = this;
            components.Add(comp);
            if (comp is Transform t) transformField = t;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transformField is RectTransform))
            {
                var rect = new RectTransform();
                rect.CopyFrom(transformField);
                components.Remove(transformField);
                Attach(rect);
                return rect;
            }
            // A second plain Transform can be added here and then replaces the object's transform;
            // Unity does not add a second Transform and returns null with an error.
            var comp = (Component)Activator.CreateInstance(type, true);
            Attach(comp);
            if (comp is MonoBehaviour mb && Engine.loading == 0 && activeInHierarchy) Engine.Awaken(mb);
            return comp;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformField.children.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) received |= Engine.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static IEnumerable<GameObject> Live() { return Engine.objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var root in Live().Where(go => go.transformField.parent == null && go.name == parts[0]))
                {
                    var t = root.transformField.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Live().FirstOrDefault(go => go.name == name);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(go => go.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
