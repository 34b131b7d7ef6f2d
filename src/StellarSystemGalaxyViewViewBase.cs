/*
 * Binds a star-system view to the StellarSystemController's view model. Location, Selected and
 * Explored property changes each reach their own empty virtual hook for subclasses to override.
 * Each binding is made only when its _Bind flag is set, so clearing a flag silences that hook
 * entirely.
 */
using UnityEngine;
using UniRx;

public class StellarSystemGalaxyViewViewBase : StellarSystemViewBase
{
    [UnityEngine.HideInInspector]
    [UFToggleGroup("Location")]
    [UFRequireInstanceMethod("LocationChanged")]
    public bool _BindLocation = true;
    [UFRequireInstanceMethod("SelectedChanged")]
    [UnityEngine.HideInInspector]
    [UFToggleGroup("Selected")]
    public bool _BindSelected = true;
    [UnityEngine.HideInInspector]
    [UFRequireInstanceMethod("ExploredChanged")]
    [UFToggleGroup("Explored")]
    public bool _BindExplored = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StellarSystemController>());
    }

    /// <summary>
    /// Receives the system's Location whenever it changes.
    /// </summary>
    public virtual void LocationChanged(Vector3 value)
    {
    
    }

    public virtual void SelectedChanged(bool value)
    {
    
    }

    public virtual void ExploredChanged(bool value)
    {
    
    }


    /// <summary>
    /// The three bindings do not depend on one another, so their order does not matter; base.Bind
    /// runs first.
    /// </summary>
    public override void Bind()
    {
        base.Bind();

        if (_BindLocation)
            ViewBindings.BindProperty<Vector3>(this, StellarSystem._LocationProperty, LocationChanged, true);
        if (_BindSelected)
            ViewBindings.BindProperty<bool>(this, StellarSystem._SelectedProperty, SelectedChanged, true);
        if (_BindExplored)
            ViewBindings.BindProperty<bool>(this, StellarSystem._ExploredProperty, ExploredChanged, true);

    
    }

}
