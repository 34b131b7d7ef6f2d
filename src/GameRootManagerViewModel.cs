/*
 * Holds the state of one game as observable properties and collections, binds each root command to
 * its controller method, and turns the whole tree into a save slot and back. Write and Read move
 * the child view models and collections under fixed keys. AdditionalWrite and AdditionalRead add
 * the date, the difficulty index and the two string flag lists. On a shallow stream only the
 * difficulty and PlayedEnding are moved. Read must use the same keys as Write, and it assigns
 * through the setters, so restored children point back at this root.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Root of a game: the player's fleet and base, the galaxy, the quest in progress, the date and the
/// difficulty. It is the object written to and read from a save slot; its setters give every child
/// it holds this root as ParentGameRootManager.
/// </summary>
public class GameRootManagerViewModel : GameRootManagerViewModelBase
{
    /// <summary>
    /// The settings in the order their index is saved.
    /// </summary>
    static readonly DifficultySetting[] Difficulties =
    {
        DifficultySetting.EasySetting, DifficultySetting.NormalSetting, DifficultySetting.HardSetting, DifficultySetting.ExtremeSetting
    };

    /// <summary>
    /// CreateEmpty in GameRootManagerControllerBase builds the root through this constructor and
    /// passes itself as the controller.
    /// </summary>
    public GameRootManagerViewModel(GameRootManagerControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public GameRootManagerViewModel()
    {
    }

    /// <summary>
    /// Label of a save slot: the date and the quest in progress, or the base when there is none.
    /// </summary>
    public string GetSaveSlotTitle()
    {
        // The quest name comes from NameKey plus _NAME; a quest whose NameKey is ESCORT looks up
        // ESCORT_NAME. SaveToSlot in the controller stores the result under the slot's _TITLE key.
        return Date + " - " + (CurrentQuest != null ? Localization.Get(CurrentQuest.NameKey + "_NAME") : Localization.Get("BASE_SCREEN_MAIN"));
    }

    /// <summary>
    /// The date, the difficulty (as its index in Difficulties, so a loaded game compares equal to
    /// the shared settings) and the flag lists. The current battle is not saved.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);
        // A shallow stream skips the date, so on a shallow read Date keeps whatever value it
        // already has.
        if (stream.DeepSerialize) stream.SerializeObject("Date", Date);
        // The difficulty is written even on a shallow stream. NormalSetting is saved as 1, and
        // IndexOf gives -1 for any object that is not one of the four shared instances.
        stream.SerializeInt("Difficulty", System.Array.IndexOf(Difficulties, Difficulty));
        // Wrapping turns the strings into objects the stream can write as an array; AdditionalRead
        // reads them back with DeserializeObjectArray of StringBoxerHelper and unwrap.
        if (stream.DeepSerialize) stream.SerializeArray("StoryFlags", StringBoxerHelper.wrap(StoryFlags));
        if (stream.DeepSerialize) stream.SerializeArray("TutorialFlags", StringBoxerHelper.wrap(TutorialFlags));
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if (stream.DeepSerialize) Date = stream.DeserializeObject<StellarDate>("Date");
        // The index from AdditionalWrite maps back to the shared instance, so index 2 gives the
        // very DifficultySetting.HardSetting object, not a copy.
        Difficulty = Difficulties[stream.DeserializeInt("Difficulty")];
        if (stream.DeepSerialize)
        {
            // Clearing first makes a load replace the story flags already on this instance instead
            // of appending to them.
            StoryFlags.Clear();
            StoryFlags.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("StoryFlags")));
        }
        if (stream.DeepSerialize)
        {
            // The same clear-then-fill as StoryFlags, so loading replaces the tutorial progress
            // instead of merging it.
            TutorialFlags.Clear();
            TutorialFlags.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("TutorialFlags")));
        }
    }

    #region Properties
    /// <summary>
    /// Each P property is the observable wrapper that bindings use, and the plain property beside
    /// it reads and writes that wrapper's Value.
    /// </summary>
    public virtual P<FleetViewModel> PlayerFleetProperty { get { return _PlayerFleetProperty; } }

    public virtual FleetViewModel PlayerFleet
    {
        get { return _PlayerFleetProperty.Value; }
        // The root link is set only for a non-null fleet, and assigning null leaves the old
        // fleet's ParentGameRootManager pointing here.
        set { _PlayerFleetProperty.Value = value; if (value != null) value.ParentGameRootManager = this; }
    }

    public virtual P<GalaxyViewModel> GalaxyProperty { get { return _GalaxyProperty; } }

    public virtual GalaxyViewModel Galaxy
    {
        get { return _GalaxyProperty.Value; }
        set { _GalaxyProperty.Value = value; if (value != null) value.ParentGameRootManager = this; }
    }

    public virtual P<Battle> CurrentBattleProperty { get { return _CurrentBattleProperty; } }

    public virtual Battle CurrentBattle
    {
        get { return _CurrentBattleProperty.Value; }
        // No parent link is set here. The controller's LaunchAttack and NextBattle rebuild this
        // battle from Attackers, which is saved.
        set { _CurrentBattleProperty.Value = value; }
    }

    public virtual P<QuestViewModel> CurrentQuestProperty { get { return _CurrentQuestProperty; } }

    public virtual QuestViewModel CurrentQuest
    {
        get { return _CurrentQuestProperty.Value; }
        // GetSaveSlotTitle reads this, so a slot saved during a quest is titled with the quest's
        // name.
        set { _CurrentQuestProperty.Value = value; if (value != null) value.ParentGameRootManager = this; }
    }

    public virtual P<PlayerBaseViewModel> PlayerBaseProperty { get { return _PlayerBaseProperty; } }

    /// <summary>
    /// The base passes this root on to each of its quests.
    /// </summary>
    public virtual PlayerBaseViewModel PlayerBase
    {
        get { return _PlayerBaseProperty.Value; }
        set { _PlayerBaseProperty.Value = value; if (value != null) value.ParentGameRootManager = this; }
    }

    public virtual P<StellarDate> DateProperty { get { return _DateProperty; } }

    public virtual StellarDate Date
    {
        get { return _DateProperty.Value; }
        // GeneratetNewGame sets a fresh StellarDate, and the controller's NextStep advances it by
        // one NextDay per step.
        set { _DateProperty.Value = value; }
    }

    public virtual P<StoryEventManagerViewModel> StoryEventManagerProperty { get { return _StoryEventManagerProperty; } }

    public virtual StoryEventManagerViewModel StoryEventManager
    {
        get { return _StoryEventManagerProperty.Value; }
        set { _StoryEventManagerProperty.Value = value; if (value != null) value.ParentGameRootManager = this; }
    }

    public virtual P<bool> PlayedEndingProperty { get { return _PlayedEndingProperty; } }

    public virtual bool PlayedEnding
    {
        get { return _PlayedEndingProperty.Value; }
        // Like Difficulty, this flag is written and read even on a shallow stream.
        set { _PlayedEndingProperty.Value = value; }
    }

    public virtual P<DifficultySetting> DifficultyProperty { get { return _DifficultyProperty; } }

    public virtual DifficultySetting Difficulty
    {
        get { return _DifficultyProperty.Value; }
        // GeneratetNewGame copies GameRootManagerController.StaticDifficulty here. AdditionalWrite
        // saves it by its position in Difficulties.
        set { _DifficultyProperty.Value = value; }
    }

    /// <summary>
    /// GeneratetNewGame adds one faction per FactionNameEnum value. The player's faction is then
    /// found by its Player flag, not by its position in this collection.
    /// </summary>
    public virtual ModelCollection<FactionViewModel> Factions { get { return _FactionsProperty; } }

    /// <summary>
    /// LaunchAttack adds each attacking fleet here, and NextBattle builds the next battle from the
    /// first entry.
    /// </summary>
    public virtual ModelCollection<FleetViewModel> Attackers { get { return _AttackersProperty; } }

    /// <summary>
    /// These are plain strings, so no parent link is set. They are saved through StringBoxerHelper
    /// in AdditionalWrite.
    /// </summary>
    public virtual ModelCollection<string> StoryFlags { get { return _StoryFlagsProperty; } }

    public virtual ModelCollection<string> TutorialFlags { get { return _TutorialFlagsProperty; } }

    public virtual ModelCollection<GalaxyViewModel> GeneratedGalaxies { get { return _GeneratedGalaxiesProperty; } }
    #endregion

    #region Commands
    /// <summary>
    /// WireCommands assigns every command below. Each one passes this view model as the sender to
    /// the controller method of the same name.
    /// </summary>
    public virtual CommandWithSender<GameRootManagerViewModel> NextStep
    {
        get { return _NextStep; }
        set { _NextStep = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> GeneratetNewGame
    {
        get { return _GeneratetNewGame; }
        set { _GeneratetNewGame = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> StartDetailedBattle
    {
        get { return _StartDetailedBattle; }
        set { _StartDetailedBattle = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> StartSelectedQuest
    {
        get { return _StartSelectedQuest; }
        set { _StartSelectedQuest = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> ReturnToHomeBase
    {
        get { return _ReturnToHomeBase; }
        set { _ReturnToHomeBase = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> NextBattle
    {
        get { return _NextBattle; }
        set { _NextBattle = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> FinishCurrentQuest
    {
        get { return _FinishCurrentQuest; }
        set { _FinishCurrentQuest = value; }
    }

    /// <summary>
    /// This command and AutoSave carry an argument: the attacking fleet here, and the travel flag
    /// for AutoSave.
    /// </summary>
    public virtual CommandWithSenderAndArgument<GameRootManagerViewModel, FleetViewModel> LaunchAttack
    {
        get { return _LaunchAttack; }
        set { _LaunchAttack = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> GoLoading
    {
        get { return _GoLoading; }
        set { _GoLoading = value; }
    }

    public virtual CommandWithSenderAndArgument<GameRootManagerViewModel, bool> AutoSave
    {
        get { return _AutoSave; }
        set { _AutoSave = value; }
    }

    public virtual CommandWithSender<GameRootManagerViewModel> PreMissionSave
    {
        get { return _PreMissionSave; }
        set { _PreMissionSave = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        // The as-cast gives null for any other controller type, so the controller passed here must
        // derive from GameRootManagerControllerBase.
        var controllerActual = controller as GameRootManagerControllerBase;
        NextStep = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.NextStep);
        GeneratetNewGame = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.GeneratetNewGame);
        StartDetailedBattle = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.StartDetailedBattle);
        StartSelectedQuest = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.StartSelectedQuest);
        ReturnToHomeBase = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.ReturnToHomeBase);
        NextBattle = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.NextBattle);
        FinishCurrentQuest = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.FinishCurrentQuest);
        LaunchAttack = new CommandWithSenderAndArgument<GameRootManagerViewModel, FleetViewModel>(this, controllerActual.LaunchAttack);
        GoLoading = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.GoLoading);
        AutoSave = new CommandWithSenderAndArgument<GameRootManagerViewModel, bool>(this, controllerActual.AutoSave);
        PreMissionSave = new CommandWithSender<GameRootManagerViewModel>(this, controllerActual.PreMissionSave);
    }

    /// <summary>
    /// Only PlayedEnding is written outside DeepSerialize here. Each key must match the one Read
    /// looks up.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        if (stream.DeepSerialize) stream.SerializeObject("PlayerFleet", PlayerFleet);
        if (stream.DeepSerialize) stream.SerializeObject("Galaxy", Galaxy);
        if (stream.DeepSerialize) stream.SerializeObject("CurrentQuest", CurrentQuest);
        if (stream.DeepSerialize) stream.SerializeObject("PlayerBase", PlayerBase);
        if (stream.DeepSerialize) stream.SerializeObject("StoryEventManager", StoryEventManager);
        stream.SerializeBool("PlayedEnding", PlayedEnding);
        if (stream.DeepSerialize) stream.SerializeArray("Factions", Factions);
        if (stream.DeepSerialize) stream.SerializeArray("Attackers", Attackers);
        if (stream.DeepSerialize) stream.SerializeArray("GeneratedGalaxies", GeneratedGalaxies);
    }

    /// <summary>
    /// Assigning through the setters rather than the backing fields gives each restored child this
    /// root as its ParentGameRootManager.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        if (stream.DeepSerialize) PlayerFleet = stream.DeserializeObject<FleetViewModel>("PlayerFleet");
        if (stream.DeepSerialize) Galaxy = stream.DeserializeObject<GalaxyViewModel>("Galaxy");
        if (stream.DeepSerialize) CurrentQuest = stream.DeserializeObject<QuestViewModel>("CurrentQuest");
        if (stream.DeepSerialize) PlayerBase = stream.DeserializeObject<PlayerBaseViewModel>("PlayerBase");
        if (stream.DeepSerialize) StoryEventManager = stream.DeserializeObject<StoryEventManagerViewModel>("StoryEventManager");
        PlayedEnding = stream.DeserializeBool("PlayedEnding");
        if (stream.DeepSerialize)
        {
            // Clearing before AddRange makes the load replace the collection instead of appending
            // to what this instance already holds. Attackers and GeneratedGalaxies below follow
            // the same rule.
            Factions.Clear();
            Factions.AddRange(stream.DeserializeObjectArray<FactionViewModel>("Factions"));
        }
        if (stream.DeepSerialize)
        {
            Attackers.Clear();
            Attackers.AddRange(stream.DeserializeObjectArray<FleetViewModel>("Attackers"));
        }
        if (stream.DeepSerialize)
        {
            GeneratedGalaxies.Clear();
            GeneratedGalaxies.AddRange(stream.DeserializeObjectArray<GalaxyViewModel>("GeneratedGalaxies"));
        }
    }

    /// <summary>
    /// Removes this view model's handlers from the three object collections, so an unbound root
    /// stops reacting to their changes.
    /// </summary>
    public override void Unbind()
    {
        base.Unbind();
        _FactionsProperty.CollectionChanged -= FactionsCollectionChanged;
        _AttackersProperty.CollectionChanged -= AttackersCollectionChanged;
        _GeneratedGalaxiesProperty.CollectionChanged -= GeneratedGalaxiesCollectionChanged;
    }

    /// <summary>
    /// The second argument is true exactly for the members typed as view models, and the third
    /// exactly for the collections. Factions is true, true; StoryFlags is false, true; Date is
    /// false, false.
    /// </summary>
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_PlayerFleetProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_GalaxyProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_CurrentBattleProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_CurrentQuestProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlayerBaseProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_DateProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StoryEventManagerProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlayedEndingProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_DifficultyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FactionsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_AttackersProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_StoryFlagsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_TutorialFlagsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_GeneratedGalaxiesProperty, true, true, false, false));
    }

    /// <summary>
    /// Commands without an argument report typeof(void). LaunchAttack and AutoSave report the
    /// argument types of their CommandWithSenderAndArgument properties.
    /// </summary>
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("GeneratetNewGame", GeneratetNewGame) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("StartDetailedBattle", StartDetailedBattle) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("StartSelectedQuest", StartSelectedQuest) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("ReturnToHomeBase", ReturnToHomeBase) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("NextBattle", NextBattle) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("FinishCurrentQuest", FinishCurrentQuest) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("LaunchAttack", LaunchAttack) { ParameterType = typeof(FleetViewModel) });
        list.Add(new ViewModelCommandInfo("GoLoading", GoLoading) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("AutoSave", AutoSave) { ParameterType = typeof(bool) });
        list.Add(new ViewModelCommandInfo("PreMissionSave", PreMissionSave) { ParameterType = typeof(void) });
    }

    protected override void AttackersCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // NewItems is null for removals and resets, so only added items are handled. A removed
        // fleet keeps its ParentGameRootManager.
        if (args.NewItems == null) return;
        // OfType skips any item that is not a FleetViewModel, so a null or other entry is ignored
        // rather than cast.
        foreach (var item in args.NewItems.OfType<FleetViewModel>()) item.ParentGameRootManager = this;
    }

    protected override void GeneratedGalaxiesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // This works like the Attackers handler: only added galaxies get this root, and any other
        // item is skipped.
        if (args.NewItems == null) return;
        foreach (var item in args.NewItems.OfType<GalaxyViewModel>()) item.ParentGameRootManager = this;
    }
}
