/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
[DiagramInfo("SpaceStrategy")]
public class ExplorableBodyViewModelBase : ViewModel {
    public P<System.String> _PrefabNameProperty;
    public P<System.String> _NameKeyProperty;
    public P<System.Boolean> _SelectedProperty;
    public P<FactionViewModel> _FactionProperty;
    public P<StatusViewModel> _OrbitStatusProperty;
    public P<System.Single> _PatrolRadiusProperty;
    public P<PlanetForces> _PlanetForcesProperty;
    public P<PlanetaryBuildingViewModel> _BuildingProperty;
    public P<System.Int32> _ProcessedVersionProperty;
    public P<ItemEffect> _MainResourceProperty;
    public P<FleetViewModel> _FleetOwnerProperty;
    public P<System.Single> _DangerLevelProperty;
    public P<System.Boolean> _NonColonizableProperty;
    public P<Rarity> _RarenessProperty;
    public P<FactionViewModel> _DangerFactionProperty;
    public P<System.Single> _AttackPowerProperty;
    public ModelCollection<ItemEffect> _ResourcesProperty;
    public ModelCollection<StoryEventViewModel> _EventsProperty;
    protected CommandWithSender<ExplorableBodyViewModel> _NextStep;
    protected CommandWithSender<ExplorableBodyViewModel> _Select;
    protected CommandWithSender<ExplorableBodyViewModel> _Deselect;
    protected CommandWithSenderAndArgument<ExplorableBodyViewModel, System.String> _InstallBuilding;
    protected CommandWithSender<ExplorableBodyViewModel> _AbandonPlanet;
    protected CommandWithSender<ExplorableBodyViewModel> _DemolishBuilding;
    
    public ExplorableBodyViewModelBase(ExplorableBodyControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public ExplorableBodyViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _PrefabNameProperty = new P<System.String>(this, "PrefabName");
        _NameKeyProperty = new P<System.String>(this, "NameKey");
        _SelectedProperty = new P<System.Boolean>(this, "Selected");
        _FactionProperty = new P<FactionViewModel>(this, "Faction");
        _OrbitStatusProperty = new P<StatusViewModel>(this, "OrbitStatus");
        _PatrolRadiusProperty = new P<System.Single>(this, "PatrolRadius");
        _PlanetForcesProperty = new P<PlanetForces>(this, "PlanetForces");
        _BuildingProperty = new P<PlanetaryBuildingViewModel>(this, "Building");
        _ProcessedVersionProperty = new P<System.Int32>(this, "ProcessedVersion");
        _MainResourceProperty = new P<ItemEffect>(this, "MainResource");
        _FleetOwnerProperty = new P<FleetViewModel>(this, "FleetOwner");
        _DangerLevelProperty = new P<System.Single>(this, "DangerLevel");
        _NonColonizableProperty = new P<System.Boolean>(this, "NonColonizable");
        _RarenessProperty = new P<Rarity>(this, "Rareness");
        _DangerFactionProperty = new P<FactionViewModel>(this, "DangerFaction");
        _AttackPowerProperty = new P<System.Single>(this, "AttackPower");
        _ResourcesProperty = new ModelCollection<ItemEffect>(this, "Resources");
        _EventsProperty = new ModelCollection<StoryEventViewModel>(this, "Events");
        _EventsProperty.CollectionChanged += EventsCollectionChanged;
    }
    protected virtual void EventsCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
}
