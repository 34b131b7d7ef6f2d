using UnityEngine;
using PathologicalGames;

/// <summary>
/// Keeps a trail instance attached to this object. Update spawns the trail if it is missing and
/// constrains it to the transform, and OnDespawned lets the trail go so it can fade out on its own.
/// </summary>
public class TrailManager : MonoBehaviour {
    public GameObject TrailPrefab;

    private GameObject trail;

	private void OnDespawned () {
	    if(trail != null)
	    {
            // Example: a trail time of 2 s gives a lifespan of 12 s before the trail is destroyed.
            var timerDestroy = trail.AddComponent<TimedDestroyer>();
            timerDestroy.Lifespan = trail.GetComponent<TrailRenderer>().time + 10.0f;
            timerDestroy.StartTimer();

	        // Removing the constraint leaves the released trail in place instead of following this
	        // object.
	        Destroy( trail.GetComponent<TransformConstraint>() );
	    }

	    // Clearing the reference makes the next Update spawn a new trail.
	    trail = null;
	}

    // Update is called once per frame
    void Update ()
    {
        if( trail == null )
            trail = Instantiate( TrailPrefab, transform.position, transform.rotation ) as GameObject;


        trail.transform.position = transform.position;
        trail.transform.rotation = transform.rotation;
    
        trail.transform.ConstraintTo( transform );
    }
}
