using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class EnumerableExtensions
{
    /// <summary>Runs the action on each item.</summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }

    /// <summary>Runs the action on each item with its index.</summary>
    public static void Each<T>(this IEnumerable<T> source, Action<T, int> action)
    {
        int index = 0;
        foreach (var item in source) action(item, index++);
    }

    /// <summary>The items as a list; an empty list for a null source.</summary>
    public static List<T> ToListOrEmpty<T>(this IEnumerable<T> source)
    {
        return source == null ? new List<T>() : source.ToList();
    }

    public static void DestroyGameOjects(this IEnumerable<GameObject> source)
    {
        source.ForEach(gameObject => UnityEngine.Object.Destroy(gameObject));
    }
}
