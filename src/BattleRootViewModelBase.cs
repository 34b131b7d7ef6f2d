/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
[DiagramInfo("SpaceStrategy")]
public class BattleRootViewModelBase : ViewModel {
    public P<System.Int32> _BattleStepProperty;
    public P<System.Boolean> _EscapeableProperty;
    public P<ShipViewModel> _CurrentShipProperty;
    public ModelCollection<FleetViewModel> _FleetsProperty;
    public ModelCollection<ShipQueueItem> _QueueProperty;
    protected CommandWithSender<BattleRootViewModel> _Begin;
    protected CommandWithSender<BattleRootViewModel> _NextTurn;
    protected CommandWithSender<BattleRootViewModel> _Finish;
    
    public BattleRootViewModelBase(BattleRootControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public BattleRootViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _BattleStepProperty = new P<System.Int32>(this, "BattleStep");
        _EscapeableProperty = new P<System.Boolean>(this, "Escapeable");
        _CurrentShipProperty = new P<ShipViewModel>(this, "CurrentShip");
        _FleetsProperty = new ModelCollection<FleetViewModel>(this, "Fleets");
        _FleetsProperty.CollectionChanged += FleetsCollectionChanged;
        _QueueProperty = new ModelCollection<ShipQueueItem>(this, "Queue");
    }
    protected virtual void FleetsCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
}
