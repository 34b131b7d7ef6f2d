/*
 * Forwards OnSelected and OnDeselected messages to the parent object, which is cached once in
 * Awake.
 */
using UnityEngine;

public class SelectionRerouter : MonoBehaviour {
    GameObject parent;

    void Awake() {
        parent = transform.parent.gameObject;
    }
    
    void OnSelected() {
        parent.SendMessage("OnSelected");
    }

    void OnDeselected() {
        parent.SendMessage("OnDeselected");
    }
}
