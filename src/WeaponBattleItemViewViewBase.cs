/*
 * Battle view for a weapon bound through the WeaponItemController. It forwards changes of the
 * weapon's Target ship to an empty virtual hook, which _BindTarget can switch off.
 */
using UnityEngine;
using UniRx;

public class WeaponBattleItemViewViewBase : WeaponItemViewBase
{
    [UnityEngine.HideInInspector]
    [UFToggleGroup("Target")]
    public bool _BindTarget = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponItemController>());
    }

    /// <summary>
    /// Receives the newly targeted ship.
    /// </summary>
    public virtual void TargetChanged(ShipViewModel value)
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        if (_BindTarget)
            ViewBindings.BindProperty<ShipViewModel>(this, WeaponItem._TargetProperty, TargetChanged, true);

    
    }

}
