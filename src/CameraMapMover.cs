/*
 * Moves the map camera smoothly toward a chosen point on the horizontal plane, clamped to
 * maxDistance from center and kept at the camera's current height. Update eases it in until it is
 * within 0.01 of the target.
 */
using UnityEngine;

/// <summary>Glides the map camera over a target point, kept within maxDistance of the map's center.</summary>
public class CameraMapMover : MonoBehaviour
{
    private const float SPEED = 5f;

    public Vector3 center;
    public float maxDistance = float.MaxValue;

    private bool moving;
    private Vector3 target;

    public void CenterOnTarget(Transform targetTransform)
    {
        CenterOnTarget(targetTransform.position);
    }

    public void CenterOnTarget(Vector3 point)
    {
        var offset = new Vector3(point.x - center.x, 0, point.z - center.z);
        // Example: with center (0,0,0) and maxDistance 10, the point (20,3,0) gives the offset
        // (10,0,0).
        if (offset.magnitude > maxDistance) offset = offset.normalized * maxDistance;
        target = new Vector3(center.x + offset.x, transform.position.y, center.z + offset.z);
        moving = true;
    }

    void Update()
    {
        if (!moving) return;
        transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(Time.deltaTime * SPEED));
        moving = (transform.position - target).magnitude > 0.01f;
    }
}
