/*
 * Toggles the active state of every listed object on each OnClick message, so one click hides the
 * shown objects and shows the hidden ones; AddObject creates the list on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideShowButton : MonoBehaviour {
    public List<GameObject> reverse;

    public void AddObject(GameObject reverseObject) {
        if (reverse == null) reverse = new List<GameObject>();
        reverse.Add(reverseObject);
    }

    void OnClick() {
        reverse.ForEach(x => x.SetActive(!x.activeSelf));
    }
}
