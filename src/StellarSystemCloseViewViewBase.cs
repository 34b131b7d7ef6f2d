using UnityEngine;
using UFrame;

/// <summary>
/// Generated close-up system base hooking the NextStep command.
/// </summary>
public class StellarSystemCloseViewViewBase : StellarSystemViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("NextStep")]
    public bool _BindNextStep = true;
    public StellarSystemCloseViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StellarSystemController>());
    }

    // Put declarations for additional commands here
    public virtual void NextStepExecuted() { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindNextStep)
            ViewBindings.BindCommandExecuted(this, StellarSystem.NextStep, NextStepExecuted);

    }
}
