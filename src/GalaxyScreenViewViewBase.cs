/*
 * Binds the galaxy view model's Systems and Wormholes collections to overridable added and removed
 * hooks, each binding switched by its own toggle field. The hooks are empty here, so a subclass
 * must override them to react to changes. The view model is resolved through the galaxy
 * controller.
 */
using System;
using UnityEngine;
using UniRx;

public class GalaxyScreenViewViewBase : GalaxyViewBase
{
    [HideInInspector, UFToggleGroup("Systems")]
    public bool _BindSystems = true;
    [HideInInspector, UFToggleGroup("Wormholes")]
    public bool _BindWormholes = true;

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<GalaxyController>((string)null, false, new object[0]));
    }

    public virtual void SystemsAdded(StellarSystemViewModel item)
    {
    }

    public virtual void SystemsRemoved(StellarSystemViewModel item)
    {
    }

    public virtual void WormholesAdded(Wormhole item)
    {
    }

    public virtual void WormholesRemoved(Wormhole item)
    {
    }

    public override void Bind()
    {
      base.Bind();
      if (this._BindSystems)
        ViewBindings.BindCollection<StellarSystemViewModel>((IBindable) this, this.Galaxy._SystemsProperty, new Action<StellarSystemViewModel>(this.SystemsAdded), new Action<StellarSystemViewModel>(this.SystemsRemoved));
      // The two toggles are independent: turning off wormholes still keeps the systems binding
      // made above.
      if (!this._BindWormholes)
        return;
      ViewBindings.BindCollection<Wormhole>((IBindable) this, this.Galaxy._WormholesProperty, new Action<Wormhole>(this.WormholesAdded), new Action<Wormhole>(this.WormholesRemoved));
    }
}
