using UnityEngine;

public class SimpleObjectMover : MonoBehaviour
{
    /// <summary>
    /// The speed property.
    /// Direction property.
    /// </summary>
    
    public float speed;
    public Vector3 direction;

    void Update()
    {
        // direction is normalized, so only its heading matters. A zero direction leaves the object
        // still.
        transform.position += direction.normalized * speed * Time.deltaTime;
    }
}
