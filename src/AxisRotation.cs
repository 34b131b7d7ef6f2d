using UnityEngine;

public class AxisRotation : MonoBehaviour {

    public float speed;

	// Update is called once per frame
	void Update ()
    {
        // Spins about local Y at speed degrees per second, e.g. 90 gives a quarter turn each
        // second.
        transform.localRotation *= Quaternion.Euler( new Vector3( 0, speed * Time.deltaTime, 0 ) );
	}
}
