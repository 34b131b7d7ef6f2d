using System.Collections;
using UnityEngine;

/// <summary>
/// Destroy this object after Lifespan seconds.
/// </summary>
public class TimedDestroyer : MonoBehaviour {
	public float Lifespan = 3;

    /// <summary>
    /// Nothing starts the countdown automatically; it begins only when this is called.
    /// </summary>
    public void StartTimer() {
        StartCoroutine(TimedDespawn());
    }

    IEnumerator TimedDespawn() {
        yield return new WaitForSeconds(Lifespan);
        Destroy(gameObject);
    }
}
