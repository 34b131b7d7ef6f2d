// Stand-in for UnityEngine's Object: names, Unity-style == null for destroyed objects, Instantiate (a copy), Destroy, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name { get => NameHolder._name; set => NameHolder._name = value; }
        internal virtual Object NameHolder => this;

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && this == null;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) EngineHost.pendingDestroy.Add(obj);
        }
        internal virtual void DestroyNow() => destroyed = true;

        /// <summary>Keeps a root object through level loads.</summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).dontDestroy = true;

        public static Object FindObjectOfType(Type type) =>
            EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Only a GameObject is copied in this stub: any other original, a component included,
        /// reaches Clone as null and throws NullReferenceException, unlike Unity, which copies the
        /// component's GameObject and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone(original as GameObject, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Clone(original as GameObject, position, rotation);

        /// <summary>
        /// Copies a prefab (every caller passes a GameObject): its hierarchy, and its components' serialized fields
        /// (shallow; references into the copied tree point at the copies).
        /// </summary>
        static GameObject Clone(GameObject source, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                {
                    if (from is Behaviour b) ((Behaviour)pair.Value)._enabled = b._enabled;
                    foreach (var f in SerializedFields(from.GetType()))
                    {
                        var v = f.GetValue(from);
                        // Values are copied by reference in this stub, so the copy shares the
                        // original's serialized arrays, lists and [Serializable] objects, unlike
                        // Unity, whose Instantiate gives the copy its own.
                        f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out var copy) ? copy : v);
                    }
                }
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is GameObject g) ((GameObject)pair.Value).activeSelf = g.activeSelf;
            if (root.activeInHierarchy) root.Propagate(true);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { activeSelf = false, layer = source.layer };
            map[source] = clone;
            map[source.transform] = clone.transform;
            var t = clone.transform;
            t.Attach(parent);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = clone.AddComponent(c.GetType());
            foreach (var child in source.transform.children.ToArray()) CloneTree(child.gameObject, t, map);
            return clone;
        }

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Fields Unity would serialize: public or [SerializeField] (plus auto-property backing fields, which hold the engine components' values).</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)
                        || f.Name.EndsWith("k__BackingField"))));
            return serializedFields[type] = list.ToArray();
        }

        /// <summary>What the engine's serializer leaves in a new component: null serialized arrays, lists and [Serializable] objects become empty ones.</summary>
        internal static void FillSerializedDefaults(object o, int depth = 0)
        {
            foreach (var f in SerializedFields(o.GetType()).Where(f => !f.Name.Contains('<')))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(t)) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (depth < 7 && IsSerializableClass(t)) FillSerializedDefaults(v, depth + 1);
            }
        }

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
    }
}
