/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Specialized;
[DiagramInfo("SpaceStrategy")]
public class GameRootManagerViewModelBase : ViewModel {
    public P<FleetViewModel> _PlayerFleetProperty;
    public P<GalaxyViewModel> _GalaxyProperty;
    public P<Battle> _CurrentBattleProperty;
    public P<QuestViewModel> _CurrentQuestProperty;
    public P<PlayerBaseViewModel> _PlayerBaseProperty;
    public P<StellarDate> _DateProperty;
    public P<StoryEventManagerViewModel> _StoryEventManagerProperty;
    public P<System.Boolean> _PlayedEndingProperty;
    public P<DifficultySetting> _DifficultyProperty;
    public ModelCollection<FactionViewModel> _FactionsProperty;
    public ModelCollection<FleetViewModel> _AttackersProperty;
    public ModelCollection<System.String> _StoryFlagsProperty;
    public ModelCollection<System.String> _TutorialFlagsProperty;
    public ModelCollection<GalaxyViewModel> _GeneratedGalaxiesProperty;
    protected CommandWithSender<GameRootManagerViewModel> _NextStep;
    protected CommandWithSender<GameRootManagerViewModel> _GeneratetNewGame;
    protected CommandWithSender<GameRootManagerViewModel> _StartDetailedBattle;
    protected CommandWithSender<GameRootManagerViewModel> _StartSelectedQuest;
    protected CommandWithSender<GameRootManagerViewModel> _ReturnToHomeBase;
    protected CommandWithSender<GameRootManagerViewModel> _NextBattle;
    protected CommandWithSender<GameRootManagerViewModel> _FinishCurrentQuest;
    protected CommandWithSenderAndArgument<GameRootManagerViewModel, FleetViewModel> _LaunchAttack;
    protected CommandWithSender<GameRootManagerViewModel> _GoLoading;
    protected CommandWithSenderAndArgument<GameRootManagerViewModel, System.Boolean> _AutoSave;
    protected CommandWithSender<GameRootManagerViewModel> _PreMissionSave;
    
    public GameRootManagerViewModelBase(GameRootManagerControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public GameRootManagerViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _PlayerFleetProperty = new P<FleetViewModel>(this, "PlayerFleet");
        _GalaxyProperty = new P<GalaxyViewModel>(this, "Galaxy");
        _CurrentBattleProperty = new P<Battle>(this, "CurrentBattle");
        _CurrentQuestProperty = new P<QuestViewModel>(this, "CurrentQuest");
        _PlayerBaseProperty = new P<PlayerBaseViewModel>(this, "PlayerBase");
        _DateProperty = new P<StellarDate>(this, "Date");
        _StoryEventManagerProperty = new P<StoryEventManagerViewModel>(this, "StoryEventManager");
        _PlayedEndingProperty = new P<System.Boolean>(this, "PlayedEnding");
        _DifficultyProperty = new P<DifficultySetting>(this, "Difficulty");
        _FactionsProperty = new ModelCollection<FactionViewModel>(this, "Factions");
        _FactionsProperty.CollectionChanged += FactionsCollectionChanged;
        _AttackersProperty = new ModelCollection<FleetViewModel>(this, "Attackers");
        _AttackersProperty.CollectionChanged += AttackersCollectionChanged;
        _StoryFlagsProperty = new ModelCollection<System.String>(this, "StoryFlags");
        _TutorialFlagsProperty = new ModelCollection<System.String>(this, "TutorialFlags");
        _GeneratedGalaxiesProperty = new ModelCollection<GalaxyViewModel>(this, "GeneratedGalaxies");
        _GeneratedGalaxiesProperty.CollectionChanged += GeneratedGalaxiesCollectionChanged;
    }
    protected virtual void FactionsCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void AttackersCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void GeneratedGalaxiesCollectionChanged(NotifyCollectionChangedEventArgs args) {
    }
}
