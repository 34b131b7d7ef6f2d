/*
 * Keeps the reactive state of one body and the values derived from it. Each property reads and
 * writes a P<> or collection field from the base model, and the OrbitStatus, Building and
 * FleetOwner setters also point a new child back at this body. WireCommands forwards every command
 * to the matching ExplorableBodyControllerBase method with this model as sender. Write and Read
 * store scalar values on every save, but references, events, MainResource and Resources only on
 * deep serialization. GetDangerGain combines Rareness with the owner's visibility stat, and
 * GetDaysUntilBlockade divides the remaining danger by that gain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A star or planet of a stellar system: its owner, guard, building, resources and the story events
/// waiting on it. Owned planets grow in danger day by day until an enemy blockades and captures them.
/// </summary>
public class ExplorableBodyViewModel : ExplorableBodyViewModelBase
{
    /// <summary>
    /// Danger a common planet gains per day; from 0 it reaches the blockade level in 90 days.
    /// </summary>
    private const float BASE_DANGER_GAIN = 0.01f;

    public ExplorableBodyViewModel(ExplorableBodyControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ExplorableBodyViewModel()
    {
    }

    /// <summary>
    /// Daily rise of DangerLevel on an owned planet. Richer planets draw attackers sooner (x1.25
    /// uncommon, x1.5 rare, x2 legendary), and the owner's FLEET_PLANETS_VISIBILITY slows the rise:
    /// visibility 1 halves it.
    /// </summary>
    public float GetDangerGain()
    {
        float rarenessMult = 1f;
        // Only the three listed rarities raise the multiplier; every other Rarity value keeps 1.
        // Example: a RARE body whose owner has visibility 1 gains 0.01 x 1.5 / (1 + 1) = 0.0075
        // per day.
        switch (Rareness)
        {
            case Rarity.UNCOMMON:
                rarenessMult = 1.25f;
                break;
            case Rarity.RARE:
                rarenessMult = 1.5f;
                break;
            case Rarity.LEGENDARY:
                rarenessMult = 2f;
                break;
        }

        // With no owner the visibility term is 0, so an unowned LEGENDARY body reports 0.01 x 2 /
        // 1 = 0.02. The stat only ever divides the gain, so a larger visibility means danger rises
        // more slowly.
        float visibility = FleetOwner != null ? FleetOwner.Stats.GetStatValue(EffectType.FLEET_PLANETS_VISIBILITY) : 0f;
        return BASE_DANGER_GAIN * rarenessMult / (1f + visibility);
    }

    /// <summary>
    /// Whole days, rounded up, until DangerLevel reaches PLANET_BLOCKADE_LEVEL at the current gain;
    /// 0 once it is there.
    /// </summary>
    public int GetDaysUntilBlockade()
    {
        // The gap is clamped at 0, so a body already at or past the level reports 0 days rather
        // than a negative count. Example: with 0.1 left to the level and a gain of 0.0075, 0.1 /
        // 0.0075 = 13.33, which rounds up to 14 days.
        return Mathf.CeilToInt(Mathf.Max(0f, Consts.PLANET_BLOCKADE_LEVEL - DangerLevel) / GetDangerGain());
    }

    /// <summary>
    /// Re-derives the guard from the owner: a rival faction keeps a military garrison patrolling two
    /// orbit steps around the body, the player's own bodies have none. Unowned bodies keep the guard
    /// they were given.
    /// </summary>
    public void RestorePlanetForces()
    {
        if (Faction == null) return;

        // Only the faction's Player flag decides. Every non-player faction, whatever its kind,
        // gets the same MILITARY garrison and the same radius.
        if (Faction.Player)
        {
            PlanetForces = PlanetForces.NONE;
            PatrolRadius = 0f;
        }
        else
        {
            PlanetForces = PlanetForces.MILITARY;
            PatrolRadius = Consts.SYSTEM_ORBIT_STEP * 2;
        }
    }

    /// <summary>
    /// MainResource and Resources are written only on deep serialization; AdditionalRead reads them
    /// under the same condition.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);
        if (stream.DeepSerialize) stream.SerializeObject("MainResource", MainResource);
        if (stream.DeepSerialize) stream.SerializeArray("Resources", Resources);
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        // On a shallow read this branch is skipped, and MainResource keeps whatever value the
        // model already had.
        if (stream.DeepSerialize) MainResource = stream.DeserializeObject<ItemEffect>("MainResource");
        if (stream.DeepSerialize)
        {
            // Clearing first makes a deep load replace the resources instead of appending the
            // saved ones to those already present.
            Resources.Clear();
            Resources.AddRange(stream.DeserializeObjectArray<ItemEffect>("Resources"));
        }
    }

    #region Properties

    /// <summary>
    /// Every property below pairs a P&lt;&gt; accessor with a plain one that reads and writes the
    /// same field's Value, so a change made through either one is visible through both. The backing
    /// fields come from the base model.
    /// </summary>
    public virtual P<string> PrefabNameProperty { get { return _PrefabNameProperty; } }
    public virtual string PrefabName
    {
        get { return _PrefabNameProperty.Value; }
        set { _PrefabNameProperty.Value = value; }
    }
    public virtual P<string> NameKeyProperty { get { return _NameKeyProperty; } }
    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }
    public virtual P<bool> SelectedProperty { get { return _SelectedProperty; } }
    public virtual bool Selected
    {
        get { return _SelectedProperty.Value; }
        set { _SelectedProperty.Value = value; }
    }
    public virtual P<FactionViewModel> FactionProperty { get { return _FactionProperty; } }
    public virtual FactionViewModel Faction
    {
        get { return _FactionProperty.Value; }
        set { _FactionProperty.Value = value; }
    }
    public virtual P<StatusViewModel> OrbitStatusProperty { get { return _OrbitStatusProperty; } }
    public virtual StatusViewModel OrbitStatus
    {
        get { return _OrbitStatusProperty.Value; }
        // Only a non-null status gets its ParentExplorableBody set to this body. Assigning null or
        // a replacement leaves the previous status's back-reference unchanged.
        set { _OrbitStatusProperty.Value = value; if (value != null) value.ParentExplorableBody = this; }
    }
    public virtual P<float> PatrolRadiusProperty { get { return _PatrolRadiusProperty; } }
    public virtual float PatrolRadius
    {
        get { return _PatrolRadiusProperty.Value; }
        set { _PatrolRadiusProperty.Value = value; }
    }
    public virtual P<PlanetForces> PlanetForcesProperty { get { return _PlanetForcesProperty; } }
    public virtual PlanetForces PlanetForces
    {
        get { return _PlanetForcesProperty.Value; }
        set { _PlanetForcesProperty.Value = value; }
    }
    public virtual P<PlanetaryBuildingViewModel> BuildingProperty { get { return _BuildingProperty; } }
    public virtual PlanetaryBuildingViewModel Building
    {
        get { return _BuildingProperty.Value; }
        // As with OrbitStatus, a new building is linked back here.
        // ExplorableBodyController.InstallBuilding also sets building.Planet before assigning, so
        // both links point at this body.
        set { _BuildingProperty.Value = value; if (value != null) value.ParentExplorableBody = this; }
    }
    public virtual P<int> ProcessedVersionProperty { get { return _ProcessedVersionProperty; } }
    public virtual int ProcessedVersion
    {
        get { return _ProcessedVersionProperty.Value; }
        set { _ProcessedVersionProperty.Value = value; }
    }
    public virtual P<ItemEffect> MainResourceProperty { get { return _MainResourceProperty; } }
    public virtual ItemEffect MainResource
    {
        get { return _MainResourceProperty.Value; }
        set { _MainResourceProperty.Value = value; }
    }
    public virtual P<FleetViewModel> FleetOwnerProperty { get { return _FleetOwnerProperty; } }
    public virtual FleetViewModel FleetOwner
    {
        get { return _FleetOwnerProperty.Value; }
        // Assigning an owner sets the fleet's ParentExplorableBody to this body. A fleet that owns
        // several bodies therefore keeps a back-reference only to the one assigned to it last.
        set { _FleetOwnerProperty.Value = value; if (value != null) value.ParentExplorableBody = this; }
    }
    public virtual P<float> DangerLevelProperty { get { return _DangerLevelProperty; } }
    public virtual float DangerLevel
    {
        get { return _DangerLevelProperty.Value; }
        // GetDaysUntilBlockade reads this value. ExplorableBodyController.AbandonPlanet resets it
        // to 0 together with DangerFaction.
        set { _DangerLevelProperty.Value = value; }
    }
    public virtual P<bool> NonColonizableProperty { get { return _NonColonizableProperty; } }
    public virtual bool NonColonizable
    {
        get { return _NonColonizableProperty.Value; }
        set { _NonColonizableProperty.Value = value; }
    }
    public virtual P<Rarity> RarenessProperty { get { return _RarenessProperty; } }
    public virtual Rarity Rareness
    {
        get { return _RarenessProperty.Value; }
        set { _RarenessProperty.Value = value; }
    }
    public virtual P<FactionViewModel> DangerFactionProperty { get { return _DangerFactionProperty; } }
    public virtual FactionViewModel DangerFaction
    {
        get { return _DangerFactionProperty.Value; }
        set { _DangerFactionProperty.Value = value; }
    }
    public virtual P<float> AttackPowerProperty { get { return _AttackPowerProperty; } }
    public virtual float AttackPower
    {
        get { return _AttackPowerProperty.Value; }
        set { _AttackPowerProperty.Value = value; }
    }
    /// <summary>
    /// Resources and Events are collections exposed without setters. Callers change their contents,
    /// and Read and AdditionalRead refill them in place with Clear and AddRange.
    /// </summary>
    public virtual ModelCollection<ItemEffect> Resources { get { return _ResourcesProperty; } }
    public virtual ModelCollection<StoryEventViewModel> Events { get { return _EventsProperty; } }

    #endregion

    #region Commands

    /// <summary>
    /// Each command slot is filled by WireCommands from the controller passed to it.
    /// </summary>
    public virtual CommandWithSender<ExplorableBodyViewModel> NextStep
    {
        get { return _NextStep; }
        set { _NextStep = value; }
    }
    public virtual CommandWithSender<ExplorableBodyViewModel> Select
    {
        get { return _Select; }
        set { _Select = value; }
    }
    public virtual CommandWithSender<ExplorableBodyViewModel> Deselect
    {
        get { return _Deselect; }
        set { _Deselect = value; }
    }
    public virtual CommandWithSenderAndArgument<ExplorableBodyViewModel, string> InstallBuilding
    {
        get { return _InstallBuilding; }
        set { _InstallBuilding = value; }
    }
    public virtual CommandWithSender<ExplorableBodyViewModel> AbandonPlanet
    {
        get { return _AbandonPlanet; }
        set { _AbandonPlanet = value; }
    }
    public virtual CommandWithSender<ExplorableBodyViewModel> DemolishBuilding
    {
        get { return _DemolishBuilding; }
        set { _DemolishBuilding = value; }
    }

    #endregion

    #region Parents

    /// <summary>
    /// The parent links are plain fields, not reactive properties, and neither Write nor Read
    /// stores them. After a load they hold only what other code assigns.
    /// </summary>
    private StellarSystemViewModel _ParentStellarSystem;
    private FleetViewModel _ParentFleet;
    private PlanetaryBuildingViewModel _ParentPlanetaryBuilding;

    public virtual StellarSystemViewModel ParentStellarSystem
    {
        get { return _ParentStellarSystem; }
        set { _ParentStellarSystem = value; }
    }
    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }
    public virtual PlanetaryBuildingViewModel ParentPlanetaryBuilding
    {
        get { return _ParentPlanetaryBuilding; }
        set { _ParentPlanetaryBuilding = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        // The controller is cast with as. Each command then captures this model as sender together
        // with one controller method. Executing InstallBuilding with a string calls the
        // controller's InstallBuilding(this, string), and because that method is virtual it
        // reaches any subclass override.
        var explorableBodyController = controller as ExplorableBodyControllerBase;
        NextStep = new CommandWithSender<ExplorableBodyViewModel>(this, explorableBodyController.NextStep);
        Select = new CommandWithSender<ExplorableBodyViewModel>(this, explorableBodyController.Select);
        Deselect = new CommandWithSender<ExplorableBodyViewModel>(this, explorableBodyController.Deselect);
        InstallBuilding = new CommandWithSenderAndArgument<ExplorableBodyViewModel, string>(this, explorableBodyController.InstallBuilding);
        AbandonPlanet = new CommandWithSender<ExplorableBodyViewModel>(this, explorableBodyController.AbandonPlanet);
        DemolishBuilding = new CommandWithSender<ExplorableBodyViewModel>(this, explorableBodyController.DemolishBuilding);
    }

    /// <summary>
    /// References to other view models and the events are written only on deep serialization; Read
    /// follows the same keys, order and conditions.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeString("PrefabName", PrefabName);
        stream.SerializeString("NameKey", NameKey);
        stream.SerializeBool("Selected", Selected);
        // On a shallow write the Faction, OrbitStatus, Building, FleetOwner and DangerFaction
        // links are skipped. The matching Read then leaves those properties at their current
        // values.
        if (stream.DeepSerialize) stream.SerializeObject("Faction", Faction);
        if (stream.DeepSerialize) stream.SerializeObject("OrbitStatus", OrbitStatus);
        stream.SerializeFloat("PatrolRadius", PatrolRadius);
        // Enums are stored as their numeric values. Reordering or renumbering the members of
        // PlanetForces or Rarity therefore changes what existing saves load as.
        stream.SerializeInt("PlanetForces", (int)PlanetForces);
        if (stream.DeepSerialize) stream.SerializeObject("Building", Building);
        stream.SerializeInt("ProcessedVersion", ProcessedVersion);
        if (stream.DeepSerialize) stream.SerializeObject("FleetOwner", FleetOwner);
        stream.SerializeFloat("DangerLevel", DangerLevel);
        stream.SerializeBool("NonColonizable", NonColonizable);
        stream.SerializeInt("Rareness", (int)Rareness);
        if (stream.DeepSerialize) stream.SerializeObject("DangerFaction", DangerFaction);
        stream.SerializeFloat("AttackPower", AttackPower);
        if (stream.DeepSerialize) stream.SerializeArray("Events", Events);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        PrefabName = stream.DeserializeString("PrefabName");
        NameKey = stream.DeserializeString("NameKey");
        Selected = stream.DeserializeBool("Selected");
        // Loading goes through the property setters, so their side effects run again: after a deep
        // read, OrbitStatus, Building and FleetOwner each point back at this body.
        if (stream.DeepSerialize) Faction = stream.DeserializeObject<FactionViewModel>("Faction");
        if (stream.DeepSerialize) OrbitStatus = stream.DeserializeObject<StatusViewModel>("OrbitStatus");
        PatrolRadius = stream.DeserializeFloat("PatrolRadius");
        // The cast accepts any stored integer, including one that matches no PlanetForces member.
        PlanetForces = (PlanetForces)stream.DeserializeInt("PlanetForces");
        if (stream.DeepSerialize) Building = stream.DeserializeObject<PlanetaryBuildingViewModel>("Building");
        ProcessedVersion = stream.DeserializeInt("ProcessedVersion");
        if (stream.DeepSerialize) FleetOwner = stream.DeserializeObject<FleetViewModel>("FleetOwner");
        DangerLevel = stream.DeserializeFloat("DangerLevel");
        NonColonizable = stream.DeserializeBool("NonColonizable");
        Rareness = (Rarity)stream.DeserializeInt("Rareness");
        if (stream.DeepSerialize) DangerFaction = stream.DeserializeObject<FactionViewModel>("DangerFaction");
        AttackPower = stream.DeserializeFloat("AttackPower");
        if (stream.DeepSerialize)
        {
            // Cleared first so a load replaces the events; EventsCollectionChanged relinks them.
            Events.Clear();
            Events.AddRange(stream.DeserializeObjectArray<StoryEventViewModel>("Events"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        // Drops the EventsCollectionChanged subscription, so later changes to Events no longer
        // relink story events to this body.
        _EventsProperty.CollectionChanged -= EventsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // The four flags are set as follows in this list: the first on Faction, OrbitStatus,
        // Building, FleetOwner, DangerFaction and Events; the second on Resources and Events; the
        // third on PlanetForces and Rareness; and the fourth on none.
        list.Add(new ViewModelPropertyInfo(_PrefabNameProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FactionProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_OrbitStatusProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PatrolRadiusProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlanetForcesProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_BuildingProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ProcessedVersionProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_MainResourceProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FleetOwnerProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_DangerLevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NonColonizableProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_RarenessProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_DangerFactionProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_AttackPowerProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ResourcesProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_EventsProperty, true, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Sender-only commands report void as their parameter type. InstallBuilding reports
        // string, the building id that its controller method receives.
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Select", Select) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Deselect", Deselect) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("InstallBuilding", InstallBuilding) { ParameterType = typeof(string) });
        list.Add(new ViewModelCommandInfo("AbandonPlanet", AbandonPlanet) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("DemolishBuilding", DemolishBuilding) { ParameterType = typeof(void) });
    }

    protected override void EventsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // Clear and removals carry no new items. Returning early here means that removed events
        // keep their ParentExplorableBody.
        if (args.NewItems == null) return;
        // OfType skips nulls and items of other types, so only real StoryEventViewModel entries
        // get relinked.
        foreach (var item in args.NewItems.OfType<StoryEventViewModel>()) item.ParentExplorableBody = this;
    }
}
