/*
 * On enable, builds a child object named SelectionZone that holds a sphere collider on the
 * selectable layer; on disable, destroys it.
 */
using UnityEngine;

public class SelectionGenerator : MonoBehaviour
{
    private GameObject generatedSelection;
    public float radius = 3f;

    void OnEnable()
    {
        // Each enable creates a fresh zone, and the radius is read only at this point.
        generatedSelection = new GameObject();
        generatedSelection.name = "SelectionZone";
        generatedSelection.transform.parent = transform;
        generatedSelection.transform.localPosition = Vector3.zero;
        var sc = generatedSelection.AddComponent<SphereCollider>();
        sc.radius = radius;
        generatedSelection.layer = Consts.SELECTABLE_LAYER_INT;
    }

    void OnDisable()
    {
        if( generatedSelection != null )
            Destroy( generatedSelection );
    }
}
