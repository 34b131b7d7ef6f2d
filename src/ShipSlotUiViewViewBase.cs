/*
 * Ship slot base for UI views, with the same three bindings as the hull slot base: the Item
 * property and the InstallItem and DeinstallItem commands. Each binding goes to an empty virtual
 * handler and can be switched off in the inspector.
 */
using UnityEngine;
using UFrame;

public class ShipSlotUiViewViewBase : ShipSlotViewBase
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
    public ShipSlotUiViewViewBase()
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
        // Each enabled command binding calls its Executed handler after the command runs on the
        // slot view model.
        if(_BindInstallItem)
            ViewBindings.BindCommandExecuted(this, ShipSlot.InstallItem, InstallItemExecuted);
        if(_BindDeinstallItem)
            ViewBindings.BindCommandExecuted(this, ShipSlot.DeinstallItem, DeinstallItemExecuted);

    }
}
