/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
[DiagramInfo("SpaceStrategy")]
public class PlayerBaseViewModelBase : ViewModel {
    public P<FleetViewModel> _PlayerFleetProperty;
    public ModelCollection<QuestViewModel> _QuestsProperty;
    
    public PlayerBaseViewModelBase(PlayerBaseControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public PlayerBaseViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _PlayerFleetProperty = new P<FleetViewModel>(this, "PlayerFleet");
        _QuestsProperty = new ModelCollection<QuestViewModel>(this, "Quests");
        _QuestsProperty.CollectionChanged += QuestsCollectionChanged;
    }
    protected virtual void QuestsCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
}
