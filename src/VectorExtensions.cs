using UnityEngine;

public static class VectorExtensions
{
    /// <summary>A random point at most <paramref name="radius"/> away along X and Z.</summary>
    public static Vector3 RandomInXZPlane(this Vector3 center, float radius)
    {
        return center + new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
    }

    public static Vector3 ZeroCoordinateY(this Vector3 vector)
    {
        return new Vector3(vector.x, 0, vector.z);
    }

    /// <summary>True when the screen point is over a UI collider seen by the UI camera.</summary>
    public static bool IsCursorOnUI(this Vector3 screenPoint, Camera uiCamera, LayerMask uiMask)
    {
        RaycastHit hit;
        return Physics.Raycast(uiCamera.ScreenPointToRay(screenPoint), out hit, Mathf.Infinity, uiMask);
    }
}
