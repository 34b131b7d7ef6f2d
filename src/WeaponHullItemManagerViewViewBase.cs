/*
 * Binds a weapon manager view to the WeaponItemController's view model and calls ActivateExecuted
 * each time the weapon's Activate command runs. The binding can be turned off with _BindActivate.
 */
using UnityEngine;
using UniRx;

public class WeaponHullItemManagerViewViewBase : WeaponItemViewBase
{
    [UFToggleGroup("Activate")]
    [UnityEngine.HideInInspector]
    public bool _BindActivate = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponItemController>());
    }

    /// <summary>
    /// Empty hook for subclasses, called after each Activate execution.
    /// </summary>
    public virtual void ActivateExecuted()
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        if (_BindActivate)
            ViewBindings.BindCommandExecuted(this, WeaponItem.Activate, ActivateExecuted);

    
    }

}
