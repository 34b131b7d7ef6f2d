/*
 * Binds a fleet map view to its FleetViewModel, obtained through the FleetController. It routes
 * the NextStep command and CurrentPosition changes to virtual hooks that do nothing here, and each
 * hook can be switched off with its _Bind flag.
 */
using UnityEngine;
using UniRx;

public class StellarSystemFleetMapViewViewBase : FleetViewBase
{
    [UnityEngine.HideInInspector]
    [UFToggleGroup("NextStep")]
    public bool _BindNextStep = true;
    [UFToggleGroup("CurrentPosition")]
    [UFRequireInstanceMethod("CurrentPositionChanged")]
    [UnityEngine.HideInInspector]
    public bool _BindCurrentPosition = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }

    public virtual void NextStepExecuted()
    {
    
    }

    public virtual void CurrentPositionChanged(FleetPosition value)
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        // When the flag is false, NextStepExecuted is never called, and subclasses that animate
        // moves stop receiving steps.
        if (_BindNextStep)
            ViewBindings.BindCommandExecuted(this, Fleet.NextStep, NextStepExecuted);
        if (_BindCurrentPosition)
            ViewBindings.BindProperty<FleetPosition>(this, Fleet._CurrentPositionProperty, CurrentPositionChanged, true);

    
    }

}
