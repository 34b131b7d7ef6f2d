/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class InventoryManagerViewModelBase : ViewModel {
    protected CommandWithSender<InventoryManagerViewModel> _InitializeFromXml;
    
    public InventoryManagerViewModelBase(InventoryManagerControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public InventoryManagerViewModelBase() {
    }
    
    
    public override void Bind() {
        base.Bind();
    }
}
