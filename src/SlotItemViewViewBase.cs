using UnityEngine;
using UFrame;

/// <summary>
/// Generated item base binding Level to LevelChanged.
/// </summary>
public class SlotItemViewViewBase : ItemViewBase
{
    // The standard bindings will go here
    [HideInInspector]
    [UFRequireInstanceMethod("LevelChanged")]
    [UFToggleGroup("Level")]
    public bool _BindLevel = true;
    public SlotItemViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ItemController>());
    }

    // Put declarations for additional commands here
    public virtual void LevelChanged(int value) { }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
        // Binding expressions
        if(_BindLevel)
            ViewBindings.BindProperty(this, Item._LevelProperty, deferred =>
                LevelChanged(deferred._Value)
                , true);

    }
}
