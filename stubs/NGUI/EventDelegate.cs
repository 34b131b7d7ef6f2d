// Stand-in for NGUI's EventDelegate: a callback, or a method looked up by name on a target with settable parameters, run in list order.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter { public object value; }

    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly MethodInfo method;

    /// <summary>One entry per parameter of the named method, filled by the caller.</summary>
    public Parameter[] parameters;

    public EventDelegate(Callback callback) { this.callback = callback; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    /// <summary>Runs the callback, or the method unless its target was destroyed.</summary>
    public void Execute()
    {
        if (callback != null) callback();
        else if (target != null) method.Invoke(target, parameters.Select(p => p.value).ToArray());
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { list.Add(ev); }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    /// <summary>Replaces whatever the list held.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }
}
