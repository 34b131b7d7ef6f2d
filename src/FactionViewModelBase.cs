/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class FactionViewModelBase : ViewModel {
    public P<FactionNameEnum> _NameKeyProperty;
    public P<System.Int32> _SkinIdProperty;
    public P<System.Boolean> _PlayerProperty;
    public ModelCollection<System.String> _UsedShipsIdsProperty;
    
    public FactionViewModelBase(FactionControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public FactionViewModelBase() {
    }
    
    
    public override void Bind() {
        base.Bind();
        _NameKeyProperty = new P<FactionNameEnum>(this, "NameKey");
        _SkinIdProperty = new P<System.Int32>(this, "SkinId");
        _PlayerProperty = new P<System.Boolean>(this, "Player");
        _UsedShipsIdsProperty = new ModelCollection<System.String>(this, "UsedShipsIds");
    }
}
