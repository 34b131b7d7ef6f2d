using System;
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>Runs the action on each direct child (a copy of the list, so children may be moved or destroyed).</summary>
    public static void ForEachChild(this Transform transform, Action<Transform> action)
    {
        Enumerable.Range(0, transform.childCount).Select(transform.GetChild).ToList().ForEach(action);
    }

    public static void ForEachChild(this GameObject gameObject, Action<GameObject> action)
    {
        gameObject.transform.ForEachChild(child => action(child.gameObject));
    }

    public static void RemoveEachChild(this GameObject gameObject)
    {
        gameObject.transform.ForEachChild(child =>
        {
            child.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(child.gameObject);
        });
    }

    /// <summary>Parents to <paramref name="parent"/> with a reset local pose.</summary>
    public static void AttachToParent(this Transform transform, Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void AttachToParent(this GameObject gameObject, GameObject parent)
    {
        gameObject.transform.AttachToParent(parent.transform);
    }

    /// <summary>Parents a widget under an NGUI parent: reset local pose and the parent's layer.</summary>
    public static void AttachToNguiParent(this Transform transform, Transform parent)
    {
        transform.AttachToParent(parent);
        transform.gameObject.ApplyLayerToObjectWithChildren(parent.gameObject.layer);
    }

    public static void AttachToNguiParent(this GameObject gameObject, GameObject parent)
    {
        gameObject.transform.AttachToNguiParent(parent.transform);
    }

    /// <summary>Moves and turns the transform to match <paramref name="other"/>.</summary>
    public static void AlignWithObject(this Transform transform, Transform other)
    {
        transform.position = other.position;
        transform.rotation = other.rotation;
    }

    public static void ApplyLayerToObjectWithChildren(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        gameObject.ForEachChild(child => child.ApplyLayerToObjectWithChildren(layer));
    }

    /// <summary>
    /// Restarts the particle system on the transform, if it has one, by reactivating its object
    /// (its systems play on activation).
    /// </summary>
    public static Transform PlayParticlesIfPresent(this Transform transform)
    {
        if (transform.GetComponent<ParticleSystem>() != null)
        {
            transform.gameObject.SetActive(false);
            transform.gameObject.SetActive(true);
        }
        return transform;
    }

    /// <summary>
    /// Adds a selectable child (a collider on the selectable layer, sized by <paramref name="scale"/>)
    /// whose parent, the view's object, is what a tap on it selects.
    /// </summary>
    public static GameObject CreateSelectionZoneOnGameObjectForView(GameObject gameObject, ViewBase view, float scale)
    {
        var zone = new GameObject("SelectionZone");
        zone.transform.AttachToParent(gameObject.transform);
        zone.layer = Consts.SELECTABLE_LAYER_INT;
        zone.AddComponent<BoxCollider>().size = Vector3.one * scale;
        zone.AddComponent<ViewBaseReference>().ViewBase = view;
        return zone;
    }
}
