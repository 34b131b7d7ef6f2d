// Stand-in for uFrame's dependency container: instances registered by type and name, [Inject] members filled from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
    public InjectAttribute() { }
    public InjectAttribute(string name) { Name = name; }
    public string Name { get; }
}

public interface IGameContainer
{
    void InjectAll();
    T Resolve<T>(string name = null, bool requireInstance = false, params object[] args) where T : class;
    void Register<TSource, TTarget>();
    void RegisterInstance<TBase>(TBase instance, string name, bool injectNow);
    void RegisterInstance<TBase>(TBase instance, bool injectNow);
    void RegisterInstance(Type baseType, object instance, string name, bool injectNow);
}

public class GameContainer : IGameContainer
{
    readonly Dictionary<(Type, string), object> instances = new Dictionary<(Type, string), object>();

    /// <summary>A type mapping: nothing resolves a type that has no registered instance, so none is kept.</summary>
    public void Register<TSource, TTarget>() { }

    public void RegisterInstance<TBase>(TBase instance, string name, bool injectNow) => RegisterInstance(typeof(TBase), instance, name, injectNow);

    public void RegisterInstance<TBase>(TBase instance, bool injectNow) => RegisterInstance(typeof(TBase), instance, null, injectNow);

    /// <summary>A later registration under the same type and name replaces the earlier one.</summary>
    public void RegisterInstance(Type baseType, object instance, string name, bool injectNow)
    {
        instances[(baseType, name)] = instance;
        if (injectNow) Inject(instance);
    }

    /// <summary>The instance registered as <typeparamref name="T"/> under <paramref name="name"/>, else null.</summary>
    public T Resolve<T>(string name = null, bool requireInstance = false, params object[] args) where T : class
    {
        return (T)Resolve(typeof(T), name);
    }

    object Resolve(Type type, string name) => instances.TryGetValue((type, name), out var instance) ? instance : null;

    /// <summary>Fills the [Inject] members of every registered instance.</summary>
    public void InjectAll()
    {
        foreach (var instance in instances.Values.Distinct().ToList()) Inject(instance);
    }

    /// <summary>Sets each [Inject] field and property of <paramref name="target"/> that resolves to an instance.</summary>
    void Inject(object target)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(flags))
            {
                var inject = f.GetCustomAttribute<InjectAttribute>();
                var value = inject == null ? null : Resolve(f.FieldType, inject.Name);
                if (value != null) f.SetValue(target, value);
            }
            foreach (var p in t.GetProperties(flags))
            {
                var inject = p.GetCustomAttribute<InjectAttribute>();
                var value = inject == null ? null : Resolve(p.PropertyType, inject.Name);
                if (value != null) p.SetValue(target, value);
            }
        }
    }
}
