/*
 * Ties a view to the travel root view model and, when the mode toggle is on, calls the overridable
 * modeChanged hook whenever the travel screen mode property changes; the hook is empty here and
 * subclasses give it behaviour.
 */
using System;
using UnityEngine;
using UniRx;

public class GalaxyMapTravelSelectionManagerViewBase : TravelRootViewBase
{
    [UFRequireInstanceMethod("modeChanged"), UFToggleGroup("mode"), HideInInspector]
    public bool _Bindmode = true;

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<TravelRootController>((string) null, false, new object[0]));
    }

    public virtual void modeChanged(TravelScreenMode value)
    {
    }

    public override void Bind()
    {
        base.Bind();
        // With _Bindmode off the mode property is never observed, so this binding never calls
        // modeChanged.
        if (!this._Bindmode)
        return;
        ViewBindings.BindProperty<TravelScreenMode>((IBindable) this, this.TravelRoot._modeProperty, new Action<TravelScreenMode>(this.modeChanged), true);
    }
}
