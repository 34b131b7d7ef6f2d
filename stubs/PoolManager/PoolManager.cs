// Stand-in for Path-o-logical PoolManager: named pools that spawn copies of prefabs named after them and take them back deactivated for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>Pools by name. The scenes that held the pools are not here, so a pool is made when first asked for (again after a level load destroyed it).</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return pools.TryGetValue(poolName, out pool) && pool != null;
        }

        public SpawnPool this[string poolName]
        {
            get
            {
                // PoolManager throws KeyNotFoundException for a pool name it does not hold, while
                // this stub makes a new GameObject carrying the pool.
                if (!ContainsKey(poolName)) pools[poolName] = new GameObject(poolName).AddComponent<SpawnPool>();
                return pools[poolName];
            }
        }
    }

    /// <summary>Prefabs by name; a name with no prefab gets the engine's blank prefab of that name.</summary>
    public class PrefabsDict : Dictionary<string, Transform>
    {
        public new Transform this[string prefabName]
        {
            get
            {
                Transform prefab;
                if (TryGetValue(prefabName, out prefab) && prefab != null) return prefab;
                // PoolManager throws KeyNotFoundException for an unknown prefab name, while this
                // stub loads a Resources asset of that name and keeps it.
                return base[prefabName] = Resources.Load<GameObject>(prefabName).transform;
            }
            set { base[prefabName] = value; }
        }
    }

    public class PrefabPool
    {
        public readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public readonly PrefabsDict prefabs = new PrefabsDict();
        readonly Dictionary<Transform, PrefabPool> prefabPools = new Dictionary<Transform, PrefabPool>();

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            PrefabPool pool;
            if (prefabPools.TryGetValue(prefab, out pool)) return pool;
            prefabs[prefab.name] = prefab;
            return prefabPools[prefab] = new PrefabPool();
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(prefabs[prefabName], pos, rot, transform); }
        public Transform Spawn(string prefabName, Transform parent) { var prefab = prefabs[prefabName]; return Spawn(prefab, prefab.position, prefab.rotation, parent); }
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab, pos, rot, transform); }
        public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation, transform); }

        /// <summary>Reuses a despawned instance or instantiates the prefab, then activates it and sends OnSpawned.</summary>
        Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var pool = GetPrefabPool(prefab);
            pool.despawned.RemoveAll(t => t == null);
            Transform instance;
            if (pool.despawned.Count > 0)
            {
                instance = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
            }
            else
            {
                instance = Instantiate(prefab.gameObject).transform;
                instance.name = prefab.name;
            }
            pool.spawned.Add(instance);
            instance.position = pos;
            instance.rotation = rot;
            instance.parent = parent;
            instance.gameObject.SetActive(true);
            instance.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public bool IsSpawned(Transform instance) { return prefabPools.Values.Any(p => p.spawned.Contains(instance)); }

        public void Despawn(Transform instance) { Despawn(instance, transform); }

        /// <summary>Sends OnDespawned, then moves the instance under parent and deactivates it.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            var pool = prefabPools.Values.FirstOrDefault(p => p.spawned.Contains(instance));
            if (pool == null) { Debug.LogError("Despawn: " + instance + " was not spawned by pool " + name); return; }
            pool.spawned.Remove(instance);
            if (instance == null) return;
            instance.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.parent = parent;
            instance.gameObject.SetActive(false);
            pool.despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (var instance in prefabPools.Values.SelectMany(p => p.spawned).ToList()) Despawn(instance);
        }
    }
}
