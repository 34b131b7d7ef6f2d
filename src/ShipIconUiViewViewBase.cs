/*
 * Ship icon base that binds two ship commands, ConfigurationChanged and VariablesChanged, to
 * Executed handlers. It also binds the Selected property to SelectedChanged. Each binding has its
 * own inspector toggle, and all three handlers are empty virtuals for subclasses.
 */
using UnityEngine;
using UFrame;

public class ShipIconUiViewViewBase : ShipViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("ConfigurationChanged")]
    public bool _BindConfigurationChanged = true;

    [HideInInspector]
    [UFToggleGroup("VariablesChanged")]
    public bool _BindVariablesChanged = true;

    [HideInInspector]
    [UFRequireInstanceMethod("SelectedChanged")]
    [UFToggleGroup("Selected")]
    public bool _BindSelected = true;
    public ShipIconUiViewViewBase()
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
    public virtual void VariablesChangedExecuted() { }
    public virtual void SelectedChanged(bool value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindConfigurationChanged)
            ViewBindings.BindCommandExecuted(this, Ship.ConfigurationChanged, ConfigurationChangedExecuted);
        if(_BindVariablesChanged)
            ViewBindings.BindCommandExecuted(this, Ship.VariablesChanged, VariablesChangedExecuted);
        // Unlike the two command bindings above, Selected is a property binding, so its handler
        // receives the new bool value.
        if(_BindSelected)
            ViewBindings.BindProperty(this, Ship._SelectedProperty, deferred =>
                SelectedChanged(deferred._Value)
                , true);

    }
}
