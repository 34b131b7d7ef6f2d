// Stand-in for NGUI's drag-and-drop item and the UI camera's hovered object: the drag messages OnDragStart, OnDrag and OnDragEnd lead to the overridable steps; the drop surface is UICamera.hoveredObject.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The object under the pointer, which a drag is dropped on.</summary>
    public static GameObject hoveredObject;
}

public class UIDragDropItem : MonoBehaviour
{
    protected virtual void Awake() { }

    protected virtual void OnDragStart() { OnDragDropStart(); }

    void OnDrag(Vector2 delta) { OnDragDropMove(delta); }

    protected virtual void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }

    /// <summary>The item stops catching the pointer while it is carried.</summary>
    protected virtual void OnDragDropStart()
    {
        var c = GetComponent<Collider>();
        if (c != null) c.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector2 delta) { transform.localPosition += (Vector3)delta; }

    protected virtual void OnDragDropRelease(GameObject surface) { }
}
