/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class PlanetaryBuildingViewModelBase : ViewModel {
    public P<System.Int32> _LevelProperty;
    public P<System.String> _NameKeyProperty;
    public P<ExplorableBodyViewModel> _PlanetProperty;
    public ModelCollection<ItemEffect> _PriceProperty;
    public ModelCollection<ItemEffectModifier> _FleetEffectsProperty;
    public ModelCollection<EffectType> _NeededResourceProperty;
    protected CommandWithSender<PlanetaryBuildingViewModel> _UpgradeBuilding;
    protected CommandWithSender<PlanetaryBuildingViewModel> _FinishMonth;
    
    public PlanetaryBuildingViewModelBase(PlanetaryBuildingControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public PlanetaryBuildingViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _LevelProperty = new P<System.Int32>(this, "Level");
        _NameKeyProperty = new P<System.String>(this, "NameKey");
        _PlanetProperty = new P<ExplorableBodyViewModel>(this, "Planet");
        _PriceProperty = new ModelCollection<ItemEffect>(this, "Price");
        _FleetEffectsProperty = new ModelCollection<ItemEffectModifier>(this, "FleetEffects");
        _NeededResourceProperty = new ModelCollection<EffectType>(this, "NeededResource");
    }
}
