/*
 * Abstract view base that extends ShipSlotViewBase for an ItemSlotViewModel, requesting the model
 * through an ItemSlotController resolved from GameManager.Container.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class ItemSlotViewBase : ShipSlotViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public SupportItemType _Type;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(ItemSlotViewModel); }
  }

  public ItemSlotViewModel ItemSlot {
    get { return (ItemSlotViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<ItemSlotController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    // Runs the ShipSlotViewBase initialization first, then writes the support item Type onto the
    // same model.
    base.InitializeViewModel(viewModel);

    var vm = (ItemSlotViewModel) viewModel;

    vm.Type = _Type;
  }
}
