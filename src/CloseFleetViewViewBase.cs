/*
 * Base for the close fleet view. It resolves its model from the FleetController, and during Bind
 * it wires the fleet's current position, its NextStep command and its journal collection to empty
 * virtual hooks for subclasses to override.
 */
using UnityEngine;

public class CloseFleetViewViewBase : FleetViewBase
{
    [UnityEngine.HideInInspector]
    [UFRequireInstanceMethod("CurrentPositionChanged")]
    [UFToggleGroup("CurrentPosition")]
    public bool _BindCurrentPosition = true;
    
    [UnityEngine.HideInInspector]
    [UFToggleGroup("NextStep")]
    public bool _BindNextStep = true;
    
    [UFToggleGroup("Journal")]
    [UnityEngine.HideInInspector]
    public bool _BindJournal = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }

    public virtual void CurrentPositionChanged(FleetPosition value)
    {
    }
    
    public virtual void NextStepExecuted()
    {
    }
    
    public virtual void JournalAdded(JournalEntry item)
    {
    }
    
    public virtual void JournalRemoved(JournalEntry item)
    {
    }
    
    public override void Bind()
    {
        base.Bind();
        
        // Each toggle is hidden in the inspector and defaults to true; setting one to false skips
        // that binding, so the matching hook is never called.
        if (_BindCurrentPosition)
            ViewBindings.BindProperty(this, Fleet._CurrentPositionProperty, CurrentPositionChanged, true);
        
        if (_BindNextStep)
            ViewBindings.BindCommandExecuted(this, Fleet.NextStep, NextStepExecuted);
        
        if (_BindJournal)
            ViewBindings.BindCollection(this, Fleet._JournalProperty, JournalAdded, JournalRemoved);
    }
}
