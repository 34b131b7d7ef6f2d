/*
 * A fleet view base that gets its model from the FleetController. When _BindCurrentPosition is
 * set, it binds the fleet's current position property to the CurrentPositionChanged hook, which is
 * empty here.
 */
using UniRx;
using UnityEngine;

public class FleetTravelUiViewViewBase : FleetViewBase
{
    [UFRequireInstanceMethod("CurrentPositionChanged")]
    [UnityEngine.HideInInspector][UFToggleGroup("CurrentPosition")]
    public bool _BindCurrentPosition = true;
    
    public  FleetTravelUiViewViewBase()
    {
    }


    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }


    public virtual void  CurrentPositionChanged(FleetPosition value)
    {}


    public override void Bind()
    {
        base.Bind();
        if(_BindCurrentPosition)
            ViewBindings.BindProperty(this, Fleet._CurrentPositionProperty, CurrentPositionChanged, true);
    }
    
    
}
