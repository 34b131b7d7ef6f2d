/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
[DiagramInfo("SpaceStrategy")]
public class GalaxyViewModelBase : ViewModel {
    public P<System.Int32> _QuestBeginProperty;
    public P<System.Int32> _QuestEndProperty;
    public ModelCollection<StellarSystemViewModel> _SystemsProperty;
    public ModelCollection<Wormhole> _WormholesProperty;
    protected CommandWithSender<GalaxyViewModel> _Generate;
    protected CommandWithSender<GalaxyViewModel> _NextStep;
    
    public GalaxyViewModelBase(GalaxyControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public GalaxyViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _QuestBeginProperty = new P<System.Int32>(this, "QuestBegin");
        _QuestEndProperty = new P<System.Int32>(this, "QuestEnd");
        _SystemsProperty = new ModelCollection<StellarSystemViewModel>(this, "Systems");
        _SystemsProperty.CollectionChanged += SystemsCollectionChanged;
        _WormholesProperty = new ModelCollection<Wormhole>(this, "Wormholes");
    }
    protected virtual void SystemsCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
}
