/*
 * Steers a Rigidbody toward the object tagged "Player" at a per-spawn randomized speed.
 */
using System;
using UnityEngine;

public class ToTargetMover : MonoBehaviour
{
    private const string TARGET_TAG = "Player";
    public Transform target;
    public float speed;
    private float usedSpeed;
    public float speedDelta = 0.3f;
    
    void Start() => target = GameObject.FindGameObjectWithTag(TARGET_TAG).transform;
    void OnDespawned() => usedSpeed = 0;

    void FixedUpdate()
    {
        // The speed is rolled within speed ± speed*speedDelta/2; speed 10 with delta 0.3 gives 8.5
        // to 11.5. OnDespawned resets it to zero, so a reused object rolls again.
        if(usedSpeed == 0) usedSpeed = UnityEngine.Random.Range(speed - (speed * speedDelta) / 2, speed + (speed * speedDelta) / 2);
        var dir = (target.position - transform.position).normalized;
        GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, dir * usedSpeed, Time.deltaTime);
    }
}
