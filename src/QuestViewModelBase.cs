/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class QuestViewModelBase : ViewModel {
    public P<System.Int32> _NumProperty;
    public P<System.String> _NameKeyProperty;
    public P<System.Boolean> _FreeRoamProperty;
    public P<QuestLocation> _ConstellationProperty;
    public P<System.Single> _ResLevelProperty;
    public P<QuestMapRouteType> _MapTypeProperty;
    public P<System.Single> _MilitaryLevelProperty;
    public P<System.Int32> _FixedPlanetsCountProperty;
    public P<System.Int32> _StellarSystemsCountProperty;
    public P<System.String> _InitialEventIdProperty;
    public P<System.Boolean> _CompletedProperty;
    public P<System.String> _UnlockKeyProperty;
    public P<System.Int32> _CleanFromStatusSystemsCountProperty;
    public P<StellarSystemViewModel> _StartingSystemProperty;
    public ModelCollection<System.String> _SubEventsIdsProperty;
    public ModelCollection<System.String> _CurrentKeysProperty;
    public ModelCollection<System.String> _FinishedSubEventIdsProperty;
    public ModelCollection<QuestPlanetInfo> _PlanetsInfoProperty;
    public ModelCollection<System.String> _SystemStatusIdsProperty;
    protected CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel> _PopulateGalaxyForQuest;
    protected CommandWithSenderAndArgument<QuestViewModel, FleetViewModel> _FinishQuest;
    protected CommandWithSenderAndArgument<QuestViewModel, BattleDescription> _PopulateFleetForBattle;
    protected CommandWithSenderAndArgument<QuestViewModel, System.String> _AddNextQuestEvent;
    protected CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel> _StartQuest;
    
    public QuestViewModelBase(QuestControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public QuestViewModelBase() {
    }
    
    
    
    
    
    
    
    public override void Bind() {
        base.Bind();
        _NumProperty = new P<System.Int32>(this, "Num");
        _NameKeyProperty = new P<System.String>(this, "NameKey");
        _FreeRoamProperty = new P<System.Boolean>(this, "FreeRoam");
        _ConstellationProperty = new P<QuestLocation>(this, "Constellation");
        _ResLevelProperty = new P<System.Single>(this, "ResLevel");
        _MapTypeProperty = new P<QuestMapRouteType>(this, "MapType");
        _MilitaryLevelProperty = new P<System.Single>(this, "MilitaryLevel");
        _FixedPlanetsCountProperty = new P<System.Int32>(this, "FixedPlanetsCount");
        _StellarSystemsCountProperty = new P<System.Int32>(this, "StellarSystemsCount");
        _InitialEventIdProperty = new P<System.String>(this, "InitialEventId");
        _CompletedProperty = new P<System.Boolean>(this, "Completed");
        _UnlockKeyProperty = new P<System.String>(this, "UnlockKey");
        _CleanFromStatusSystemsCountProperty = new P<System.Int32>(this, "CleanFromStatusSystemsCount");
        _StartingSystemProperty = new P<StellarSystemViewModel>(this, "StartingSystem");
        _SubEventsIdsProperty = new ModelCollection<System.String>(this, "SubEventsIds");
        _CurrentKeysProperty = new ModelCollection<System.String>(this, "CurrentKeys");
        _FinishedSubEventIdsProperty = new ModelCollection<System.String>(this, "FinishedSubEventIds");
        _PlanetsInfoProperty = new ModelCollection<QuestPlanetInfo>(this, "PlanetsInfo");
        _SystemStatusIdsProperty = new ModelCollection<System.String>(this, "SystemStatusIds");
    }
}
