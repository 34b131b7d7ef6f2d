/*
 * Concrete selection manager whose Awake stores itself as the object returned by Instance.
 */
using UnityEngine;

public class SelectionManager : BaseSelectionManager<SelectionManager> {
    public static SelectionManager Instance {
        get { return (SelectionManager) mInstance; }
    }

    void Awake() {
        mInstance = this;
    }
}
