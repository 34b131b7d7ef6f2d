/*
 * Base for the tech tile that binds the view model's IsResearched and IsLocked properties to
 * overridable handlers; an inspector toggle can switch off each binding.
 */
using UnityEngine;
using UFrame;

public class ResearchableTechSmallViewViewBase : ResearchableTechViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFToggleGroup("IsResearched")]
    [UFRequireInstanceMethod("IsResearchedChanged")]
    public bool _BindIsResearched = true;

    [HideInInspector]
    [UFRequireInstanceMethod("IsLockedChanged")]
    [UFToggleGroup("IsLocked")]
    public bool _BindIsLocked = true;
    public ResearchableTechSmallViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        // Resolves ResearchableTechController from the game container and requests a view model
        // from it.
        return RequestViewModel(GameManager.Container.Resolve<ResearchableTechController>());
    }

    // Put declarations for additional commands here
    public virtual void IsResearchedChanged(bool value) { }
    public virtual void IsLockedChanged(bool value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        // Base bindings are set up before these two are added.
        base.Bind();
		
        // Binding expressions
        if(_BindIsResearched)
            ViewBindings.BindProperty(this, ResearchableTech._IsResearchedProperty, deferred =>
                IsResearchedChanged(deferred._Value)
                , true);
        // The two bindings are independent; when a toggle is false, that property's Changed
        // handler never receives calls from this binding.
        if(_BindIsLocked)
            ViewBindings.BindProperty(this, ResearchableTech._IsLockedProperty, deferred =>
                IsLockedChanged(deferred._Value)
                , true);

    }
}
