/*
 * Weapon hull slot whose installed item is shown as a WeaponHullItemView.
 */
using UnityEngine;

public class WeaponSlotHullView : WeaponSlotHullViewViewBase
{
    public override HullItemView CreateViewFromValue(ItemViewModel value)
    {
        return CreateView<WeaponHullItemView>(value);
    }
}
