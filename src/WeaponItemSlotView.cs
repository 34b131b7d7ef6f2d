/*
 * Weapon slot item view: after binding it shows the SupportiveWeapon object only for weapons that
 * target allies, and when styling it colours the sprite of its first child by weapon size.
 */
using System;
using UnityEngine;

public class WeaponItemSlotView : WeaponItemSlotViewViewBase
{
    public GameObject SupportiveWeapon;

    public override void AfterBind()
    {
        base.AfterBind();
        SupportiveWeapon.SetActive(WeaponItem.TargetsAllyOnly);
    }

    public override void ApplyStyle()
    {
        base.ApplyStyle();
        // Requires the first child to carry a UI2DSprite, since its color is set below.
        var bg = transform.GetChild(0).GetComponent<UI2DSprite>();
        var colors = GlobalColorsHolder.Instance;
        // Same size-to-colour mapping as WeaponSlotView.GetSlotColor, with CANNON taking the
        // capital colour; any other size throws ArgumentOutOfRangeException.
        switch (WeaponItem.size)
        {
            case WeaponSize.MACHINEGUN:
                bg.color = colors.ItemColorWeaponMachinegun;
                break;
            case WeaponSize.TURRET:
                bg.color = colors.ItemColorWeaponTurret;
                break;
            case WeaponSize.CANNON:
                bg.color = colors.ItemColorWeaponCapital;
                break;
            case WeaponSize.ROCKET:
                bg.color = colors.ItemColorWeaponRocket;
                break;
            case WeaponSize.TORPEDO:
                bg.color = colors.ItemColorWeaponTorpedo;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
