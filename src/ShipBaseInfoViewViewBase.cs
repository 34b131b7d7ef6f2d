/*
 * Ship view base that binds the ConfigurationChanged and VariablesChanged commands, so the
 * matching virtual Executed handler runs after each command executes. Inspector toggles can turn
 * off each binding.
 */
using UnityEngine;
using UFrame;

public class ShipBaseInfoViewViewBase : ShipViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("ConfigurationChanged")]
    public bool _BindConfigurationChanged = true;

    [HideInInspector]
    [UFToggleGroup("VariablesChanged")]
    public bool _BindVariablesChanged = true;
    public ShipBaseInfoViewViewBase()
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

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindConfigurationChanged)
            ViewBindings.BindCommandExecuted(this, Ship.ConfigurationChanged, ConfigurationChangedExecuted);
        // This is a command binding, not a property binding, so the handler gets no value.
        if(_BindVariablesChanged)
            ViewBindings.BindCommandExecuted(this, Ship.VariablesChanged, VariablesChangedExecuted);

    }
}
