/*
 * While enabled, adds a very large box collider to this object so it catches input far beyond its
 * own bounds, and removes a collider when disabled.
 */
using UnityEngine;

public class ModalWindowCreator : MonoBehaviour
{
    private BoxCollider boxCollider;

    void OnEnable()
    {
        this.boxCollider = gameObject.AddComponent<BoxCollider>();
        this.boxCollider.size = new Vector3(10000f,10000f,1f);
    }

    void OnDisable()
    {
        // If the reference was lost, the first collider found on the object is destroyed instead.
        Destroy(this.boxCollider != null ? this.boxCollider : GetComponent<Collider>());
    }
}
