/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class ItemSlotViewModelBase : ShipSlotViewModel {
    public P<SupportItemType> _TypeProperty;
    
    public ItemSlotViewModelBase(ItemSlotControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public ItemSlotViewModelBase() {
    }
    
    
    public override void Bind() {
        base.Bind();
        _TypeProperty = new P<SupportItemType>(this, "Type");
    }
}
