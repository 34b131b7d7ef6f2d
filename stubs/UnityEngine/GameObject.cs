// Stand-in for UnityEngine's GameObject: components, active state with Awake/OnEnable/OnDisable propagation, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy, isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(transform = new Transform { gameObject = this });
            if (!asset) EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        /// <summary>Sends Awake/OnEnable (on) or OnDisable (off) through this object and its active children.</summary>
        internal void Propagate(bool on)
        {
            if (isAsset || activeInHierarchy != on) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (on) b.Activate(); else b.Deactivate(true);
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Propagate(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            FillSerializedDefaults(c);
            components.Add(c);
            if (c is MonoBehaviour b && !isAsset)
            {
                EngineHost.behaviours.Add(b);
                if (activeInHierarchy) b.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => InChildren().OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            // Active state is ignored here; Unity returns only components on active objects.
            var c = components.OfType<T>().FirstOrDefault();
            return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Components of this object and its active descendants, depth first.</summary>
        IEnumerable<Component> InChildren() =>
            activeInHierarchy ? components.Concat(transform.children.SelectMany(c => c.gameObject.InChildren())).ToList() : Enumerable.Empty<Component>();

        public void SendMessage(string methodName) => SendMessage(methodName, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(components.OfType<MonoBehaviour>(), methodName, null, options);

        /// <summary>Finds an active object by its path from a root, "/Root/Child" (the form src uses).</summary>
        public static GameObject Find(string name)
        {
            // A name without '/' matches only root objects here; Unity finds an object of that
            // name anywhere in the hierarchy.
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in EngineHost.objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
            {
                var found = parts.Length == 1 ? g : g.transform.Find(parts[1])?.gameObject;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        /// <summary>Nothing is tagged: tags come from the editor's scenes and prefabs.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => null;

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow();
            transform.Attach(null);
            destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
