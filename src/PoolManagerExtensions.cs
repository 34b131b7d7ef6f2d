/*
 * Extension helpers for PoolManager spawn pools and transforms. DespawnAllOrdered empties the
 * named pools in a fixed order: effects and projectiles first, then items, hulls and space. Before
 * despawning, it moves every pooled instance back under its own pool, including objects parented
 * elsewhere, such as effects placed under barrels. It then asks Unity to unload unused assets.
 * ConstraintTo attaches one transform to follow another.
 */
using PathologicalGames;
using UnityEngine;

public static class PoolManagerExtensions
{
    public static void DespawnAllOrdered(this SpawnPoolsDict pools)
    {
        // A pool missing from the dictionary is skipped without error.
        if (pools.ContainsKey("Effects"))
        {
            pools["Effects"].ReparentBackBeforeDespawn();
            pools["Effects"].DespawnAll();
        }
        if (pools.ContainsKey("Proj"))
        {
            pools["Proj"].ReparentBackBeforeDespawn();
            pools["Proj"].DespawnAll();
        }
        if (pools.ContainsKey("Items"))
        {
            pools["Items"].ReparentBackBeforeDespawn();
            pools["Items"].DespawnAll();
        }
        if (pools.ContainsKey("Hulls"))
        {
            pools["Hulls"].ReparentBackBeforeDespawn();
            pools["Hulls"].DespawnAll();
        }
        if (pools.ContainsKey("Space"))
        {
            pools["Space"].ReparentBackBeforeDespawn();
            pools["Space"].DespawnAll();
        }
        Resources.UnloadUnusedAssets();
    }

    public static void ReparentBackBeforeDespawn(this SpawnPool pool)
    {
        // Both spawned and despawned instances of every prefab are reparented, and null entries
        // are skipped.
        pool.prefabs.ForEach((prefab) =>
        {
            var spawns = pool.GetPrefabPool(prefab.Value).spawned;
            var despawns = pool.GetPrefabPool(prefab.Value).despawned;
            spawns.ForEach((spawn) =>
            {
                if (spawn != null)
                    spawn.transform.parent = pool.transform;
            });
            despawns.ForEach((despawn) =>
            {
                if (despawn != null)
                    despawn.transform.parent = pool.transform;
            });

        });
    }


    /// <summary>
    /// Reuses an existing TransformConstraint so that repeated calls do not stack components. Both
    /// position and rotation then follow the target.
    /// </summary>
    public static TransformConstraint ConstraintTo(this Transform attachable, Transform target)
    {
        var constriant = attachable.GetComponent<TransformConstraint>();
        if (constriant == null)
            constriant = attachable.gameObject.AddComponent<TransformConstraint>();

        constriant.target = target;
        constriant.constrainPosition = true;
        constriant.constrainRotation = true;
        return constriant;
    }
}
