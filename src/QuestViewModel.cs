/*
 * Holds one quest's data in observable properties and collections, binds its five commands to the
 * matching QuestControllerBase handlers, and serializes itself in two pairs of methods: Write and
 * Read cover the scalar properties and, on deep serialization, StartingSystem, while
 * AdditionalWrite and AdditionalRead cover the five collections, again only on deep serialization.
 * NeededPlanetsCount and GetVictoryAward derive values from the stored fields. Setting
 * StartingSystem links the system back to this quest, and ParentGameRootManager is a plain
 * reference set from outside, as PlayerBaseViewModel does for its quests, and is not saved.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One mission of the campaign or a free-roam run, as read from the quests data: where and how its
/// systems are laid out, the planets and events it places, and what it has reached so far.
/// </summary>
public class QuestViewModel : QuestViewModelBase
{
    /// <summary>
    /// Each resource of the victory award is worth this much per ResLevel, before the multipliers.
    /// </summary>
    private const float VICTORY_AWARD_PER_LEVEL = 100f;

    public QuestViewModel(QuestControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public QuestViewModel()
    {
    }

    /// <summary>
    /// Planets the quest places in its systems: the fixed planets and one for each sub event. Each
    /// prefers a system of its own.
    /// </summary>
    public int NeededPlanetsCount
    {
        // Example: FixedPlanetsCount 3 and two SubEventsIds give 5. Every list entry counts,
        // duplicates too, and finished sub events still count, since FinishedSubEventIds is not
        // subtracted.
        get { return FixedPlanetsCount + SubEventsIds.Count; }
    }

    /// <summary>
    /// Metal, crystals, artifacts and research for completing a story quest, each ResLevel * 100
    /// scaled by the given difficulty multiplier and the resource's ResourceMult. The same quest and
    /// multiplier always give the same award, so what the quest dialog shows is what is paid.
    /// </summary>
    public List<ItemEffect> GetVictoryAward(float resourcesPowerMult)
    {
        // Example: ResLevel 2 and resourcesPowerMult 1.5 give 2 * 100 * 1.5 = 300 before
        // ResourceMult, so a ResourceMult of 0.5 pays 150 of that resource. The list always has
        // four entries in the fixed order metal, crystals, artifacts, research, and a ResLevel or
        // multiplier of 0 makes every amount 0 rather than dropping entries.
        return new[] { EffectType.METAL, EffectType.CRYSTALS, EffectType.ARTIFACTS, EffectType.RESEARCH }
            .Select(type => new ItemEffect(type, ResLevel * VICTORY_AWARD_PER_LEVEL * resourcesPowerMult * EffectDesc.Get(type).ResourceMult))
            .ToList();
    }

    /// <summary>
    /// The lists are written only on deep serialization, the string lists boxed; AdditionalRead reads
    /// the same keys in the same order.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        // The base pass runs first, so its entries come before these in the stream.
        base.AdditionalWrite(stream);
        // Each string list goes out as StringBoxerHelper items and comes back through
        // DeserializeObjectArray of that same type, so wrap and unwrap must stay paired on the
        // same key.
        if (stream.DeepSerialize) stream.SerializeArray("SubEventsIds", StringBoxerHelper.wrap(SubEventsIds));
        if (stream.DeepSerialize) stream.SerializeArray("CurrentKeys", StringBoxerHelper.wrap(CurrentKeys));
        if (stream.DeepSerialize) stream.SerializeArray("FinishedSubEventIds", StringBoxerHelper.wrap(FinishedSubEventIds));
        // PlanetsInfo needs no boxing, as QuestPlanetInfo writes and reads itself through
        // IUFSerializable.
        if (stream.DeepSerialize) stream.SerializeArray("PlanetsInfo", PlanetsInfo);
        if (stream.DeepSerialize) stream.SerializeArray("SystemStatusIds", StringBoxerHelper.wrap(SystemStatusIds));
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        // Base data is read first, matching the order AdditionalWrite wrote it in.
        base.AdditionalRead(stream);
        // Without DeepSerialize the collections keep whatever they already hold.
        if (stream.DeepSerialize)
        {
            // Each list is cleared first so a load replaces its entries instead of appending to them.
            SubEventsIds.Clear();
            // The array is read as StringBoxerHelper, the type wrap produced, and unwrap turns it
            // back into strings.
            SubEventsIds.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("SubEventsIds")));
            CurrentKeys.Clear();
            CurrentKeys.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("CurrentKeys")));
            FinishedSubEventIds.Clear();
            FinishedSubEventIds.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("FinishedSubEventIds")));
            PlanetsInfo.Clear();
            // Each QuestPlanetInfo is filled by its own Read, which does not restore its
            // Identifier.
            PlanetsInfo.AddRange(stream.DeserializeObjectArray<QuestPlanetInfo>("PlanetsInfo"));
            SystemStatusIds.Clear();
            SystemStatusIds.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("SystemStatusIds")));
        }
    }

    #region Properties

    /// <summary>
    /// Every property below is a thin wrapper: the value accessor reads and writes Value of a
    /// P&lt;T&gt; field held by the base class, and the matching Property accessor hands out that
    /// P&lt;T&gt; itself.
    /// </summary>
    public virtual P<int> NumProperty { get { return _NumProperty; } }
    public virtual int Num
    {
        get { return _NumProperty.Value; }
        set { _NumProperty.Value = value; }
    }
    public virtual P<string> NameKeyProperty { get { return _NameKeyProperty; } }
    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }
    public virtual P<bool> FreeRoamProperty { get { return _FreeRoamProperty; } }
    public virtual bool FreeRoam
    {
        get { return _FreeRoamProperty.Value; }
        set { _FreeRoamProperty.Value = value; }
    }
    public virtual P<QuestLocation> ConstellationProperty { get { return _ConstellationProperty; } }
    public virtual QuestLocation Constellation
    {
        get { return _ConstellationProperty.Value; }
        set { _ConstellationProperty.Value = value; }
    }
    /// <summary>
    /// GetVictoryAward scales linearly with ResLevel, so doubling it doubles every award amount.
    /// </summary>
    public virtual P<float> ResLevelProperty { get { return _ResLevelProperty; } }
    public virtual float ResLevel
    {
        get { return _ResLevelProperty.Value; }
        set { _ResLevelProperty.Value = value; }
    }
    public virtual P<QuestMapRouteType> MapTypeProperty { get { return _MapTypeProperty; } }
    public virtual QuestMapRouteType MapType
    {
        get { return _MapTypeProperty.Value; }
        set { _MapTypeProperty.Value = value; }
    }
    public virtual P<float> MilitaryLevelProperty { get { return _MilitaryLevelProperty; } }
    public virtual float MilitaryLevel
    {
        get { return _MilitaryLevelProperty.Value; }
        set { _MilitaryLevelProperty.Value = value; }
    }
    /// <summary>
    /// Added to the SubEventsIds count in NeededPlanetsCount.
    /// </summary>
    public virtual P<int> FixedPlanetsCountProperty { get { return _FixedPlanetsCountProperty; } }
    public virtual int FixedPlanetsCount
    {
        get { return _FixedPlanetsCountProperty.Value; }
        set { _FixedPlanetsCountProperty.Value = value; }
    }
    public virtual P<int> StellarSystemsCountProperty { get { return _StellarSystemsCountProperty; } }
    public virtual int StellarSystemsCount
    {
        get { return _StellarSystemsCountProperty.Value; }
        set { _StellarSystemsCountProperty.Value = value; }
    }
    public virtual P<string> InitialEventIdProperty { get { return _InitialEventIdProperty; } }
    public virtual string InitialEventId
    {
        get { return _InitialEventIdProperty.Value; }
        set { _InitialEventIdProperty.Value = value; }
    }
    /// <summary>
    /// Completed is saved with the other scalars, so it survives a load even without deep
    /// serialization.
    /// </summary>
    public virtual P<bool> CompletedProperty { get { return _CompletedProperty; } }
    public virtual bool Completed
    {
        get { return _CompletedProperty.Value; }
        set { _CompletedProperty.Value = value; }
    }
    public virtual P<string> UnlockKeyProperty { get { return _UnlockKeyProperty; } }
    public virtual string UnlockKey
    {
        get { return _UnlockKeyProperty.Value; }
        set { _UnlockKeyProperty.Value = value; }
    }
    public virtual P<int> CleanFromStatusSystemsCountProperty { get { return _CleanFromStatusSystemsCountProperty; } }
    public virtual int CleanFromStatusSystemsCount
    {
        get { return _CleanFromStatusSystemsCountProperty.Value; }
        set { _CleanFromStatusSystemsCountProperty.Value = value; }
    }
    public virtual P<StellarSystemViewModel> StartingSystemProperty { get { return _StartingSystemProperty; } }
    public virtual StellarSystemViewModel StartingSystem
    {
        get { return _StartingSystemProperty.Value; }
        // Only a non-null system gets ParentQuest set; assigning null leaves the previous system's
        // ParentQuest pointing here.
        set { _StartingSystemProperty.Value = value; if (value != null) value.ParentQuest = this; }
    }
    /// <summary>
    /// These five lists are saved only by AdditionalWrite, and only on deep serialization; Write
    /// never touches them.
    /// </summary>
    public virtual ModelCollection<string> SubEventsIds { get { return _SubEventsIdsProperty; } }
    public virtual ModelCollection<string> CurrentKeys { get { return _CurrentKeysProperty; } }
    public virtual ModelCollection<string> FinishedSubEventIds { get { return _FinishedSubEventIdsProperty; } }
    public virtual ModelCollection<QuestPlanetInfo> PlanetsInfo { get { return _PlanetsInfoProperty; } }
    public virtual ModelCollection<string> SystemStatusIds { get { return _SystemStatusIdsProperty; } }

    #endregion

    #region Commands

    /// <summary>
    /// Each command is created by WireCommands around the QuestControllerBase handler of the same
    /// name, with this quest as sender.
    /// </summary>
    public virtual CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel> PopulateGalaxyForQuest
    {
        get { return _PopulateGalaxyForQuest; }
        set { _PopulateGalaxyForQuest = value; }
    }
    public virtual CommandWithSenderAndArgument<QuestViewModel, FleetViewModel> FinishQuest
    {
        get { return _FinishQuest; }
        set { _FinishQuest = value; }
    }
    public virtual CommandWithSenderAndArgument<QuestViewModel, BattleDescription> PopulateFleetForBattle
    {
        get { return _PopulateFleetForBattle; }
        set { _PopulateFleetForBattle = value; }
    }
    public virtual CommandWithSenderAndArgument<QuestViewModel, string> AddNextQuestEvent
    {
        get { return _AddNextQuestEvent; }
        set { _AddNextQuestEvent = value; }
    }
    public virtual CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel> StartQuest
    {
        get { return _StartQuest; }
        set { _StartQuest = value; }
    }

    #endregion

    #region Parents

    /// <summary>
    /// Neither Write nor Read covers this field, so a loaded quest gets it only when an owner such
    /// as PlayerBaseViewModel sets it again.
    /// </summary>
    private GameRootManagerViewModel _ParentGameRootManager;

    public virtual GameRootManagerViewModel ParentGameRootManager
    {
        get { return _ParentGameRootManager; }
        set { _ParentGameRootManager = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        // Requires a QuestControllerBase: as gives null for any other controller, and binding the
        // first handler then fails.
        var questController = controller as QuestControllerBase;
        // Each handler takes the quest first and the argument second, matching the sender and
        // argument types of its command.
        PopulateGalaxyForQuest = new CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel>(this, questController.PopulateGalaxyForQuest);
        FinishQuest = new CommandWithSenderAndArgument<QuestViewModel, FleetViewModel>(this, questController.FinishQuest);
        PopulateFleetForBattle = new CommandWithSenderAndArgument<QuestViewModel, BattleDescription>(this, questController.PopulateFleetForBattle);
        AddNextQuestEvent = new CommandWithSenderAndArgument<QuestViewModel, string>(this, questController.AddNextQuestEvent);
        StartQuest = new CommandWithSenderAndArgument<QuestViewModel, GalaxyViewModel>(this, questController.StartQuest);
    }

    /// <summary>
    /// Enums are written as ints and StartingSystem only on deep serialization; Read follows the same
    /// keys, order and conditions.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        // The base class writes its own fields before these, and Read calls base.Read first to
        // keep the same order.
        base.Write(stream);
        stream.SerializeInt("Num", Num);
        stream.SerializeString("NameKey", NameKey);
        stream.SerializeBool("FreeRoam", FreeRoam);
        // Written as an int, so the enum's member order fixes what a stored value means.
        stream.SerializeInt("Constellation", (int)Constellation);
        stream.SerializeFloat("ResLevel", ResLevel);
        stream.SerializeInt("MapType", (int)MapType);
        stream.SerializeFloat("MilitaryLevel", MilitaryLevel);
        stream.SerializeInt("FixedPlanetsCount", FixedPlanetsCount);
        stream.SerializeInt("StellarSystemsCount", StellarSystemsCount);
        stream.SerializeString("InitialEventId", InitialEventId);
        stream.SerializeBool("Completed", Completed);
        stream.SerializeString("UnlockKey", UnlockKey);
        stream.SerializeInt("CleanFromStatusSystemsCount", CleanFromStatusSystemsCount);
        if (stream.DeepSerialize) stream.SerializeObject("StartingSystem", StartingSystem);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Num = stream.DeserializeInt("Num");
        NameKey = stream.DeserializeString("NameKey");
        FreeRoam = stream.DeserializeBool("FreeRoam");
        // A stored int outside the enum's members is cast without a check and yields an unnamed
        // QuestLocation value.
        Constellation = (QuestLocation)stream.DeserializeInt("Constellation");
        ResLevel = stream.DeserializeFloat("ResLevel");
        MapType = (QuestMapRouteType)stream.DeserializeInt("MapType");
        MilitaryLevel = stream.DeserializeFloat("MilitaryLevel");
        FixedPlanetsCount = stream.DeserializeInt("FixedPlanetsCount");
        StellarSystemsCount = stream.DeserializeInt("StellarSystemsCount");
        InitialEventId = stream.DeserializeString("InitialEventId");
        Completed = stream.DeserializeBool("Completed");
        UnlockKey = stream.DeserializeString("UnlockKey");
        CleanFromStatusSystemsCount = stream.DeserializeInt("CleanFromStatusSystemsCount");
        // Assigning through the setter links a non-null loaded system back to this quest; without
        // DeepSerialize StartingSystem keeps its current value.
        if (stream.DeepSerialize) StartingSystem = stream.DeserializeObject<StellarSystemViewModel>("StartingSystem");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // The third flag is set for the two enum properties, the first for StartingSystem and the
        // second for the five collections; the fourth is false on every entry here.
        list.Add(new ViewModelPropertyInfo(_NumProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FreeRoamProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ConstellationProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_ResLevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_MapTypeProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_MilitaryLevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FixedPlanetsCountProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StellarSystemsCountProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_InitialEventIdProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_CompletedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_UnlockKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_CleanFromStatusSystemsCountProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StartingSystemProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SubEventsIdsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_CurrentKeysProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_FinishedSubEventIdsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_PlanetsInfoProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_SystemStatusIdsProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // ParameterType matches each command's argument type, so a change to a command's generic
        // argument must be repeated here.
        list.Add(new ViewModelCommandInfo("PopulateGalaxyForQuest", PopulateGalaxyForQuest) { ParameterType = typeof(GalaxyViewModel) });
        list.Add(new ViewModelCommandInfo("FinishQuest", FinishQuest) { ParameterType = typeof(FleetViewModel) });
        list.Add(new ViewModelCommandInfo("PopulateFleetForBattle", PopulateFleetForBattle) { ParameterType = typeof(BattleDescription) });
        list.Add(new ViewModelCommandInfo("AddNextQuestEvent", AddNextQuestEvent) { ParameterType = typeof(string) });
        list.Add(new ViewModelCommandInfo("StartQuest", StartQuest) { ParameterType = typeof(GalaxyViewModel) });
    }
}
