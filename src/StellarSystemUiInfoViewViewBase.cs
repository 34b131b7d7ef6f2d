/*
 * Binds a star-system info view to the StellarSystemController's view model and forwards NameKey
 * changes to an empty virtual hook. The binding can be switched off with _BindNameKey.
 */
using UnityEngine;
using UniRx;

public class StellarSystemUiInfoViewViewBase : StellarSystemViewBase
{
    [UnityEngine.HideInInspector]
    [UFToggleGroup("NameKey")]
    [UFRequireInstanceMethod("NameKeyChanged")]
    public bool _BindNameKey = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StellarSystemController>());
    }

    /// <summary>
    /// Receives the system's new name key; subclasses turn it into display text.
    /// </summary>
    public virtual void NameKeyChanged(string value)
    {
    
    }


    public override void Bind()
    {
        base.Bind();

        if (_BindNameKey)
            ViewBindings.BindProperty<string>(this, StellarSystem._NameKeyProperty, NameKeyChanged, true);

    
    }

}
