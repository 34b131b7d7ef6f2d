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

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.transform.GetComponentInParent<T>();
    }
}

public static class NGUIMath
{
    /// <summary>Bounds of the widgets under trans, in trans's space (each widget a width × height rectangle centred on its position).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        var widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (var w in widgets)
        {
            var p = w.transform.position - trans.position;
            minX = Mathf.Min(minX, p.x - w.width / 2f); maxX = Mathf.Max(maxX, p.x + w.width / 2f);
            minY = Mathf.Min(minY, p.y - w.height / 2f); maxY = Mathf.Max(maxY, p.y + w.height / 2f);
        }
        return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, 0f), new Vector3(maxX - minX, maxY - minY, 0f));
    }
}
