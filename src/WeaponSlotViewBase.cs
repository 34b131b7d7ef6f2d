/*
 * Abstract view base that extends ShipSlotViewBase for a WeaponSlotViewModel, requesting the model
 * through a WeaponSlotController resolved from GameManager.Container.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class WeaponSlotViewBase : ShipSlotViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public WeaponSize _WeaponSize;

  [HideInInspector] [UFGroup("View Model Properties")]
  public Vector3 _Direction;

  [HideInInspector] [UFGroup("View Model Properties")]
  public Vector2 _Angles;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(WeaponSlotViewModel); }
  }

  public WeaponSlotViewModel WeaponSlot {
    get { return (WeaponSlotViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<WeaponSlotController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    // Lets ShipSlotViewBase initialize its part of the model first, then adds the weapon size,
    // direction vector and angle pair from the inspector.
    base.InitializeViewModel(viewModel);

    var vm = (WeaponSlotViewModel) viewModel;

    vm.WeaponSize = _WeaponSize;
    vm.Direction = _Direction;
    vm.Angles = _Angles;
  }
}
