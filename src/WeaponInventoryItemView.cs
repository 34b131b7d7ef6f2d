/*
 * Colours a weapon inventory item by its size.
 */
using System;
using UnityEngine;

public class WeaponInventoryItemView : WeaponInventoryItemViewViewBase
{
    /// <summary>
    /// Each WeaponSize has its own colour, and CANNON uses the capital colour. Any other size
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public override Color GetColor()
    {
        var holder = GlobalColorsHolder.Instance;
        switch (WeaponItem.size)
        {
            case WeaponSize.MACHINEGUN:
                return holder.ItemColorWeaponMachinegun;
            case WeaponSize.TURRET:
                return holder.ItemColorWeaponTurret;
            case WeaponSize.CANNON:
                return holder.ItemColorWeaponCapital;
            case WeaponSize.ROCKET:
                return holder.ItemColorWeaponRocket;
            case WeaponSize.TORPEDO:
                return holder.ItemColorWeaponTorpedo;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

}
