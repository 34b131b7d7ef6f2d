/*
 * Returns this object to the named pool after lifespan seconds, starting a timer on each spawn and
 * cancelling it on despawn.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Despawn this object after lifespan seconds.
/// </summary>
public class TimedDespawner : MonoBehaviour {
	public string poolName;
	public float lifespan = 3;
	
    public void OnSpawned() {
        StartCoroutine(TimedDespawn());
    }

    public void OnDespawned() {
        // Stops a pending timer from despawning the object again after it has been returned early
        // and reused.
        StopAllCoroutines();
    }

    IEnumerator TimedDespawn() {
        yield return new WaitForSeconds(lifespan);
        // poolName must match a pool registered with the pool manager.
        PathologicalGames.PoolManager.Pools[poolName].Despawn(transform);
    }
}
