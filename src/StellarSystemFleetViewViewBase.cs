/*
 * Binds a fleet view to the FleetController's view model and forwards CurrentPosition changes to
 * the virtual CurrentPositionChanged. That hook is empty here, and the binding can be turned off
 * with _BindCurrentPosition.
 */
using UnityEngine;
using UniRx;

public class StellarSystemFleetViewViewBase : FleetViewBase
{
    [UFToggleGroup("CurrentPosition")]
    [UnityEngine.HideInInspector]
    [UFRequireInstanceMethod("CurrentPositionChanged")]
    public bool _BindCurrentPosition = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }

    /// <summary>
    /// Empty hook for subclasses; it runs only while _BindCurrentPosition is true.
    /// </summary>
    public virtual void CurrentPositionChanged(FleetPosition value)
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        if (_BindCurrentPosition)
            ViewBindings.BindProperty<FleetPosition>(this, Fleet._CurrentPositionProperty, CurrentPositionChanged, true);

    
    }

}
