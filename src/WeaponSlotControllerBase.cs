/*
 * Makes weapon slots a kind of ShipSlotController, so they inherit item installing, deinstalling
 * and the throttled configuration notification. It also creates WeaponSlotViewModel instances.
 */
using UniRx;
using UnityEngine;
using System;
using PathologicalGames;
using Random = UnityEngine.Random;

public abstract class WeaponSlotControllerBase : ShipSlotController
{
    #region Initialization

    public abstract void InitializeWeaponSlot(WeaponSlotViewModel weaponSlot);

    protected WeaponSlotControllerBase() { }

    #endregion
    
    #region Implementations
    
    public override ViewModel CreateEmpty()
    {
        return new WeaponSlotViewModel(this);
    }
    public virtual WeaponSlotViewModel CreateWeaponSlot()
    {
        return (WeaponSlotViewModel)Create();
    }
    
    public override void Initialize(ViewModel viewModel)
    {
        // base.Initialize runs first, so InitializeShipSlot sets up the Item subscription before
        // InitializeWeaponSlot; the view model must therefore also cast to ShipSlotViewModel.
        base.Initialize(viewModel);

        InitializeWeaponSlot((WeaponSlotViewModel)viewModel);

    }
    
    #endregion
}
