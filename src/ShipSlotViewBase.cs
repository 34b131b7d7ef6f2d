/*
 * Connects a view to a ShipSlotViewModel: it creates the model through the container-resolved
 * ShipSlotController, seeds it from inspector fields, and sends install, deinstall and destroy
 * requests as commands on that model.
 */
using System;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class ShipSlotViewBase : ViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public string _Name;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Item;

    public override Type ViewModelType
    {
        get { return typeof(ShipSlotViewModel); }
    }

    public ShipSlotViewModel ShipSlot
    {
        get { return (ShipSlotViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ShipSlotController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var itemViewModel = (ShipSlotViewModel)viewModel;

        itemViewModel.Name = this._Name;

        // An unset _Item, or one whose model is not an ItemViewModel, leaves the slot empty.
        itemViewModel.Item = (_Item == null) ? null : _Item.ViewModelObject as ItemViewModel;
    }

    public virtual void ExecuteInstallItem(ItemViewModel item)
    {
        // Commands are read from ShipSlot, so these methods need a bound view model.
        this.ExecuteCommand<ItemViewModel>(ShipSlot.InstallItem, item);
    }

    public virtual void ExecuteDeinstallItem()
    {
        this.ExecuteCommand(ShipSlot.DeinstallItem);
    }

    public virtual void ExecuteDestroy()
    {
        this.ExecuteCommand(ShipSlot.Destroy);
    }
}
