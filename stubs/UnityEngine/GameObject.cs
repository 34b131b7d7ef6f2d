// Stand-in for UnityEngine's GameObject: components, active state with OnEnable/OnDisable propagation, Find, SendMessage.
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
        public string tag { get; set; } = "Untagged";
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
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(includeInactive).OfType<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(includeInactive).Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInParent<T>() => InParents().OfType<T>().FirstOrDefault();
        public Component GetComponentInParent(Type type) => InParents().FirstOrDefault(type.IsInstanceOfType);

        /// <summary>Components of this object and its descendants, depth first; inactive objects only if asked.</summary>
        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<Component>();
            return components.Concat(transform.children.SelectMany(c => c.gameObject.InChildren(includeInactive))).ToList();
        }

        IEnumerable<Component> InParents()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) yield return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(components.OfType<MonoBehaviour>().ToArray(), methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(GetComponentsInChildren<MonoBehaviour>(), methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split(new[] { '/' }, 2);
            bool rooted = name.StartsWith("/");
            if (rooted) parts = name.Substring(1).Split(new[] { '/' }, 2);
            foreach (var g in EngineHost.objects)
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g.transform.parent != null)) continue;
                var found = parts.Length == 1 ? g : g.transform.Find(parts[1])?.gameObject;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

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
