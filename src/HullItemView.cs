/*
 * Keeps one pooled item model under this view while the bound item has a prefab name and the
 * object is active, and returns it to the "Items" pool otherwise.
 */
using PathologicalGames;
using UnityEngine;

public abstract class HullItemView : HullItemViewViewBase {
    protected Transform CreatedItemPrefab;

    public override void AfterBind() {
        base.AfterBind();
        if (Item.PrefabName!= null && gameObject.activeInHierarchy) {
            Show();
        } else {
            Hide();
        }
    }

    public void Show() {
        if (CreatedItemPrefab == null) {
            // Spawns only when nothing is held, so repeated Show calls never create a second
            // instance.
            CreatedItemPrefab = PoolManager.Pools["Items"].Spawn(Item.PrefabName, Vector3.zero, Quaternion.identity);
            CreatedItemPrefab.AttachToParent(transform);
        }
    }
    
    public void Hide() {
        if (CreatedItemPrefab != null && PoolManager.Pools["Items"].IsSpawned(CreatedItemPrefab.transform)) {
            PoolManager.Pools["Items"].Despawn(CreatedItemPrefab.transform, PoolManager.Pools["Items"].transform);
            // Clearing the reference lets a later Show spawn a fresh instance.
            CreatedItemPrefab = null;
        }
    }
}
