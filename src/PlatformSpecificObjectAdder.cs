using UnityEngine;

public class PlatformSpecificObjectAdder : MonoBehaviour {

    public GameObject[] StandaloneObjects;
    public GameObject[] AndroidObjects;
	
    // Use this for initialization
	void Awake () {
        AndroidObjects.ForEach(obj => {
            // Each copy is parented under this object, so it moves and is destroyed with it.
            Instantiate(obj).transform.parent = transform;
        });
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
