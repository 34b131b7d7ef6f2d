/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class ResearchableTechViewModelBase : ViewModel {
    public P<System.Int32> _LevelProperty;
    public P<ResearchGroup> _GroupProperty;
    public P<System.Boolean> _IsResearchedProperty;
    public P<System.String> _NameKeyProperty;
    public P<System.Boolean> _IsLockedProperty;
    public ModelCollection<ResearchedHull> _HullsProperty;
    public ModelCollection<System.String> _ItemsProperty;
    public ModelCollection<ItemEffectModifier> _ModifiersProperty;
    public ModelCollection<System.String> _BuildingsProperty;
    protected CommandWithSender<ResearchableTechViewModel> _Research;
    
    public ResearchableTechViewModelBase(ResearchableTechControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public ResearchableTechViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _LevelProperty = new P<System.Int32>(this, "Level");
        _GroupProperty = new P<ResearchGroup>(this, "Group");
        _IsResearchedProperty = new P<System.Boolean>(this, "IsResearched");
        _NameKeyProperty = new P<System.String>(this, "NameKey");
        _IsLockedProperty = new P<System.Boolean>(this, "IsLocked");
        _HullsProperty = new ModelCollection<ResearchedHull>(this, "Hulls");
        _ItemsProperty = new ModelCollection<System.String>(this, "Items");
        _ModifiersProperty = new ModelCollection<ItemEffectModifier>(this, "Modifiers");
        _BuildingsProperty = new ModelCollection<System.String>(this, "Buildings");
    }
}
