using UnityEngine;
using PathologicalGames;

/// <summary>
/// Each frame, points a SmoothLookAtConstraint at Target and moves straight toward it at Velocity
/// units per second.
/// </summary>
public class SimpleSeeker : MonoBehaviour
{
    public WeaponHullItemManagerView WeaponManagerParent;
    private SmoothLookAtConstraint lookConstraint;
    public Transform Target;
    public float Velocity = 20.0f;

    private void Awake()
    {
        lookConstraint = GetComponent<SmoothLookAtConstraint>();
    }


    private void Update()
    {
        // The target is copied every frame, so clearing Target also clears the look target.
        lookConstraint.target = Target;

        if( Target != null )
        {
            // MOVE

            Vector3 dp = Vector3.Normalize( Target.transform.position - transform.position ) * Velocity * Time.deltaTime;
            // Example: Velocity 20 and a 0.02 s frame give a 0.4 unit step.
            transform.position = transform.position + dp;
        }
        
    }
}
