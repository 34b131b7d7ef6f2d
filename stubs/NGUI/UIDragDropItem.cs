// Stand-in for NGUI's drag-and-drop item: the overridable drag steps, which do nothing here since nothing is dragged headless.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected virtual void Awake() { }
    protected virtual void OnDragStart() { }
    protected virtual void OnDragEnd() { }
    protected virtual void OnDragDropStart() { }
    protected virtual void OnDragDropMove(Vector2 delta) { }
    protected virtual void OnDragDropRelease(GameObject surface) { }
}
