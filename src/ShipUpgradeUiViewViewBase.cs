/*
 * Ship upgrade UI base that binds the ConfigurationChanged command and the Selected property to
 * empty virtual handlers. An inspector toggle can turn off each binding.
 */
using UnityEngine;
using UFrame;

public class ShipUpgradeUiViewViewBase : ShipViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("ConfigurationChanged")]
    public bool _BindConfigurationChanged = true;

    [HideInInspector]
    [UFRequireInstanceMethod("SelectedChanged")]
    [UFToggleGroup("Selected")]
    public bool _BindSelected = true;
    public ShipUpgradeUiViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        // Requests a view model from the ShipController resolved from the game container.
        return RequestViewModel(GameManager.Container.Resolve<ShipController>());
    }

    // Put declarations for additional commands here
    public virtual void ConfigurationChangedExecuted() { }
    public virtual void SelectedChanged(bool value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindConfigurationChanged)
            ViewBindings.BindCommandExecuted(this, Ship.ConfigurationChanged, ConfigurationChangedExecuted);
        // Property binding, so SelectedChanged receives the ship's new selected value.
        if(_BindSelected)
            ViewBindings.BindProperty(this, Ship._SelectedProperty, deferred =>
                SelectedChanged(deferred._Value)
                , true);

    }
}
