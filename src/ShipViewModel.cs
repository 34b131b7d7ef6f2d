/*
 * A reactive ship view model that holds observable state (level, hull, selection, power mode,
 * escape and alive flags, military power) and two status collections, and binds each command to a
 * method on a ShipControllerBase. Military power comes from the damage of installed attacking
 * weapons, per damage type, scaled by rounds per turn and then adjusted by a list of status
 * modifiers. That list is gathered from slots, fleet, techs, planets, the ship's own statuses and
 * the current position, and it is cached in statusModifiers. A deep read wires variable stats to
 * VariablesChanged and, shortly after, calls SetPopulated and fires ConfigurationChanged. Until
 * SetPopulated has run and the hull has slots, IsInitialized is false and both power values report
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using UniRx;
using UnityEngine;

public class ShipViewModel : ShipViewModelBase
{
	public EffectType TempBattleTargetedSubsystem;

	/// <summary>
	/// Set to true only by SetPopulated and never cleared here; IsInitialized requires it, so both
	/// power computations return the placeholder 1 until it is set.
	/// </summary>
	private bool populated;

	public bool IsBeingConfigured;

	/// <summary>
	/// Cache for GetAllStatusModifiers(true): null means stale, and the next call rebuilds it. The
	/// cached list instance itself is returned to callers, so anything they add to it stays in the
	/// cache until it is cleared.
	/// </summary>
	private List<ItemEffectModifier> statusModifiers;

	private BattleRootViewModel _ParentBattleRoot;

	private FleetViewModel _ParentFleet;

	private WeaponItemViewModel _ParentWeaponItem;

	private SelectionSystemViewModel _ParentSelectionSystem;

	// Properties

	public virtual P<int> LevelProperty { get { return this._LevelProperty; } }

	public virtual int Level { get { return this._LevelProperty.Value; } set { this._LevelProperty.Value = value; } }

	public virtual P<ShipHullViewModel> BaseProperty { get { return this._BaseProperty; } }

	/// <summary>
	/// Assigning a hull also points the hull's ParentShip back at this ship; assigning null leaves
	/// the previous hull's ParentShip as it was.
	/// </summary>
	public virtual ShipHullViewModel Base { get { return this._BaseProperty.Value; } set { this._BaseProperty.Value = value; if (value != null) value.ParentShip = this; } }

	public virtual P<bool> SelectedProperty { get { return this._SelectedProperty; } }

	public virtual bool Selected { get { return this._SelectedProperty.Value; } set { this._SelectedProperty.Value = value; } }

	public virtual P<PowerMode> PowerModeProperty { get { return this._PowerModeProperty; } }

	public virtual PowerMode PowerMode { get { return this._PowerModeProperty.Value; } set { this._PowerModeProperty.Value = value; } }

	public virtual P<bool> EscapedProperty { get { return this._EscapedProperty; } }

	public virtual bool Escaped { get { return this._EscapedProperty.Value; } set { this._EscapedProperty.Value = value; } }

	public virtual P<DamageEffect> DamageAppliedTriggerProperty { get { return this._DamageAppliedTriggerProperty; } }

	public virtual DamageEffect DamageAppliedTrigger { get { return this._DamageAppliedTriggerProperty.Value; } set { this._DamageAppliedTriggerProperty.Value = value; } }

	public virtual P<bool> IsAliveProperty { get { return this._IsAliveProperty; } }

	public virtual bool IsAlive { get { return this._IsAliveProperty.Value; } set { this._IsAliveProperty.Value = value; } }

	public virtual P<float> MilitaryPowerProperty { get { return this._MilitaryPowerProperty; } }

	public virtual float MilitaryPower { get { return this._MilitaryPowerProperty.Value; } set { this._MilitaryPowerProperty.Value = value; } }

	public virtual P<float> BaseMilitaryPowerProperty { get { return this._BaseMilitaryPowerProperty; } }

	public virtual float BaseMilitaryPower { get { return this._BaseMilitaryPowerProperty.Value; } set { this._BaseMilitaryPowerProperty.Value = value; } }

	public virtual ModelCollection<ActiveStatusViewModel> ShipStatuses { get { return this._ShipStatusesProperty; } }

	public virtual ModelCollection<ItemEffect> ComputedStatuses { get { return this._ComputedStatusesProperty; } }

	// Commands

	public virtual CommandWithSenderAndArgument<ShipViewModel, DamageEffect> ApplyProjectileEffect { get { return this._ApplyProjectileEffect; } set { this._ApplyProjectileEffect = value; } }

	public virtual CommandWithSender<ShipViewModel> Dismantle { get { return this._Dismantle; } set { this._Dismantle = value; } }

	public virtual CommandWithSender<ShipViewModel> Select { get { return this._Select; } set { this._Select = value; } }

	public virtual CommandWithSender<ShipViewModel> Deselect { get { return this._Deselect; } set { this._Deselect = value; } }

	public virtual CommandWithSender<ShipViewModel> ConfigurationChanged { get { return this._ConfigurationChanged; } set { this._ConfigurationChanged = value; } }

	public virtual CommandWithSender<ShipViewModel> NextStep { get { return this._NextStep; } set { this._NextStep = value; } }

	public virtual CommandWithSender<ShipViewModel> NextBattleStep { get { return this._NextBattleStep; } set { this._NextBattleStep = value; } }

	public virtual CommandWithSender<ShipViewModel> DoAttackTargets { get { return this._DoAttackTargets; } set { this._DoAttackTargets = value; } }

	public virtual CommandWithSender<ShipViewModel> BattleStart { get { return this._BattleStart; } set { this._BattleStart = value; } }

	public virtual CommandWithSenderAndArgument<ShipViewModel, FleetViewModel> TargetingAiStep { get { return this._TargetingAiStep; } set { this._TargetingAiStep = value; } }

	public virtual CommandWithSender<ShipViewModel> ResetBattle { get { return this._ResetBattle; } set { this._ResetBattle = value; } }

	public virtual CommandWithSender<ShipViewModel> VariablesChanged { get { return this._VariablesChanged; } set { this._VariablesChanged = value; } }

	public virtual CommandWithSender<ShipViewModel> DoDefense { get { return this._DoDefense; } set { this._DoDefense = value; } }

	public virtual CommandWithSender<ShipViewModel> QuestStart { get { return this._QuestStart; } set { this._QuestStart = value; } }

	public virtual CommandWithSender<ShipViewModel> BattleFinish { get { return this._BattleFinish; } set { this._BattleFinish = value; } }

	public virtual CommandWithSender<ShipViewModel> QuestFinish { get { return this._QuestFinish; } set { this._QuestFinish = value; } }

	public virtual CommandWithSender<ShipViewModel> Escape { get { return this._Escape; } set { this._Escape = value; } }

	public virtual CommandWithSenderAndArgument<ShipViewModel, float> OverrideMilitaryPower { get { return this._OverrideMilitaryPower; } set { this._OverrideMilitaryPower = value; } }

	public virtual CommandWithSenderAndArgument<ShipViewModel, float> OverrideDefensePower { get { return this._OverrideDefensePower; } set { this._OverrideDefensePower = value; } }

	public virtual BattleRootViewModel ParentBattleRoot { get { return this._ParentBattleRoot; } set { this._ParentBattleRoot = value; } }

	public virtual FleetViewModel ParentFleet { get { return this._ParentFleet; } set { this._ParentFleet = value; } }

	public virtual WeaponItemViewModel ParentWeaponItem { get { return this._ParentWeaponItem; } set { this._ParentWeaponItem = value; } }

	public virtual SelectionSystemViewModel ParentSelectionSystem { get { return this._ParentSelectionSystem; } set { this._ParentSelectionSystem = value; } }

	// Methods

	public ShipViewModel(ShipControllerBase controller, bool initialize = true) : 
			base(controller, initialize)
	{
	}

	public ShipViewModel()
	{
	}

	/// <summary>
	/// The controller must be a ShipControllerBase; each command wraps one controller method with
	/// this ship as its sender, so executing a command runs that controller method for this ship.
	/// </summary>
	protected override void WireCommands(Controller controller)
	{
		ShipControllerBase castController = controller as ShipControllerBase;
		ApplyProjectileEffect = new CommandWithSenderAndArgument<ShipViewModel, DamageEffect>(this, castController.ApplyProjectileEffect);
		Dismantle = new CommandWithSender<ShipViewModel>(this, castController.Dismantle);
		Select = new CommandWithSender<ShipViewModel>(this, castController.Select);
		Deselect = new CommandWithSender<ShipViewModel>(this, castController.Deselect);
		ConfigurationChanged = new CommandWithSender<ShipViewModel>(this, castController.ConfigurationChanged);
		NextStep = new CommandWithSender<ShipViewModel>(this, castController.NextStep);
		NextBattleStep = new CommandWithSender<ShipViewModel>(this, castController.NextBattleStep);
		DoAttackTargets = new CommandWithSender<ShipViewModel>(this, castController.DoAttackTargets);
		BattleStart = new CommandWithSender<ShipViewModel>(this, castController.BattleStart);
		TargetingAiStep = new CommandWithSenderAndArgument<ShipViewModel, FleetViewModel>(this, castController.TargetingAiStep);
		ResetBattle = new CommandWithSender<ShipViewModel>(this, castController.ResetBattle);
		VariablesChanged = new CommandWithSender<ShipViewModel>(this, castController.VariablesChanged);
		DoDefense = new CommandWithSender<ShipViewModel>(this, castController.DoDefense);
		QuestStart = new CommandWithSender<ShipViewModel>(this, castController.QuestStart);
		BattleFinish = new CommandWithSender<ShipViewModel>(this, castController.BattleFinish);
		QuestFinish = new CommandWithSender<ShipViewModel>(this, castController.QuestFinish);
		Escape = new CommandWithSender<ShipViewModel>(this, castController.Escape);
		OverrideMilitaryPower = new CommandWithSenderAndArgument<ShipViewModel, float>(this, castController.OverrideMilitaryPower);
		OverrideDefensePower = new CommandWithSenderAndArgument<ShipViewModel, float>(this, castController.OverrideDefensePower);
	}

	/// <summary>
	/// Requires Base to be set; the name comes entirely from the hull.
	/// </summary>
	public string GetNameLocalized()
	{
		return Base.GetNameLocalized();
	}

	public string GetNameLocalized2Rows()
	{
		return Base.GetNameLocalized2Rows();
	}

	/// <summary>
	/// Crew is derived from mass as ceil(sqrt(mass) * 4.8535): a mass of 100 gives sqrt 10, then
	/// 48.535, so the text reads "100 &lt;mass label&gt;, 49 &lt;crew label&gt;".
	/// </summary>
	public string GetStatsLocalized()
	{
		return ComputedStatuses.GetStatValueInt(EffectType.MASS) + " " + Localization.Get("LABEL_SHIP_MASS") + ", " +
			(Mathf.CeilToInt(Mathf.Sqrt(ComputedStatuses.GetStatValueInt(EffectType.MASS)) * 4.8535f)) + " " + Localization.Get("LABEL_SHIP_CREW");
	}

	/// <summary>
	/// The ship counts as alive only while the computed HULL stat is strictly above zero; a hull
	/// value of exactly 0 counts as dead.
	/// </summary>
	public override bool ComputeIsAlive()
	{
		return ComputedStatuses.GetStatValue(EffectType.HULL) > 0f;
	}

	/// <summary>
	/// Field names and order must stay in step with Read. Base and ShipStatuses are written only
	/// for deep serialization, and PowerMode is stored as its int value.
	/// </summary>
	public override void Write(ISerializerStream stream)
	{
		base.Write(stream);
		stream.SerializeInt("Level", this.Level);
		if (stream.DeepSerialize) stream.SerializeObject("Base", this.Base);
		stream.SerializeBool("Selected", this.Selected);
		stream.SerializeInt("PowerMode", (int) this.PowerMode);
		stream.SerializeBool("Escaped", this.Escaped);
		if (stream.DeepSerialize) stream.SerializeArray<ActiveStatusViewModel>("ShipStatuses", this.ShipStatuses);
	}

	/// <summary>
	/// Base is assigned through its setter, so a deep read also re-parents the loaded hull to this
	/// ship. ShipStatuses is cleared first so that the stored array replaces the current statuses
	/// instead of being appended to them.
	/// </summary>
	public override void Read(ISerializerStream stream)
	{
		base.Read(stream);
		this.Level = stream.DeserializeInt("Level");
		if (stream.DeepSerialize) this.Base = stream.DeserializeObject<ShipHullViewModel>("Base");
		this.Selected = stream.DeserializeBool("Selected");
		this.PowerMode = (PowerMode)stream.DeserializeInt("PowerMode");
		this.Escaped = stream.DeserializeBool("Escaped");
		if (stream.DeepSerialize)
		{
			this.ShipStatuses.Clear();
			this.ShipStatuses.AddRange(stream.DeserializeObjectArray<ActiveStatusViewModel>("ShipStatuses"));
		}
	}

	/// <summary>
	/// ComputedStatuses is written in this later pass, separate from Write, and only for deep
	/// serialization.
	/// </summary>
	public override void AdditionalWrite(ISerializerStream stream)
	{
		base.AdditionalWrite(stream);
		if (stream.DeepSerialize) stream.SerializeArray<ItemEffect>("ComputedStatuses", this.ComputedStatuses);
	}

	/// <summary>
	/// After the computed statuses are replaced, this sets up the reactions that depend on them,
	/// and it runs only when the stream is deep.
	/// </summary>
	public override void AdditionalRead(ISerializerStream stream)
	{
		base.AdditionalRead(stream);
		if (stream.DeepSerialize)
		{
			this.ComputedStatuses.Clear();
			this.ComputedStatuses.AddRange(stream.DeserializeObjectArray<ItemEffect>("ComputedStatuses"));
			// Each computed status flagged VARIABLE gets a subscription throttled by one frame, so
			// a burst of changes within a frame sends a single VariablesChanged. The subscriptions
			// are disposed together with this view model.
			this.ComputedStatuses.Where(status => status.Type.Flags.Contains(EffectFlag.VARIABLE)).ForEach(statVariable =>
				statVariable.ChangedObservable.ThrottleFrame(1)
					.Subscribe(variable => this.Controller.ExecuteCommand(VariablesChanged))
					.DisposeWith(this));
			// End-of-frame ticks are sampled every 50 ms and only the first sample is taken, so
			// this runs once about 50 ms after loading. SetPopulated(false) keeps the loaded
			// PowerMode instead of picking the hull's preferred one.
			Observable.EveryEndOfFrame().Sample(TimeSpan.FromMilliseconds(50)).Take(1).Subscribe(_ =>
			{
				SetPopulated(false);
				this.Controller.ExecuteCommand(ConfigurationChanged);
			});
		}
	}

	/// <summary>
	/// Detaching ShipStatusesCollectionChanged stops later additions to ShipStatuses from being
	/// re-parented to this unbound ship.
	/// </summary>
	public override void Unbind()
	{
		base.Unbind();
		_ShipStatusesProperty.CollectionChanged -= ShipStatusesCollectionChanged;
	}

	/// <summary>
	/// Includes every modifier source, matching what ComputeMilitaryPower uses.
	/// </summary>
	public float CalculateProjectileEffectSummary(EffectType type)
	{
		return CalculateProjectileEffectSummary(type, true);
	}

	/// <summary>
	/// For each attacking weapon that has projectile effects, this sums the Power of damage effects
	/// whose type matches, multiplies by rounds per turn, and then sums across weapons; an empty
	/// set yields 0 at both levels. Example: weapon A with kinetic 5 and 3 at 2 rounds gives 16,
	/// and weapon B with kinetic 4 at 1 round gives 4, so 20 is passed to ModifyValueWithStatus
	/// along with the modifiers.
	/// </summary>
	public float CalculateProjectileEffectSummary(EffectType type, bool includeNonItemStatuses)
	{
		var modifiers = GetAllStatusModifiers(includeNonItemStatuses);
		return GameLogicExtensions.ModifyValueWithStatus(
			GetInstalledAttackingWeapons()
				.Where(item => item.ProjectileEffects != null)
				.Select(item => item.ProjectileEffects.Damage
					.Where(effect => effect.Type.Name == type)
					.Select(effect => effect.Power)
					.DefaultIfEmpty(0f).Sum() * item.GetRoundsPerTurn())
				.DefaultIfEmpty(0f).Sum(), EffectDesc.Get(type), modifiers);
	}

	/// <summary>
	/// A weighted sum of the four damage types, each scaled by its Consts multiplier and including
	/// every modifier source; it returns 1 before initialization.
	/// </summary>
	public override float ComputeMilitaryPower()
	{
		if (!IsInitialized())
			return 1f;
		return
			CalculateProjectileEffectSummary(EffectType.KINETIC) * Consts.KINETIC_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.EXPLOSIVE) * Consts.EXPLOSIVE_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.PLASM) * Consts.PLASM_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.LASER) * Consts.LASER_POWER_MULT;
	}

	/// <summary>
	/// The same weighted sum, but with only slot influences and hull modifiers applied, so fleet,
	/// tech, planet, position and ship-status effects are left out.
	/// </summary>
	public override float ComputeBaseMilitaryPower()
	{
		if (!IsInitialized())
			return 1f;
		return
			CalculateProjectileEffectSummary(EffectType.KINETIC, false) * Consts.KINETIC_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.EXPLOSIVE, false) * Consts.EXPLOSIVE_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.PLASM, false) * Consts.PLASM_POWER_MULT +
			CalculateProjectileEffectSummary(EffectType.LASER, false) * Consts.LASER_POWER_MULT;
	}

	/// <summary>
	/// The subscriptions added in SetPopulated clear the cache only when fleet or ship statuses
	/// change. Changes to slots, techs, planets or position show up in the cached list only after
	/// this is called.
	/// </summary>
	public void ResetStatusModifiers()
	{
		statusModifiers = null;
	}

	public List<ItemEffectModifier> GetAllStatusModifiers()
	{
		return GetAllStatusModifiers(true);
	}

	/// <summary>
	/// Requires Base and ParentFleet to be set. With includeNonItemStatuses the result is cached
	/// and reused until it is cleared; without it, a fresh list of slot influences plus hull
	/// modifiers is built on every call.
	/// </summary>
	public List<ItemEffectModifier> GetAllStatusModifiers(bool includeNonItemStatuses)
	{
		if (includeNonItemStatuses)
		{
			if (this.statusModifiers != null)
				return this.statusModifiers;
			// Empty slots are skipped, and support items marked Global contribute nothing here;
			// any other item contributes all of its Influence entries.
			var shipSlotsModifiers = this.Base.Slots
				.Where(slot => slot.Item != null)
				.Select(slot => slot.Item)
				.Where(item => !(item is SupportItemViewModel) || !((SupportItemViewModel)item).Global)
				.SelectMany(item => item.Influence).ToArray();
			var fleetStatusesModifiers = ParentFleet.Statuses
				.Select(x => x.Status)
				.SelectMany(x => x.Effects)
				.ToList();
			// Only researched techs add modifiers.
			var shipTechsModifiers = ParentFleet.Techs
				.Where(tech => tech.IsResearched)
				.SelectMany(x => x.Modifiers)
				.ToList();
			var globalsPerShipModifiers = ParentFleet.GetAllGlobalsPerShip();
			var shipStatusesModifiers = ShipStatuses
				.Select(x => x.Status)
				.SelectMany(x => x.Effects)
				.ToArray();
			// Planets without a building are skipped.
			var planetBuildingsBonuses = ParentFleet.OwnedPlanets
				.Where(planet => planet.Building != null)
				.SelectMany(planet => planet.Building.GetActualModifiers(false)).ToArray();
			// The concatenation order fixes the order of the cached list: slots, planet buildings,
			// fleet statuses, techs, per-ship globals, ship statuses, then hull modifiers.
			this.statusModifiers = shipSlotsModifiers
				.Concat(planetBuildingsBonuses)
				.Concat(fleetStatusesModifiers)
				.Concat(shipTechsModifiers)
				.Concat(globalsPerShipModifiers)
				.Concat(shipStatusesModifiers)
				.Concat(Base.Modifiers)
				.ToList();
			// Orbit and stellar-system effects are appended to the cached list itself, and both
			// apply when the fleet's position has both.
			if (ParentFleet.CurrentPosition != null && ParentFleet.CurrentPosition.ExplorableBody != null) {
				var status = ParentFleet.CurrentPosition.ExplorableBody.OrbitStatus;
				if (status != null) statusModifiers.AddRange(status.Effects);
			}
			if (ParentFleet.CurrentPosition != null && ParentFleet.CurrentPosition.StellarSystem != null) {
				var status = ParentFleet.CurrentPosition.StellarSystem.StellarSystemStatus;
				if (status != null) statusModifiers.AddRange(status.Effects);
			}
			return this.statusModifiers;
		}

		// This branch is never cached, so it always reflects the currently installed items.
		var currentShipSlotsModifiers = this.Base.Slots
			.Where(slot => slot.Item != null)
			.Select(slot => slot.Item)
			.Where(item => !(item is SupportItemViewModel) || !((SupportItemViewModel)item).Global)
			.SelectMany(item => item.Influence).ToArray();
		return currentShipSlotsModifiers.Concat(Base.Modifiers).ToList();
	}

	/// <summary>
	/// Returns the status objects rather than their effects, in this order: fleet statuses, ship
	/// statuses, orbit status, stellar-system status. A new list is built on every call and nothing
	/// is cached.
	/// </summary>
	public List<StatusViewModel> GetAllStatuses()
	{
		var fleetStatuses = ParentFleet.Statuses
			.Select(x => x.Status)
			.ToArray();
		var shipStatuses = ShipStatuses
			.Select(x => x.Status)
			.ToArray();
		var statuses = fleetStatuses.Concat(shipStatuses).ToList();
		if (ParentFleet.CurrentPosition != null && ParentFleet.CurrentPosition.ExplorableBody != null) {
			var status = ParentFleet.CurrentPosition.ExplorableBody.OrbitStatus;
			if (status != null) statuses.Add(status);
		}
		if (ParentFleet.CurrentPosition != null && ParentFleet.CurrentPosition.StellarSystem != null) {
			var status = ParentFleet.CurrentPosition.StellarSystem.StellarSystemStatus;
			if (status != null) statuses.Add(status);
		}
		return statuses;
	}

	public List<ItemViewModel> GetInstalledItems()
	{
		// Empty slots are dropped, so the list holds only items that are actually installed.
		return this.Base.Slots.Select(slot => slot.Item).Where(item => item != null).ToListOrEmpty();
	}

	public List<WeaponItemViewModel> GetAllInstalledWeapons()
	{
		// Only weapon slots are scanned, and any item there that is not a weapon is skipped.
		return this.Base.Slots.OfType<WeaponSlotViewModel>().Select(slot => slot.Item).OfType<WeaponItemViewModel>().ToListOrEmpty();
	}

	public List<SupportItemViewModel> GetAllInstalledItems()
	{
		// Only item slots are scanned, keeping support items.
		return this.Base.Slots.OfType<ItemSlotViewModel>().Select(slot => slot.Item).OfType<SupportItemViewModel>().ToListOrEmpty();
	}

	public List<WeaponItemViewModel> GetInstalledAttackingWeapons()
	{
		// Attacking weapons are those not limited to allies. Together with
		// GetInstalledSupportingWeapons, this puts each installed weapon in exactly one of the two
		// lists.
		return this.Base.Slots.OfType<WeaponSlotViewModel>().Select(slot => slot.Item).OfType<WeaponItemViewModel>().Where(item => !item.TargetsAllyOnly).ToListOrEmpty();
	}

	public List<WeaponItemViewModel> GetInstalledSupportingWeapons()
	{
		return this.Base.Slots.OfType<WeaponSlotViewModel>().Select(slot => slot.Item).OfType<WeaponItemViewModel>().Where(item => item.TargetsAllyOnly).ToListOrEmpty();
	}

	protected override void FillProperties(List<ViewModelPropertyInfo> list)
	{
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(this._LevelProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(this._BaseProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(this._SelectedProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(this._PowerModeProperty, false, false, true, false));
		list.Add(new ViewModelPropertyInfo(this._EscapedProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(this._DamageAppliedTriggerProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(this._IsAliveProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(this._MilitaryPowerProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(this._BaseMilitaryPowerProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(this._ShipStatusesProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(this._ComputedStatusesProperty, false, true, false, false));
	}

	/// <summary>
	/// Each ParameterType matches the argument type of the command built in WireCommands:
	/// DamageEffect, FleetViewModel or float, and void for sender-only commands.
	/// </summary>
	protected override void FillCommands(List<ViewModelCommandInfo> list)
	{
		base.FillCommands(list);
		list.Add(new ViewModelCommandInfo("ApplyProjectileEffect", this.ApplyProjectileEffect) { ParameterType = typeof (DamageEffect) });
		list.Add(new ViewModelCommandInfo("Dismantle", this.Dismantle) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("Select", this.Select) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("Deselect", this.Deselect) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("ConfigurationChanged", this.ConfigurationChanged) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("NextStep", this.NextStep) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("NextBattleStep", this.NextBattleStep) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("DoAttackTargets", this.DoAttackTargets) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("BattleStart", this.BattleStart) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("TargetingAiStep", this.TargetingAiStep) { ParameterType = typeof (FleetViewModel) });
		list.Add(new ViewModelCommandInfo("ResetBattle", this.ResetBattle) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("VariablesChanged", this.VariablesChanged) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("DoDefense", this.DoDefense) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("QuestStart", this.QuestStart) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("BattleFinish", this.BattleFinish) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("QuestFinish", this.QuestFinish) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("Escape", this.Escape) { ParameterType = typeof (void) });
		list.Add(new ViewModelCommandInfo("OverrideMilitaryPower", this.OverrideMilitaryPower) { ParameterType = typeof (float) });
		list.Add(new ViewModelCommandInfo("OverrideDefensePower", this.OverrideDefensePower) { ParameterType = typeof (float) });
	}

	protected override void ShipStatusesCollectionChanged(NotifyCollectionChangedEventArgs args)
	{
		// A reset or removal event that has no new items has nothing to parent.
		if (args.NewItems == null) return;
		// Items that are not ActiveStatusViewModel are ignored; each new status gets this ship as
		// its parent.
		foreach(var item in args.NewItems.OfType<ActiveStatusViewModel>())
			item.ParentShip = this;
	}

	/// <summary>
	/// Requires ParentFleet to be set. When setHullMode is true, Controller must be a
	/// ShipController, and PowerMode is replaced with the hull's preferred mode. Each call adds
	/// subscriptions that clear the modifier cache whenever fleet or ship statuses change, and
	/// these are disposed with this view model.
	/// </summary>
	public void SetPopulated(bool setHullMode)
	{
		populated = true;
		if (setHullMode) this.PowerMode = ((ShipController)Controller).ShipHullController.GetPreferredModeForHull(this.Base);
		this.ParentFleet.Statuses.SubscribeInternal(x => this.statusModifiers = null).DisposeWith(this);
		this.ShipStatuses.SubscribeInternal(x => this.statusModifiers = null).DisposeWith(this);
	}

	/// <summary>
	/// True only when a hull with at least one slot is present and SetPopulated has been called.
	/// </summary>
	public bool IsInitialized()
	{
		return this.Base != null && this.Base.Slots != null && this.Base.Slots.Count != 0 && populated;
	}

	public bool IsEscaping()
	{
		// This checks the ship's statuses for one with Id "ESCAPING", which is independent of the
		// Escaped flag.
		return this.ShipStatuses.Any(status => status.Status.Id == "ESCAPING");
	}

	public bool IsActiveInBattle()
	{
		// A ship that has the ESCAPING status but is not yet Escaped still counts as active.
		return IsAlive && !Escaped;
	}

	/// <summary>
	/// Starts from the price derived from the computed stats, then adds each installed item's
	/// crafting price into that same list through AddStats, and returns it.
	/// </summary>
	public List<ItemEffect> GetPrice()
	{
		var basePrice = this.ComputedStatuses.GetStatsPrice();
		this.GetInstalledItems().Select(item => item.GetCraftingPrice()).ForEach(itemPrice => basePrice.AddStats(itemPrice));
		return basePrice;
	}
}
