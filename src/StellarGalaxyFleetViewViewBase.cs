using UnityEngine;
using UFrame;

/// <summary>
/// Generated fleet base binding CurrentPosition to CurrentPositionChanged.
/// </summary>
public class StellarGalaxyFleetViewViewBase : FleetViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("CurrentPosition")]
    [UFRequireInstanceMethod("CurrentPositionChanged")]
    public bool _BindCurrentPosition = true;
    public StellarGalaxyFleetViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }

    // Put declarations for additional commands here
    public virtual void CurrentPositionChanged(FleetPosition value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindCurrentPosition)
            ViewBindings.BindProperty(this, Fleet._CurrentPositionProperty, deferred =>
                CurrentPositionChanged(deferred._Value)
                , true);

    }
}
