/*
 * Binds the selection view to the SelectionSystemController's view model and calls
 * SelectionChangedChanged whenever the SelectionChanged flag changes. The hook is empty here and
 * can be disabled with _BindSelectionChanged.
 */
using UnityEngine;
using UniRx;

public class StellarSystemSelectionManagerViewViewBase : SelectionSystemViewBase
{
    [UnityEngine.HideInInspector]
    [UFToggleGroup("SelectionChanged")]
    public bool _BindSelectionChanged = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<SelectionSystemController>());
    }

    /// <summary>
    /// Receives the new flag value; subclasses read the current selection themselves.
    /// </summary>
    public virtual void SelectionChangedChanged(bool value)
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        if (_BindSelectionChanged)
            ViewBindings.BindProperty<bool>(this, SelectionSystem._SelectionChangedProperty, SelectionChangedChanged, true);

    
    }

}
