/*
 * Holds a fleet's game state as bindable properties and collections, and derives fleet-wide values
 * from its ships: slowest-ship travel speed, mean reaction, summed military power, fuel drain,
 * global support-item influences and battle loot. WireCommands binds each command to a
 * FleetControllerBase method and passes this view model as sender, so the controller does the
 * actual work. Write/Read and AdditionalWrite/AdditionalRead save and restore state by named keys,
 * and object references and collections are handled only when the stream's DeepSerialize is set.
 * The collection-changed handlers, and the setters of Faction and the three status triggers, point
 * ParentFleet back at this fleet.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// Overrides the Compute methods and serialization hooks of FleetViewModelBase; the computed values
/// read the Ships collection at call time, so they follow ships being added, removed or changing
/// status.
/// </summary>
public class FleetViewModel : FleetViewModelBase
{
	/// <summary>
	/// Plain public field, not a bindable property: FillProperties does not register it and neither
	/// Write nor AdditionalWrite saves it, so it is not kept across a save and load.
	/// </summary>
	public ItemViewModel LastProducedItem;

	/// <summary>
	/// Passes the controller and the initialize flag straight to the base constructor and adds no
	/// setup of its own.
	/// </summary>
	public FleetViewModel(FleetControllerBase controller, bool initialize = true) : 
		base(controller, initialize)
	{	}

	public FleetViewModel() : base() {}

	/// <summary>
	/// Removes every journal entry whose Visualizable flag is false; entries with Visualizable true
	/// stay.
	/// </summary>
	public void ClearVizualizedJournalItems()
	{
		// The matches are copied into an array first so that Journal is not modified while the
		// Where query is still enumerating it.
		var hiddenEntries = Journal.Where(item => !item.Visualizable).ToArray();

		hiddenEntries.ForEach((item) =>
		            { Journal.Remove(item); });
	}

	/// <summary>
	/// Speed is the slowest ship's SPEED stat times FLEET_SPEED_MULT, so one slow ship limits the
	/// whole fleet. Example: speeds 4 and 7 give 4 * FLEET_SPEED_MULT. With no ships,
	/// DefaultIfEmpty supplies 0, so the result is 0 instead of Min throwing on an empty sequence.
	/// </summary>
	public override float ComputeFleetTravelSpeed()
	{
		return Ships.Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.SPEED)).DefaultIfEmpty().Min() * Consts.FLEET_SPEED_MULT;
	}

	/// <summary>
	/// Has a side effect: it resets every ship's alive state before testing it, so the answer
	/// follows current ship statuses rather than an old flag. Returns false for an empty fleet and
	/// for a fleet in which no ship reports alive.
	/// </summary>
	public override bool ComputeIsActive()
	{
		Ships.ForEach(ship => ship.ResetIsAlive());

		return Ships.Count > 0 && Ships.Any(ship => ship.IsAlive);
	}

	/// <summary>
	/// Compares the number of owned planets with the fleet's FLEET_PLANETS_MAX stat, and reaching
	/// the limit exactly is allowed. Example: with a limit of 3, three planets give false and four
	/// give true.
	/// </summary>
	public override bool ComputeIsOverpopulated()
	{
		return OwnedPlanets.Count > Stats.GetStatValueInt(EffectType.FLEET_PLANETS_MAX);
	}

	/// <summary>
	/// Reaction is the plain mean of the ships' REACTION stats, dead ships included, since nothing
	/// filters them. Example: 2 and 6 give 4. An empty fleet yields 0 through DefaultIfEmpty rather
	/// than Average throwing.
	/// </summary>
	public override float ComputeFleetReaction()
	{
		return Ships.Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.REACTION)).DefaultIfEmpty().Average();
	}

	/// <summary>
	/// Sums every ship's MilitaryPower, alive or not; an empty fleet sums to 0. GetLoot reads the
	/// stored FleetPower property, not this method.
	/// </summary>
	public override float ComputeFleetPower()
	{
		return Ships.Sum(ship => ship.MilitaryPower);
	}

    /// <summary>
    /// Returns one FUEL effect whose amount is the negated total of the ships' FUEL_CONSUMPTION
    /// stats, each scaled by FUEL_CONSUMPTION_MULT. Example: consumptions 2 and 3 with a multiplier
    /// of 1 give FUEL -5; an empty fleet gives 0.
    /// </summary>
    public ItemEffect GetFleetFuelConsumption()
    {
        return new ItemEffect(EffectType.FUEL, -Ships.Sum(ship => ship.ComputedStatuses.GetStatValue(EffectType.FUEL_CONSUMPTION) * Consts.FUEL_CONSUMPTION_MULT));
    }

    /// <summary>
    /// Fleet total of each ship's projectile summary for the given effect type. Every ship is asked
    /// with the second argument true, and an empty fleet gives 0.
    /// </summary>
    public float CalculateProjectileEffectSummary(EffectType effectType)
    {
        return Ships.Sum(ship => ship.CalculateProjectileEffectSummary(effectType, true));
    }

    /// <summary>
    /// Splits each global influence evenly across the ships counted as alive. Example: a global
    /// with power 10 in a fleet with 4 alive ships becomes a modifier of power 2.5. It reads
    /// IsAlive as currently stored without calling ResetIsAlive, so the count is only as current as
    /// the last reset, such as the one in ComputeIsActive.
    /// </summary>
    public List<ItemEffectModifier> GetAllGlobalsPerShip()
    {
        var shipsAlive = Ships.Where(ship => ship.IsAlive).Count();

        // With no alive ships an empty list comes back, which also keeps the division from running
        // with a zero divisor.
        if (shipsAlive>0)
             return GetAllGlobals().Select(global => new ItemEffectModifier(global.Type.Name, global.Power / shipsAlive, global.InfluenceType)).ToList();
        else return new List<ItemEffectModifier>();
    }

    /// <summary>
    /// Gathers influences from every slot of every ship's Base, dead ships included. Only
    /// ItemSlotViewModel slots are kept, then only those whose items are SupportItemViewModel with
    /// Global set, and each such item contributes all of its Influence entries. OfType also drops
    /// slots with no item, because it skips null. Two ships carrying the same global item each add
    /// its influences, so the list can hold repeats.
    /// </summary>
    public List<ItemEffectModifier> GetAllGlobals()
    {
        return Ships.SelectMany(ship => ship.Base.Slots).OfType<ItemSlotViewModel>().Select(slot => slot.Item).OfType<SupportItemViewModel>().Where(item => item.Global).SelectMany(item => item.Influence).ToList();
    }

    public List<ItemViewModel> GetLootItems()
    {
        return null;
    }

    /// <summary>
    /// Builds a loot bundle of research, artifacts, crystals and metal from this fleet's dead ships
    /// and its power. Random rolls make two calls with the same state return different amounts.
    /// </summary>
    public List<ItemEffect> GetLoot()
    {
        try
        {
            // The difficulty multiplier applies to every resource. Reading it through
            // ParentGameRootManager needs that link set; otherwise the null access is caught below
            // and an empty list is returned.
            var priceMult = ParentGameRootManager.Difficulty.ResourcesPowerMult;

            var basePrice = new List<ItemEffect>();

            // Scales resource loot by the stored FleetPower relative to 25000: power 50000 doubles
            // it, 12500 halves it, and power 0 gives no metals, crystals or artifacts.
            float victoryMult = FleetPower / 25000.0f;
            // Used only by the research amount below: 1.5 times the difficulty multiplier.
            float metalsMult = 1.5f * priceMult;

            // Only dead ships add their price. If every ship is alive, basePrice stays empty and
            // metals, crystals and artifacts come out as 0, though research can still be above 0.
            Ships.Where(ship => !ship.IsAlive).ForEach(ship => basePrice.AddStats(ship.GetPrice()));

            // Each resource takes 5 to 10 percent of the dead ships' price, floored to an integer
            // before the other factors. It is then scaled by victoryMult, by a random 2 to 4 bonus
            // when the fleet's faction is the one tied to that resource, by the difficulty
            // multiplier and by the resource's ResourceMult. Example: METAL price 1000, roll 0.08,
            // FleetPower 50000, another faction, both multipliers 1: floor(80) = 80, times 2 =
            // 160.
            var metals = (Mathf.FloorToInt(basePrice.GetStatValue(EffectType.METAL) * UnityEngine.Random.Range(0.05f, 0.1f)) * victoryMult) * (Faction.NameKey != FactionNameEnum.FACTION_BOA ?
                1f : UnityEngine.Random.Range(2f, 4f)) * priceMult * EffectDesc.Get(EffectType.METAL).ResourceMult;

            // Same formula for crystals, with the random bonus tied to FACTION_EN_EIRE.
            var crystals = (Mathf.FloorToInt(basePrice.GetStatValue(EffectType.CRYSTALS) * UnityEngine.Random.Range(0.05f, 0.1f)) * victoryMult) * (Faction.NameKey != FactionNameEnum.FACTION_EN_EIRE ?
                1f : UnityEngine.Random.Range(2f, 4f)) * priceMult * EffectDesc.Get(EffectType.CRYSTALS).ResourceMult;

            // Same formula for artifacts, with the bonus tied to FACTION_AUSLIA.
            var artifacts = ( Mathf.FloorToInt(basePrice.GetStatValue(EffectType.ARTIFACTS) * UnityEngine.Random.Range(0.05f, 0.1f)) * victoryMult) * (Faction.NameKey != FactionNameEnum.FACTION_AUSLIA ?
                1f : UnityEngine.Random.Range(2f, 4f)) * priceMult * EffectDesc.Get(EffectType.ARTIFACTS).ResourceMult;

            // Research ignores ship prices: 9 to 15 percent of FleetPower, times the
            // FACTION_KALTHEM bonus when it applies and times metalsMult, with no flooring and no
            // ResourceMult. Example: FleetPower 50000, roll 0.1, another faction, difficulty
            // multiplier 1 gives 5000 * 1.5 = 7500.
            var researches = (FleetPower * UnityEngine.Random.Range(0.09f, 0.15f)) * (Faction.NameKey != FactionNameEnum.FACTION_KALTHEM ?
                1f : UnityEngine.Random.Range(2f, 4f)) * metalsMult;

            // The order is always research, artifacts, crystals, metal. The amounts are floats and
            // can have fractions after the multipliers.
            return new List<ItemEffect>()
            {
                new ItemEffect(EffectType.RESEARCH, researches),
                new ItemEffect(EffectType.ARTIFACTS, artifacts),
                new ItemEffect(EffectType.CRYSTALS, crystals),
                new ItemEffect(EffectType.METAL, metals)
            };
        }
        catch (System.Exception)
        {
            // Any exception during the calculation, such as a null Faction or game root, is
            // swallowed and reported as no loot at all.
            return new List<ItemEffect>();
        }

    }

	/// <summary>
	/// Writes after the base class. CurrentPosition, TargetPosition, LastStepPosition and CausedBy
	/// are written to every stream, while Stats and Journal are written only when DeepSerialize is
	/// set.
	/// </summary>
	public override void AdditionalWrite(ISerializerStream stream)
	{
		base.AdditionalWrite(stream);
		stream.SerializeObject("CurrentPosition", CurrentPosition);
		stream.SerializeObject("TargetPosition", TargetPosition);
		stream.SerializeObject("LastStepPosition", LastStepPosition);
		stream.SerializeObject("CausedBy", CausedBy);

		if (stream.DeepSerialize) stream.SerializeArray("Stats", Stats);
        if (stream.DeepSerialize) stream.SerializeArray("Journal", Journal);
    }

	/// <summary>
	/// Restores these values only on deep streams, using the same keys as AdditionalWrite. A
	/// shallow read leaves the positions, CausedBy, Stats and Journal as they were.
	/// </summary>
	public override void AdditionalRead(ISerializerStream stream)
	{
		base.AdditionalRead(stream);
		if (stream.DeepSerialize) CurrentPosition = stream.DeserializeObject<FleetPosition>("CurrentPosition");
		if (stream.DeepSerialize) TargetPosition = stream.DeserializeObject<FleetPosition>("TargetPosition");
		if (stream.DeepSerialize) LastStepPosition = stream.DeserializeObject<FleetPosition>("LastStepPosition");
		if (stream.DeepSerialize) CausedBy = stream.DeserializeObject<BattleDescription>("CausedBy");
		
        if (stream.DeepSerialize)
        {
            // Clearing first makes the read replace the contents; without it, loading again would
            // append to the existing stats.
            Stats.Clear();
            Stats.AddRange(stream.DeserializeObjectArray<ItemEffect>("Stats"));
        }
        if (stream.DeepSerialize)
        {
            // The journal follows the same replace-on-read rule.
            Journal.Clear();
            Journal.AddRange(stream.DeserializeObjectArray<JournalEntry>("Journal"));
        }
    }

    #region Properties

    #region Name

    /// <summary>
    /// Each property here pairs an inherited observable P&lt;T&gt; with a plain accessor that reads
    /// and writes its Value, so both reach the same stored value.
    /// </summary>
    public virtual P<string> NameProperty { get { return _NameProperty; } }

    public virtual string Name
    {
        get { return _NameProperty.Value; }
        set { _NameProperty.Value = value; }
    }

    #endregion

    #region Selected

    public virtual P<bool> SelectedProperty { get { return _SelectedProperty; } }

    public virtual bool Selected
    {
        get { return _SelectedProperty.Value; }
        set { _SelectedProperty.Value = value; }
    }

    #endregion

    #region Faction

    public virtual P<FactionViewModel> FactionProperty { get { return _FactionProperty; } }

    public virtual FactionViewModel Faction
    {
        get { return _FactionProperty.Value; }
        // Besides storing the faction, the setter points the faction's ParentFleet at this fleet.
        // Assigning null stores null and leaves the previous faction's ParentFleet unchanged. Read
        // also goes through this setter, so a loaded faction gets its back-reference.
        set { _FactionProperty.Value = value; if (value != null) value.ParentFleet = this; }
    }

    #endregion

    #region CurrentPosition

    public virtual P<FleetPosition> CurrentPositionProperty { get { return _CurrentPositionProperty; } }

    /// <summary>
    /// Written by every AdditionalWrite but read back only on deep streams; TargetPosition and
    /// LastStepPosition work the same way.
    /// </summary>
    public virtual FleetPosition CurrentPosition
    {
        get { return _CurrentPositionProperty.Value; }
        set { _CurrentPositionProperty.Value = value; }
    }

    #endregion

    #region TargetPosition

    public virtual P<FleetPosition> TargetPositionProperty { get { return _TargetPositionProperty; } }

    public virtual FleetPosition TargetPosition
    {
        get { return _TargetPositionProperty.Value; }
        set { _TargetPositionProperty.Value = value; }
    }

    #endregion

    #region PlayerControlled

    public virtual P<bool> PlayerControlledProperty { get { return _PlayerControlledProperty; } }

    public virtual bool PlayerControlled
    {
        get { return _PlayerControlledProperty.Value; }
        set { _PlayerControlledProperty.Value = value; }
    }

    #endregion

    #region LastStepPosition

    public virtual P<FleetPosition> LastStepPositionProperty { get { return _LastStepPositionProperty; } }

    public virtual FleetPosition LastStepPosition
    {
        get { return _LastStepPositionProperty.Value; }
        set { _LastStepPositionProperty.Value = value; }
    }

    #endregion

    #region CausedBy

    public virtual P<BattleDescription> CausedByProperty { get { return _CausedByProperty; } }

    public virtual BattleDescription CausedBy
    {
        get { return _CausedByProperty.Value; }
        set { _CausedByProperty.Value = value; }
    }

    #endregion

    #region PlanetStatusTrigger

    public virtual P<StatusViewModel> PlanetStatusTriggerProperty { get { return _PlanetStatusTriggerProperty; } }

    public virtual StatusViewModel PlanetStatusTrigger
    {
        get { return _PlanetStatusTriggerProperty.Value; }
        // Like Faction, each status trigger setter also sets the status's ParentFleet to this
        // fleet when the value is not null.
        set { _PlanetStatusTriggerProperty.Value = value; if (value != null) value.ParentFleet = this; }
    }

    #endregion

    #region SystemStatusTrigger

    public virtual P<StatusViewModel> SystemStatusTriggerProperty { get { return _SystemStatusTriggerProperty; } }

    public virtual StatusViewModel SystemStatusTrigger
    {
        get { return _SystemStatusTriggerProperty.Value; }
        set { _SystemStatusTriggerProperty.Value = value; if (value != null) value.ParentFleet = this; }
    }

    #endregion

    #region OtherStatusTrigger

    public virtual P<ActiveStatusViewModel> OtherStatusTriggerProperty { get { return _OtherStatusTriggerProperty; } }

    public virtual ActiveStatusViewModel OtherStatusTrigger
    {
        get { return _OtherStatusTriggerProperty.Value; }
        set { _OtherStatusTriggerProperty.Value = value; if (value != null) value.ParentFleet = this; }
    }

    #endregion

    #region NoNotificationOnLowFuel

    public virtual P<bool> NoNotificationOnLowFuelProperty { get { return _NoNotificationOnLowFuelProperty; } }

    public virtual bool NoNotificationOnLowFuel
    {
        get { return _NoNotificationOnLowFuelProperty.Value; }
        set { _NoNotificationOnLowFuelProperty.Value = value; }
    }

    #endregion

    #region IsActive

    public virtual P<bool> IsActiveProperty { get { return _IsActiveProperty; } }

    /// <summary>
    /// Stores a value of the kind ComputeIsActive produces. It is one of the five properties
    /// registered in FillProperties with a true last flag, the same five that have Compute
    /// overrides above.
    /// </summary>
    public virtual bool IsActive
    {
        get { return _IsActiveProperty.Value; }
        set { _IsActiveProperty.Value = value; }
    }

    #endregion

    #region FleetTravelSpeed

    public virtual P<float> FleetTravelSpeedProperty { get { return _FleetTravelSpeedProperty; } }

    /// <summary>
    /// The getter returns the stored value and does not call ComputeFleetTravelSpeed itself.
    /// </summary>
    public virtual float FleetTravelSpeed
    {
        get { return _FleetTravelSpeedProperty.Value; }
        set { _FleetTravelSpeedProperty.Value = value; }
    }

    #endregion

    #region FleetReaction

    public virtual P<float> FleetReactionProperty { get { return _FleetReactionProperty; } }

    public virtual float FleetReaction
    {
        get { return _FleetReactionProperty.Value; }
        set { _FleetReactionProperty.Value = value; }
    }

    #endregion

    #region FleetPower

    public virtual P<float> FleetPowerProperty { get { return _FleetPowerProperty; } }

    /// <summary>
    /// GetLoot reads this stored power, so loot uses the last assigned value rather than a fresh
    /// ComputeFleetPower sum.
    /// </summary>
    public virtual float FleetPower
    {
        get { return _FleetPowerProperty.Value; }
        set { _FleetPowerProperty.Value = value; }
    }

    #endregion

    #region IsOverpopulated

    public virtual P<bool> IsOverpopulatedProperty { get { return _IsOverpopulatedProperty; } }

    public virtual bool IsOverpopulated
    {
        get { return _IsOverpopulatedProperty.Value; }
        set { _IsOverpopulatedProperty.Value = value; }
    }

    #endregion

    #region Ships

    /// <summary>
    /// Collections expose the inherited ModelCollection directly and have no setter. Read and
    /// AdditionalRead clear and refill them in place instead of replacing them.
    /// </summary>
    public virtual ModelCollection<ShipViewModel> Ships { get { return _ShipsProperty; } }

    #endregion

    #region Statuses

    public virtual ModelCollection<ActiveStatusViewModel> Statuses { get { return _StatusesProperty; } }

    #endregion

    #region Inventory

    public virtual ModelCollection<ItemViewModel> Inventory { get { return _InventoryProperty; } }

    #endregion

    #region Stats

    /// <summary>
    /// Unlike the six other collections, Stats and Journal get no collection-changed handler here,
    /// and only AdditionalWrite saves them.
    /// </summary>
    public virtual ModelCollection<ItemEffect> Stats { get { return _StatsProperty; } }

    #endregion

    #region Techs

    public virtual ModelCollection<ResearchableTechViewModel> Techs { get { return _TechsProperty; } }

    #endregion

    #region Journal

    public virtual ModelCollection<JournalEntry> Journal { get { return _JournalProperty; } }

    #endregion

    #region AvailableBuildings

    public virtual ModelCollection<PlanetaryBuildingViewModel> AvailableBuildings { get { return _AvailableBuildingsProperty; } }

    #endregion

    #region OwnedPlanets

    public virtual ModelCollection<ExplorableBodyViewModel> OwnedPlanets { get { return _OwnedPlanetsProperty; } }
    #endregion

    #endregion

    #region Commands

    #region NextStep

    /// <summary>
    /// Each command property holds the object that WireCommands creates; the setter lets a caller
    /// swap it out.
    /// </summary>
    public virtual CommandWithSender<FleetViewModel> NextStep
    {
        get { return _NextStep; }
        set { _NextStep = value; }
    }

    #endregion

    #region Travel

    /// <summary>
    /// Argument commands pass a value of the declared type, here a FleetPosition, to the bound
    /// controller method together with this fleet as sender.
    /// </summary>
    public virtual CommandWithSenderAndArgument<FleetViewModel, FleetPosition> Travel
    {
        get { return _Travel; }
        set { _Travel = value; }
    }

    #endregion

    #region AddFleetStatus

    public virtual CommandWithSenderAndArgument<FleetViewModel, ActiveStatusViewModel> AddFleetStatus
    {
        get { return _AddFleetStatus; }
        set { _AddFleetStatus = value; }
    }

    #endregion

    #region Select

    public virtual CommandWithSender<FleetViewModel> Select
    {
        get { return _Select; }
        set { _Select = value; }
    }

    #endregion

    #region Deselect

    public virtual CommandWithSender<FleetViewModel> Deselect
    {
        get { return _Deselect; }
        set { _Deselect = value; }
    }

    #endregion

    #region ConfigurationChanged

    public virtual CommandWithSender<FleetViewModel> ConfigurationChanged
    {
        get { return _ConfigurationChanged; }
        set { _ConfigurationChanged = value; }
    }

    #endregion

    #region EnterOrbit

    public virtual CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> EnterOrbit
    {
        get { return _EnterOrbit; }
        set { _EnterOrbit = value; }
    }

    #endregion

    #region LeaveOrbit

    public virtual CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> LeaveOrbit
    {
        get { return _LeaveOrbit; }
        set { _LeaveOrbit = value; }
    }

    #endregion

    #region JumpToSystem

    public virtual CommandWithSenderAndArgument<FleetViewModel, StellarSystemViewModel> JumpToSystem
    {
        get { return _JumpToSystem; }
        set { _JumpToSystem = value; }
    }

    #endregion

    #region Remove

    public virtual CommandWithSender<FleetViewModel> Remove
    {
        get { return _Remove; }
        set { _Remove = value; }
    }

    #endregion

    #region UpdateResearches

    public virtual CommandWithSender<FleetViewModel> UpdateResearches
    {
        get { return _UpdateResearches; }
        set { _UpdateResearches = value; }
    }

    #endregion

    #region ConstructShip

    public virtual CommandWithSenderAndArgument<FleetViewModel, ShipHullViewModel> ConstructShip
    {
        get { return _ConstructShip; }
        set { _ConstructShip = value; }
    }

    #endregion

    #region UpdateFleetVariables

    public virtual CommandWithSender<FleetViewModel> UpdateFleetVariables
    {
        get { return _UpdateFleetVariables; }
        set { _UpdateFleetVariables = value; }
    }
    #endregion

    #region ConsumeFleetVariable

    public virtual CommandWithSenderAndArgument<FleetViewModel, ItemEffect> ConsumeFleetVariable
    {
        get { return _ConsumeFleetVariable; }
        set { _ConsumeFleetVariable = value; }
    }
    #endregion

    #region RemoveFleetStatus

    public virtual CommandWithSenderAndArgument<FleetViewModel, string> RemoveFleetStatus
    {
        get { return _RemoveFleetStatus; }
        set { _RemoveFleetStatus = value; }
    }
    #endregion

    #region RaidPlanet

    /// <summary>
    /// RaidPlanet and ProbePlanet both take a float argument; the controller methods they are bound
    /// to decide what it means.
    /// </summary>
    public virtual CommandWithSenderAndArgument<FleetViewModel, float> RaidPlanet
    {
        get { return _RaidPlanet; }
        set { _RaidPlanet = value; }
    }
    #endregion

    #region ProbePlanet

    public virtual CommandWithSenderAndArgument<FleetViewModel, float> ProbePlanet
    {
        get { return _ProbePlanet; }
        set { _ProbePlanet = value; }
    }
    #endregion

    #region DismantleItem

    public virtual CommandWithSenderAndArgument<FleetViewModel, ItemViewModel> DismantleItem
    {
        get { return _DismantleItem; }
        set { _DismantleItem = value; }
    }
    #endregion

    #region DismantleShip

    public virtual CommandWithSenderAndArgument<FleetViewModel, ShipViewModel> DismantleShip
    {
        get { return _DismantleShip; }
        set { _DismantleShip = value; }
    }
    #endregion

    #region CapturePlanet

    public virtual CommandWithSender<FleetViewModel> CapturePlanet
    {
        get { return _CapturePlanet; }
        set { _CapturePlanet = value; }
    }
    #endregion

    #region AbandonPlanet

    public virtual CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> AbandonPlanet
    {
        get { return _AbandonPlanet; }
        set { _AbandonPlanet = value; }
    }
    #endregion

    #region TakePlanet

    public virtual CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> TakePlanet
    {
        get { return _TakePlanet; }
        set { _TakePlanet = value; }
    }
    #endregion

    #region LootByOtherFleet

    /// <summary>
    /// The argument is a second FleetViewModel, passed alongside this fleet as sender.
    /// </summary>
    public virtual CommandWithSenderAndArgument<FleetViewModel, FleetViewModel> LootByOtherFleet
    {
        get { return _LootByOtherFleet; }
        set { _LootByOtherFleet = value; }
    }
    #endregion

    #endregion

	#region Relationships

	#region ParentBattleRoot

	/// <summary>
	/// Parent links are plain private fields. They are not registered in FillProperties and not
	/// written by Write, so a read does not restore them.
	/// </summary>
	private BattleRootViewModel _ParentBattleRoot;

	public virtual BattleRootViewModel ParentBattleRoot
	{
		get { return _ParentBattleRoot; }
		set { _ParentBattleRoot = value; }
	}

    #endregion

    #region ParentExplorableBody

    private ExplorableBodyViewModel _ParentExplorableBody;

    public virtual ExplorableBodyViewModel ParentExplorableBody
    {
        get { return _ParentExplorableBody; }
        set { _ParentExplorableBody = value; }
    }

    #endregion

    #region ParentFleet

    /// <summary>
    /// A fleet can hold another fleet as its parent; nothing in this class sets this link.
    /// </summary>
    private FleetViewModel _ParentFleet;

    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }

    #endregion

    #region ParentShip

    private ShipViewModel _ParentShip;

    public virtual ShipViewModel ParentShip
    {
        get { return _ParentShip; }
        set { _ParentShip = value; }
    }

    #endregion

    #region ParentItem

    private ItemViewModel _ParentItem;

    public virtual ItemViewModel ParentItem
    {
        get { return _ParentItem; }
        set { _ParentItem = value; }
    }

    #endregion

    #region ParentShipHull

    private ShipHullViewModel _ParentShipHull;

    public virtual ShipHullViewModel ParentShipHull
    {
        get { return _ParentShipHull; }
        set { _ParentShipHull = value; }
    }

    #endregion

    #region ParentSelectionSystem

    private SelectionSystemViewModel _ParentSelectionSystem;

    public virtual SelectionSystemViewModel ParentSelectionSystem
    {
        get { return _ParentSelectionSystem; }
        set { _ParentSelectionSystem = value; }
    }

    #endregion

    #region ParentGameRootManager

    private GameRootManagerViewModel _ParentGameRootManager;

    /// <summary>
    /// GetLoot reads Difficulty through this link.
    /// </summary>
    public virtual GameRootManagerViewModel ParentGameRootManager
    {
        get { return _ParentGameRootManager; }
        set { _ParentGameRootManager = value; }
    }

    #endregion

    #region ParentPlayerBase

    private PlayerBaseViewModel _ParentPlayerBase;

    public virtual PlayerBaseViewModel ParentPlayerBase
    {
        get { return _ParentPlayerBase; }
        set { _ParentPlayerBase = value; }
    }

    #endregion

    #region ParentQuest

    private QuestViewModel _ParentQuest;

    public virtual QuestViewModel ParentQuest
    {
        get { return _ParentQuest; }
        set { _ParentQuest = value; }
    }

    #endregion

    #endregion


    #region View

    /// <summary>
    /// Casts the generic controller to FleetControllerBase, so any other controller type makes the
    /// cast throw InvalidCastException. Each command wraps one controller method and fixes this
    /// view model as sender, so invoking a command calls the matching controller method for this
    /// fleet.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
		var _this = (FleetControllerBase)controller;

		NextStep = new CommandWithSender<FleetViewModel>(this, _this.NextStep);
		Travel = new CommandWithSenderAndArgument<FleetViewModel, FleetPosition>(this, _this.Travel);
		AddFleetStatus = new CommandWithSenderAndArgument<FleetViewModel, ActiveStatusViewModel>(this, _this.AddFleetStatus);
		Select = new CommandWithSender<FleetViewModel>(this, _this.Select);
		Deselect = new CommandWithSender<FleetViewModel>(this, _this.Deselect);
		ConfigurationChanged = new CommandWithSender<FleetViewModel>(this, _this.ConfigurationChanged);
		EnterOrbit = new CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel>(this, _this.EnterOrbit);
		LeaveOrbit = new CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel>(this, _this.LeaveOrbit);
		JumpToSystem = new CommandWithSenderAndArgument<FleetViewModel, StellarSystemViewModel>(this, _this.JumpToSystem);
		Remove = new CommandWithSender<FleetViewModel>(this, _this.Remove);
		UpdateResearches = new CommandWithSender<FleetViewModel>(this, _this.UpdateResearches);
		ConstructShip = new CommandWithSenderAndArgument<FleetViewModel, ShipHullViewModel>(this, _this.ConstructShip);
		UpdateFleetVariables = new CommandWithSender<FleetViewModel>(this, _this.UpdateFleetVariables);
		ConsumeFleetVariable = new CommandWithSenderAndArgument<FleetViewModel, ItemEffect>(this, _this.ConsumeFleetVariable);
		RemoveFleetStatus = new CommandWithSenderAndArgument<FleetViewModel, string>(this, _this.RemoveFleetStatus);
		RaidPlanet = new CommandWithSenderAndArgument<FleetViewModel, float>(this, _this.RaidPlanet);
		ProbePlanet = new CommandWithSenderAndArgument<FleetViewModel, float>(this, _this.ProbePlanet);
		DismantleItem = new CommandWithSenderAndArgument<FleetViewModel, ItemViewModel>(this, _this.DismantleItem);
		DismantleShip = new CommandWithSenderAndArgument<FleetViewModel, ShipViewModel>(this, _this.DismantleShip);
		CapturePlanet = new CommandWithSender<FleetViewModel>(this, _this.CapturePlanet);
		AbandonPlanet = new CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel>(this, _this.AbandonPlanet);
		TakePlanet = new CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel>(this, _this.TakePlanet);
		LootByOtherFleet = new CommandWithSenderAndArgument<FleetViewModel, FleetViewModel>(this, _this.LootByOtherFleet);
	}

    /// <summary>
    /// Name, Selected, PlayerControlled and NoNotificationOnLowFuel go to every stream; references
    /// and collections are written only when DeepSerialize is set. The positions and CausedBy are
    /// left to AdditionalWrite.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
		base.Write(stream);
		stream.SerializeString("Name", Name);
		stream.SerializeBool("Selected", Selected);
		if (stream.DeepSerialize) stream.SerializeObject("Faction", Faction);
		stream.SerializeBool("PlayerControlled", PlayerControlled);
		if (stream.DeepSerialize) stream.SerializeObject("PlanetStatusTrigger", PlanetStatusTrigger);
		if (stream.DeepSerialize) stream.SerializeObject("SystemStatusTrigger", SystemStatusTrigger);
		if (stream.DeepSerialize) stream.SerializeObject("OtherStatusTrigger", OtherStatusTrigger);
		stream.SerializeBool("NoNotificationOnLowFuel", NoNotificationOnLowFuel);
		if (stream.DeepSerialize) stream.SerializeArray("Ships", Ships);
		if (stream.DeepSerialize) stream.SerializeArray("Statuses", Statuses);
		if (stream.DeepSerialize) stream.SerializeArray("Inventory", Inventory);
		if (stream.DeepSerialize) stream.SerializeArray("Techs", Techs);
		if (stream.DeepSerialize) stream.SerializeArray("AvailableBuildings", AvailableBuildings);
		if (stream.DeepSerialize) stream.SerializeArray("OwnedPlanets", OwnedPlanets);
    }

    /// <summary>
    /// Reads the keys written by Write. Scalars are read on every stream. On deep streams,
    /// references are assigned through their setters, which sets ParentFleet on Faction and the
    /// triggers, and each collection is cleared before it is refilled so loading replaces rather
    /// than appends.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
		base.Read(stream);
		Name = stream.DeserializeString("Name");
		Selected = stream.DeserializeBool("Selected");
		if (stream.DeepSerialize) Faction = stream.DeserializeObject<FactionViewModel>("Faction");
		PlayerControlled = stream.DeserializeBool("PlayerControlled");
		if (stream.DeepSerialize) PlanetStatusTrigger = stream.DeserializeObject<StatusViewModel>("PlanetStatusTrigger");
		if (stream.DeepSerialize) SystemStatusTrigger = stream.DeserializeObject<StatusViewModel>("SystemStatusTrigger");
		if (stream.DeepSerialize) OtherStatusTrigger = stream.DeserializeObject<ActiveStatusViewModel>("OtherStatusTrigger");
		NoNotificationOnLowFuel = stream.DeserializeBool("NoNotificationOnLowFuel");
		if (stream.DeepSerialize)
        {
            Ships.Clear();
            Ships.AddRange(stream.DeserializeObjectArray<ShipViewModel>("Ships"));
        }
		if (stream.DeepSerialize)
        {
            Statuses.Clear();
            Statuses.AddRange(stream.DeserializeObjectArray<ActiveStatusViewModel>("Statuses"));
        }
		if (stream.DeepSerialize)
        {
            Inventory.Clear();
            Inventory.AddRange(stream.DeserializeObjectArray<ItemViewModel>("Inventory"));
        }
		if (stream.DeepSerialize)
        {
            Techs.Clear();
            Techs.AddRange(stream.DeserializeObjectArray<ResearchableTechViewModel>("Techs"));
        }
		if (stream.DeepSerialize)
        {
            AvailableBuildings.Clear();
            AvailableBuildings.AddRange(stream.DeserializeObjectArray<PlanetaryBuildingViewModel>("AvailableBuildings"));
        }
		if (stream.DeepSerialize)
        {
            OwnedPlanets.Clear();
            OwnedPlanets.AddRange(stream.DeserializeObjectArray<ExplorableBodyViewModel>("OwnedPlanets"));
        }
	}
	
   	/// <summary>
   	/// Detaches the six collection handlers so this instance stops reacting to changes in those
   	/// collections; Stats and Journal have none to detach.
   	/// </summary>
   	public override void Unbind()
    {
        base.Unbind();

        _ShipsProperty.CollectionChanged -= ShipsCollectionChanged;
        _StatusesProperty.CollectionChanged -= StatusesCollectionChanged;
        _InventoryProperty.CollectionChanged -= InventoryCollectionChanged;
        _TechsProperty.CollectionChanged -= TechsCollectionChanged;
        _AvailableBuildingsProperty.CollectionChanged -= AvailableBuildingsCollectionChanged;
        _OwnedPlanetsProperty.CollectionChanged -= OwnedPlanetsCollectionChanged;
    }


    /// <summary>
    /// Registers each observable with four flags. The first is true for Faction, the three status
    /// triggers and every collection except Stats and Journal. The second is true for all eight
    /// collections, the third is false throughout, and the fourth is true only for the five values
    /// that have Compute overrides.
    /// </summary>
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_NameProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_SelectedProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_FactionProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_CurrentPositionProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_TargetPositionProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_PlayerControlledProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_LastStepPositionProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_CausedByProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_PlanetStatusTriggerProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_SystemStatusTriggerProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_OtherStatusTriggerProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_NoNotificationOnLowFuelProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_IsActiveProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_FleetTravelSpeedProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_FleetReactionProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_FleetPowerProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_IsOverpopulatedProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_ShipsProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_StatusesProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_InventoryProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_StatsProperty, false, true, false, false));
		list.Add(new ViewModelPropertyInfo(_TechsProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_JournalProperty, false, true, false, false));
		list.Add(new ViewModelPropertyInfo(_AvailableBuildingsProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_OwnedPlanetsProperty, true, true, false, false));
	}

    /// <summary>
    /// Registers every command by name with its parameter type; sender-only commands carry no
    /// argument and so use typeof(void).
    /// </summary>
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
		base.FillCommands(list);
		list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("Travel", Travel) { ParameterType = typeof(FleetPosition) });
		list.Add(new ViewModelCommandInfo("AddFleetStatus", AddFleetStatus) { ParameterType = typeof(ActiveStatusViewModel) });
		list.Add(new ViewModelCommandInfo("Select", Select) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("Deselect", Deselect) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("ConfigurationChanged", ConfigurationChanged) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("EnterOrbit", EnterOrbit) { ParameterType = typeof(ExplorableBodyViewModel) });
		list.Add(new ViewModelCommandInfo("LeaveOrbit", LeaveOrbit) { ParameterType = typeof(ExplorableBodyViewModel) });
		list.Add(new ViewModelCommandInfo("JumpToSystem", JumpToSystem) { ParameterType = typeof(StellarSystemViewModel) });
		list.Add(new ViewModelCommandInfo("Remove", Remove) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("UpdateResearches", UpdateResearches) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("ConstructShip", ConstructShip) { ParameterType = typeof(ShipHullViewModel) });
		list.Add(new ViewModelCommandInfo("UpdateFleetVariables", UpdateFleetVariables) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("ConsumeFleetVariable", ConsumeFleetVariable) { ParameterType = typeof(ItemEffect) });
		list.Add(new ViewModelCommandInfo("RemoveFleetStatus", RemoveFleetStatus) { ParameterType = typeof(string) });
		list.Add(new ViewModelCommandInfo("RaidPlanet", RaidPlanet) { ParameterType = typeof(float) });
		list.Add(new ViewModelCommandInfo("ProbePlanet", ProbePlanet) { ParameterType = typeof(float) });
		list.Add(new ViewModelCommandInfo("DismantleItem", DismantleItem) { ParameterType = typeof(ItemViewModel) });
		list.Add(new ViewModelCommandInfo("DismantleShip", DismantleShip) { ParameterType = typeof(ShipViewModel) });
		list.Add(new ViewModelCommandInfo("CapturePlanet", CapturePlanet) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("AbandonPlanet", AbandonPlanet) { ParameterType = typeof(ExplorableBodyViewModel) });
		list.Add(new ViewModelCommandInfo("TakePlanet", TakePlanet) { ParameterType = typeof(ExplorableBodyViewModel) });
		list.Add(new ViewModelCommandInfo("LootByOtherFleet", LootByOtherFleet) { ParameterType = typeof(FleetViewModel) });
	}
	
	/// <summary>
	/// Sets ParentFleet on ships added to the collection. A change with no NewItems, such as a
	/// removal or a reset, returns early, so removed ships keep their old ParentFleet. OfType skips
	/// nulls and items of other types.
	/// </summary>
	protected override void ShipsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<ShipViewModel>()) item.ParentFleet = this;
	}

	/// <summary>
	/// Applies the same rule to added statuses.
	/// </summary>
	protected override void StatusesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<ActiveStatusViewModel>()) item.ParentFleet = this;
	}

	/// <summary>
	/// Applies the same rule to added inventory items.
	/// </summary>
	protected override void InventoryCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<ItemViewModel>()) item.ParentFleet = this;
	}

	/// <summary>
	/// Applies the same rule to added techs.
	/// </summary>
	protected override void TechsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<ResearchableTechViewModel>()) item.ParentFleet = this;
	}

	/// <summary>
	/// Applies the same rule to added buildings.
	/// </summary>
	protected override void AvailableBuildingsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<PlanetaryBuildingViewModel>()) item.ParentFleet = this;
	}

	/// <summary>
	/// Applies the same rule to added planets, so each owned planet links back to this fleet.
	/// </summary>
	protected override void OwnedPlanetsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
		if (args.NewItems == null) return;
		foreach (var item in args.NewItems.OfType<ExplorableBodyViewModel>()) item.ParentFleet = this;
	}
	
	#endregion
}
