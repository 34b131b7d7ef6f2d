/*
 * Binds the selection system's four selection properties (stellar system, explorable body, fleet
 * and ship) to empty virtual handlers that subclasses override. Each binding can be switched off
 * with its own inspector toggle. None of these toggles carries the required-method attribute that
 * the tech tile toggles use.
 */
using UnityEngine;
using UFrame;

public class SelectionForwarderViewBase : SelectionSystemViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("SelectedStellarSystem")]
    public bool _BindSelectedStellarSystem = true;

    [HideInInspector]
    [UFToggleGroup("SelectedExplorableBody")]
    public bool _BindSelectedExplorableBody = true;

    [HideInInspector]
    [UFToggleGroup("SelectedFleet")]
    public bool _BindSelectedFleet = true;

    [HideInInspector]
    [UFToggleGroup("SelectedShip")]
    public bool _BindSelectedShip = true;
    public SelectionForwarderViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        // Requests a view model from the SelectionSystemController resolved from the game
        // container.
        return RequestViewModel(GameManager.Container.Resolve<SelectionSystemController>());
    }

    // Put declarations for additional commands here
    public virtual void SelectedStellarSystemChanged(StellarSystemViewModel value) { }
    public virtual void SelectedExplorableBodyChanged(ExplorableBodyViewModel value) { }
    public virtual void SelectedFleetChanged(FleetViewModel value) { }
    public virtual void SelectedShipChanged(ShipViewModel value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        // Base bindings run first, and then each enabled selection binding is added.
        base.Bind();
		
        // Binding expressions
        if(_BindSelectedStellarSystem)
            ViewBindings.BindProperty(this, SelectionSystem._SelectedStellarSystemProperty, deferred =>
                SelectedStellarSystemChanged(deferred._Value)
                , true);
        // The bindings are independent; turning one toggle off leaves the other three active.
        if(_BindSelectedExplorableBody)
            ViewBindings.BindProperty(this, SelectionSystem._SelectedExplorableBodyProperty, deferred =>
                SelectedExplorableBodyChanged(deferred._Value)
                , true);
        if(_BindSelectedFleet)
            ViewBindings.BindProperty(this, SelectionSystem._SelectedFleetProperty, deferred =>
                SelectedFleetChanged(deferred._Value)
                , true);
        if(_BindSelectedShip)
            ViewBindings.BindProperty(this, SelectionSystem._SelectedShipProperty, deferred =>
                SelectedShipChanged(deferred._Value)
                , true);

    }
}
