/*
 * Ship slot base that binds the Item property to ItemChanged and the InstallItem and DeinstallItem
 * commands to Executed handlers. ShipSlotHullView overrides all three handlers, and each binding
 * has an inspector toggle.
 */
using UnityEngine;
using UFrame;

public class ShipSlotHullViewViewBase : ShipSlotViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("Item")]
    public bool _BindItem = true;

    [HideInInspector]
    [UFToggleGroup("InstallItem")]
    public bool _BindInstallItem = true;

    [HideInInspector]
    [UFToggleGroup("DeinstallItem")]
    public bool _BindDeinstallItem = true;
    public ShipSlotHullViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        // Requests a view model from the ShipSlotController resolved from the game container.
        return RequestViewModel(GameManager.Container.Resolve<ShipSlotController>());
    }

    // Put declarations for additional commands here
    public virtual void ItemChanged(ItemViewModel value) { }
    public virtual void InstallItemExecuted() { }
    public virtual void DeinstallItemExecuted() { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindItem)
            ViewBindings.BindProperty(this, ShipSlot._ItemProperty, deferred =>
                ItemChanged(deferred._Value)
                , true);
        // Command bindings call their handler with no argument after InstallItem or DeinstallItem
        // executes.
        if(_BindInstallItem)
            ViewBindings.BindCommandExecuted(this, ShipSlot.InstallItem, InstallItemExecuted);
        if(_BindDeinstallItem)
            ViewBindings.BindCommandExecuted(this, ShipSlot.DeinstallItem, DeinstallItemExecuted);

    }
}
