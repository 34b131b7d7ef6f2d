/*
 * Turns taps into selection of scene objects. A multi-tap that is not over UI is raycast from the
 * camera against the selectable layers. A hit selects the collider's parent, or, when listeners
 * are subscribed, is handed to them as a Targetable instead. The current object is kept in
 * selected and is told of changes through OnSelected and OnDeselected messages.
 */
using UnityEngine;
using System;
using PathologicalGames;

public class BaseSelectionManager<T> : SceneSingleton<T> where T : SceneSingleton<T> {
	/// <summary>
	/// Starts with a no-op handler, so invoking it never meets a null event, and that default
	/// always counts as one entry in its invocation list.
	/// </summary>
	public static event Action<Targetable> OnTargetableClickedOverride = (t) => {};

    public Camera mainCameraOverload;
    public Camera uiCamera;
    public LayerMask uiMask;
    public LayerMask selectableObjectMask;
    public GameObject selected;

    public bool deselectOnEmptyTap = false;

    public const string SELECTED_EVENT = "OnSelected";
    public const string DESELECTED_EVENT = "OnDeselected";

    void Update() {
        // If the selected object has been disabled, deselect it.
        if (selected != null && !selected.activeSelf) {
            DoDeselectCurrent();
        }
    }
    

	bool IsCursorOnUI(Vector3 point) {
		return point.IsCursorOnUI (uiCamera, uiMask);
	}

    void OnEnable() {
        IT_Gesture.onMultiTapE += OnMultiTap;
    }

    void OnDisable() {
        IT_Gesture.onMultiTapE -= OnMultiTap;
        // Clearing the selection here sends OnDeselected to the selected object when the manager
        // is disabled.
        DoDeselectCurrent();
    }

    void OnMultiTap(Tap tap) {
        if (IsCursorOnUI(tap.pos))
            return;
        if (Camera.main == null && mainCameraOverload == null)
            return;

        Camera thisCam = mainCameraOverload != null ? mainCameraOverload : Camera.main;

        Ray ray = thisCam.ScreenPointToRay(tap.pos);
        RaycastHit objectHit;

        // Detect tap of a selectable object.
        if (Physics.Raycast(ray, out objectHit, Mathf.Infinity, selectableObjectMask)) {
            // Invoke OnTargetableClickedOverride if a listener is set.
            int invokeListLength = OnTargetableClickedOverride.GetInvocationList().Length;

            // More than one entry means a listener beyond the default no-op has subscribed, so the
            // tap goes to listeners and nothing is selected.
            if(invokeListLength > 1) {
                // The parent of the hit collider's object, not the collider's own object, is what
                // is searched for a Targetable or selected.
                GameObject targetableObject = objectHit.collider.transform.parent.gameObject;                
                Targetable targetable = targetableObject.GetComponent<Targetable>();

                if(targetable != null) {
                    OnTargetableClickedOverride(targetable);
                }
            } else {
                GameObject targetableObject = objectHit.collider.transform.parent.gameObject;

				DoSelect(targetableObject);
            }
        } else {
            if(deselectOnEmptyTap)
                DoDeselectCurrent();
        }
    }

    public void DoSelect(GameObject select) {
        // The old object gets OnDeselected before the new one gets OnSelected, and passing null
        // only clears the selection.
        DoDeselectCurrent(false);

        if (select != null) {
            SelectGameObject(select);
        }

    }

    public void DoDeselectCurrent() {
        DoDeselectCurrent(true);
    }

    void DoDeselectCurrent(bool notify) {
        if (selected != null) {
            // DontRequireReceiver lets objects without a handler be selected or deselected without
            // errors.
            selected.SendMessage(DESELECTED_EVENT, SendMessageOptions.DontRequireReceiver);
            selected = null;
        }
    }

    void SelectGameObject(GameObject selectedObject) {
        selected = selectedObject;
        selected.SendMessage(SELECTED_EVENT, SendMessageOptions.DontRequireReceiver);
    }

	public GameObject GetSelected() {
		return selected;
	}

}
