/*
 * A fleet view base that gets its model from the FleetController. When _BindShips is set, it sends
 * each addition to and removal from the fleet's ship collection to the ShipsAdded and ShipsRemoved
 * hooks, which do nothing here.
 */
using UniRx;
using UnityEngine;

public class FleetShipsSelectionViewViewBase : FleetViewBase
{
    [UnityEngine.HideInInspector][UFToggleGroup("Ships")]
    public bool _BindShips = true;
    
    public  FleetShipsSelectionViewViewBase()
    {
    }


    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<FleetController>());
    }
    
    public virtual void  ShipsAdded(ShipViewModel item)
    {}
    
    public virtual void  ShipsRemoved(ShipViewModel item)
    {}
    

    public override void Bind()
    {
        base.Bind();
        if(_BindShips)
            ViewBindings.BindCollection(this, Fleet._ShipsProperty, ShipsAdded, ShipsRemoved);
    }
    
    
}
