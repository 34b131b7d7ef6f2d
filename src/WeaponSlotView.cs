/*
 * UI weapon slot that decides which weapon items it accepts, whether it is drawn big and what
 * colour it uses, all from its view model's WeaponSize. Acceptance follows a size ladder: larger
 * gun slots also take smaller guns, and torpedo slots also take rockets.
 */
using System;
using UnityEngine;

public class WeaponSlotView : WeaponSlotViewViewBase
{

    public override bool CanReceive(SlotItemView slotItemView)
    {
        // Non-weapon items are refused before the cast below, which expects slotItemView.Item to
        // be a WeaponItemViewModel.
        if (!(slotItemView is WeaponItemSlotView)) return false;

        var incomingWeapon = ((slotItemView.Item as WeaponItemViewModel).size);

        // Example: a CANNON slot accepts MACHINEGUN, TURRET and CANNON items, a ROCKET slot
        // accepts only ROCKET, and a TORPEDO item never fits a ROCKET slot.
        switch (WeaponSlot.WeaponSize)
        {
            case WeaponSize.MACHINEGUN:
                return incomingWeapon == WeaponSize.MACHINEGUN;
            case WeaponSize.TURRET:
                return incomingWeapon == WeaponSize.MACHINEGUN || incomingWeapon == WeaponSize.TURRET;
            case WeaponSize.CANNON:
                return incomingWeapon == WeaponSize.MACHINEGUN || incomingWeapon == WeaponSize.TURRET ||
                       incomingWeapon == WeaponSize.CANNON;
            case WeaponSize.ROCKET:
                return incomingWeapon == WeaponSize.ROCKET;
            case WeaponSize.TORPEDO:
                return incomingWeapon == WeaponSize.TORPEDO || incomingWeapon == WeaponSize.ROCKET;
            // Sizes not listed above need an exact match.
            default:
                return incomingWeapon == WeaponSlot.WeaponSize;
        }
    }

    public override bool IsBig()
    {
        return WeaponSlot.WeaponSize == WeaponSize.CANNON || WeaponSlot.WeaponSize == WeaponSize.TORPEDO;
    }

    public override Color GetSlotColor()
    {
        var colors = GlobalColorsHolder.Instance;
        switch (WeaponSlot.WeaponSize)
        {
            case WeaponSize.MACHINEGUN:
                return colors.ItemColorWeaponMachinegun;
            case WeaponSize.TURRET:
                return colors.ItemColorWeaponTurret;
            case WeaponSize.CANNON:
                return colors.ItemColorWeaponCapital;
            case WeaponSize.ROCKET:
                return colors.ItemColorWeaponRocket;
            case WeaponSize.TORPEDO:
                return colors.ItemColorWeaponTorpedo;
            default:
                // Unlike CanReceive, an unlisted size throws here.
                throw new ArgumentOutOfRangeException();
        }
    }
}
