using UnityEngine;
using UFrame;

/// <summary>
/// Generated base binding the hull's Selected flag to SelectedChanged.
/// </summary>
public class ShipHullViewViewBase : ShipHullViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("Selected")]
    [UFRequireInstanceMethod("SelectedChanged")]
    public bool _BindSelected = true;
    public ShipHullViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ShipHullController>());
    }

    // Put declarations for additional commands here
    public virtual void SelectedChanged(bool value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindSelected)
            ViewBindings.BindProperty(this, ShipHull._SelectedProperty, deferred =>
                SelectedChanged(deferred._Value)
                , true);

    }
}
