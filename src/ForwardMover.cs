using UnityEngine;

public class ForwardMover : MonoBehaviour
{
    /// <summary>
    ///   The speed and the usedSpeed are both used to determine the object's impulse speed, but usedspeed is the result of using speed in addition with speedDelta.
    /// </summary>
    
    public float speed;
    private float usedSpeed;
    public float speedDelta = 0.3f;

    public Vector3 direction = -Vector3.forward;

    public float slowDamper = 4f;
    
    private void OnSpawned()
    {
        // Picks a speed within half of speedDelta either side of speed, e.g. speed 10 and delta
        // 0.3 give 8.5 to 11.5. Until this runs, usedSpeed is 0.
        usedSpeed = Random.Range( speed - ( speed * speedDelta ) / 2f, speed + ( speed * speedDelta ) / 2f );
    }

    void FixedUpdate ()
    {
        // Eases velocity toward the target instead of setting it. Step 0.02 with slowDamper 4
        // closes 0.5% of the gap per step.
        GetComponent<Rigidbody>().velocity = Vector3.Lerp( GetComponent<Rigidbody>().velocity, direction * usedSpeed, Time.deltaTime / slowDamper );
    }
}
