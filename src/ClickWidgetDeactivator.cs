/*
 * On an OnClick message, deactivates the assigned object, or this object itself when none is
 * assigned.
 */
using UnityEngine;

public class ClickWidgetDeactivator : MonoBehaviour {
	public GameObject objectToDeactivate;

	void OnClick () {
        if (objectToDeactivate == null)
            gameObject.SetActive(false);
		else
            objectToDeactivate.SetActive(false);
	}
}
