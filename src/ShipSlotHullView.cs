/*
 * Abstract 3D view of a ship slot that shows the installed item as a child HullItemView;
 * subclasses choose the concrete view type. A change of item tears down the old child view and
 * builds a new one. Installing or removing an item spawns a pooled spark effect at the slot.
 */
using UnityEngine;
using UFrame;
using PathologicalGames;

public abstract class ShipSlotHullView : ShipSlotHullViewViewBase
{
    /// <summary>
    /// Holds at most one child view; it is null while the slot is empty or after Hide.
    /// </summary>
    HullItemView hullItemView;

	public override void ItemChanged(ItemViewModel value)
    {
        base.ItemChanged(value);

        // Hide clears the field first, so Show builds a fresh view for the new item; without it,
        // the old item's view would stay.
        Hide();
        Show();
    }

    public void Show()
    {
        // Builds a view only when none exists and the slot holds an item, so an empty slot shows
        // nothing.
        if (hullItemView == null && ShipSlot.Item != null)
        {
            hullItemView = CreateViewFromValue(ShipSlot.Item);
            hullItemView.transform.AttachToParent(transform);
        }

        if (hullItemView != null)
            hullItemView.Show();
    }

    public void Hide()
    {
        if (hullItemView != null)
        {
            hullItemView.Hide();
            // The view is destroyed, not just hidden, so every later Show creates a new one.
            Destroy(hullItemView.gameObject);
            hullItemView = null;
        }
    }

    public abstract HullItemView CreateViewFromValue(ItemViewModel value);


    public override void InstallItemExecuted()
    {
        base.InstallItemExecuted();

        showSparks();
    }

    public override void DeinstallItemExecuted()
    {
        base.DeinstallItemExecuted();

        showSparks();
    }

    void showSparks()
    {
        // Spawns from the "EffectsSpecial" pool at the slot position, rotated -90 degrees about X.
        var sparks = PoolManager.Pools["EffectsSpecial"].Spawn("InstallSpark", transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
        // The despawn delay is the duration plus twice the start lifetime; for example, a duration
        // of 1 and a lifetime of 0.5 give 2 seconds.
        PoolManager.Pools["EffectsSpecial"].Despawn(sparks, sparks.GetComponent<ParticleSystem>().duration + sparks.GetComponent<ParticleSystem>().startLifetime * 2);
    }
}
