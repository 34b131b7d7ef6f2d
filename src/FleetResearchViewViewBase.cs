/*
 * A fleet view that gets its model from the container-resolved FleetController and adds no
 * bindings of its own.
 */
using UniRx;


public class FleetResearchViewViewBase : FleetViewBase
{

    
    public  FleetResearchViewViewBase()
    {
    }


    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }

    public override void Bind()
    {
        base.Bind();
    }
    
    
}
