/*
 * A fleet view base that gets its model from the FleetController. Unless _BindConfigurationChanged
 * is cleared, it calls ConfigurationChangedExecuted each time the fleet's ConfigurationChanged
 * command runs.
 */
using UniRx;
using UnityEngine;

public class FleetResourcesUiViewViewBase : FleetViewBase
{
    [UnityEngine.HideInInspector][UFToggleGroup("ConfigurationChanged")]
    public bool _BindConfigurationChanged = true;
    
    public  FleetResourcesUiViewViewBase()
    {
    }


    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }


    /// <summary>
    /// Empty hook for subclasses to override; it runs after each ConfigurationChanged execution.
    /// </summary>
    public virtual void  ConfigurationChangedExecuted()
    {}


    public override void Bind()
    {
        base.Bind();
        if(_BindConfigurationChanged)
            ViewBindings.BindCommandExecuted(this, Fleet.ConfigurationChanged, ConfigurationChangedExecuted);
    }
    
    
}
