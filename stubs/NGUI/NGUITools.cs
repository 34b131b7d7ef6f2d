// Stand-in for NGUI's NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab as a child of parent, at the parent's origin and on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component { return go.GetComponentInParent<T>(); }
}

public static class NGUIMath
{
    /// <summary>Nothing is laid out, so the widgets span no area.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return new Bounds(); }
}
