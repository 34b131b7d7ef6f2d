/*
 * Keeps a beam pointed at its target every frame and, once the target has been held longer than
 * maxRayTime, moves the object to just short of the target along its current line of approach.
 * OnSpawned resets the timer and aims the beam immediately.
 */
using UnityEngine;

public class LaserSeeker : MonoBehaviour
{
    public WeaponHullItemManagerView WeaponManagerParent;
    public Transform Target;
    public F3DBeam BeamRenderer;
    private float currentRayTime = 0;
    public float maxRayTime = 2.0f;

    private void OnSpawned()
    {
        currentRayTime = 0;
        Update();
    }

    void Update()
    {
        if(BeamRenderer != null && Target != null)
            BeamRenderer.transform.LookAt(Target.transform.position);
    }

    private void FixedUpdate()
    {
        if (Target != null)
        {
            currentRayTime += Time.fixedDeltaTime;
            if (maxRayTime < currentRayTime)
            {
                var point = Target.transform.position;
                // Example: with the target 5 units away, the object jumps to 0.01 units short of
                // the target point, keeping its direction of approach.
                transform.position = point - (point - transform.position).normalized * 0.01f;
            }
        }
    }
}
