/*
 * Flies a spawned missile straight ahead at a fixed speed. After a randomised delay it hands its
 * target to a smooth look-at constraint, so it curves toward that target. OnSpawned resets the
 * timer and clears the target, then jitters the start height and tilt so missiles in one volley
 * spread out.
 */
using PathologicalGames;
using UnityEngine;

public class MissleSeeker : MonoBehaviour
{
    public WeaponHullItemManagerView WeaponManagerParent;
    public Transform Target;
    public float velocity = 10.0f;
    private SmoothLookAtConstraint lookConstraint;
    private float secondsPassed;
    public float enableConstraintAfterSeconds = 1.0f;

    private void Awake()
    {
        lookConstraint = GetComponent<SmoothLookAtConstraint>();
    }

    private void OnSpawned()
    {
        secondsPassed = 0f;
        lookConstraint.target = null;
        transform.localPosition += Vector3.up * UnityEngine.Random.Range(-1f, 1f);
        transform.localRotation = Quaternion.Euler(UnityEngine.Random.Range(-5f, 5f),0, UnityEngine.Random.Range(-5f, 5f)) * transform.localRotation;
    }

    void OnDespawned()
    {

    }


    void FixedUpdate()
    {
        // The threshold is redrawn every physics step between 70% and 130% of
        // enableConstraintAfterSeconds. With the default 1 second, homing starts at roughly 0.7 to
        // 1.3 seconds.
        if (secondsPassed > UnityEngine.Random.Range(enableConstraintAfterSeconds * 0.7f, enableConstraintAfterSeconds * 1.3f))
            lookConstraint.target = Target;
        else
            secondsPassed += Time.deltaTime;
        var directionVector = transform.forward;

        GetComponent<Rigidbody>().velocity = directionVector * velocity;
    }
}
