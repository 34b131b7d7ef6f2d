/*
 * Builds ships from a point budget or from a saved hull, keeps their computed stats and trigger
 * statuses up to date, and runs their battle actions: targeting, damage, defending and escaping.
 * ConfigurationChanged rebuilds ComputedStatuses from the hull's base stats, slot items and status
 * modifiers, then runs VariablesChanged. VariablesChanged adds or removes statuses when stat
 * thresholds are crossed. Changes to the status list, throttled by one frame, run
 * ConfigurationChanged again, so statuses and stats feed each other through these two commands.
 * Each pass ends by running a command on the parent fleet so fleet totals follow the ship.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using System;
using System.Xml.Serialization;


public class ShipController : ShipControllerBase
{
	/// <summary>
	/// Supplies the status view models, by id or by trigger, for the statuses this controller
	/// attaches.
	/// </summary>
	[InjectAttribute]
	public StatusController StatusController;

	/// <summary>
	/// The hull is bought from the budget passed by ref, so the caller sees the points that remain.
	/// When no hull fits within the budget, null is returned and the new ship view model is not
	/// handed out.
	/// </summary>
	public ShipViewModel CreateShip(ref int points, string tag, FleetViewModel fleet, int limit)
	{
		ShipViewModel ship= CreateShip ();
		ship.ParentFleet = fleet;
		ship.Base = ShipHullController.CreateHullForPoints (ref points, tag, fleet, ship, limit);

		if (ship.Base == null)
			return null;

		// The ship takes the power mode its hull asks for before it is marked populated and
		// configured.
		ship.PowerMode = ship.Base.RequestedPowerMode;
		ship.SetPopulated (true);

		// Runs only after the hull is attached, so the first stat computation sees the hull's
		// stats and slots.
		ship.Controller.ExecuteCommand (ship.ConfigurationChanged);
		return ship;
	}

	/// <summary>
	/// Rebuilds the hull from the reference hull's name and configuration keys instead of from
	/// points. Only a negative morale gain is scaled by the difficulty's MoraleDropMult, for
	/// example -2 with a multiplier of 1.5 becomes -3. Positive gains are left as they are.
	/// </summary>
	public ShipViewModel CreateShip(FleetViewModel fleet, ShipHullViewModel referenceHull)
	{//Used for Loading
		ShipViewModel ship= CreateShip ();
		ship.ParentFleet = fleet;
		ship.Base = ShipHullController.CreateShipHull (referenceHull.NameKey, referenceHull.ConfigurationNameKey, ship);

		float moraleGainBase = ship.Base.Stats.GetStatValue (EffectType.MORALE_GAIN);
		if (moraleGainBase < 0)
			ship.Base.Stats.SetStatValue (EffectType.MORALE_GAIN, moraleGainBase * fleet.ParentGameRootManager.Difficulty.MoraleDropMult);

		ship.SetPopulated (true);
		
		ship.Controller.ExecuteCommand (ship.ConfigurationChanged);
		return ship;
	}

	/// <summary>
	/// Reapplies the power-mode status when the value has not changed, which the PowerModeProperty
	/// subscription would not do. It removes every STRATEGY-trigger status, then adds the status
	/// whose id is the power mode's name.
	/// </summary>
	public void ForceChangePowerMode(ShipViewModel ship)
	{
		removeStatusByTrigger (ship, StatusTrigger.STRATEGY, true);
		addStatusById (ship, ship.PowerMode.ToString (), true);
	}

	public override void InitializeShip (ShipViewModel ship)
	{
		// Each binding is registered with AddBinding, so it is tied to the ship's lifetime.
		ship.AddBinding (
			ship.SelectedProperty.Subscribe ((x) => {
				if(ship.Base != null) ship.Base.Selected = x;		 

			}));

		ship.AddBinding (ship.PowerModeProperty.Subscribe 
		(
			 (x) => {
				// A new power mode replaces the strategy statuses, the same way
				// ForceChangePowerMode does.
				removeStatusByTrigger(ship, StatusTrigger.STRATEGY, true);
				addStatusById(ship, x.ToString(), true);
			}
		));


		// Any add or remove on ShipStatuses triggers a reconfiguration. ThrottleFrame(1) turns a
		// burst of changes into one ConfigurationChanged instead of one per change.
		ship.AddBinding (
			ship.ShipStatuses.ThrottleFrame(1).Subscribe ((x) => {
				ship.Controller.ExecuteCommand (ship.ConfigurationChanged);
				
			})
		);

	}

	public override void Select (ShipViewModel ship)
	{
		base.Select (ship);
		// Setting Selected also reaches the hull through the binding set up in InitializeShip.
		ship.Selected = true;
	}

	public override void Deselect (ShipViewModel ship)
	{
		base.Deselect (ship);
		ship.Selected = false;
	}

	/// <summary>
	/// IsAlive is refreshed first, because the threshold branch below depends on it. The fleet
	/// update at the end runs even while the ship is being configured.
	/// </summary>
	public override void VariablesChanged (ShipViewModel ship)
	{
		base.VariablesChanged (ship);
		ship.ResetIsAlive ();

		// ConfigurationChanged sets this flag while it rebuilds ComputedStatuses, so threshold
		// statuses are not toggled from stats in the middle of a rebuild.
		if (!ship.IsBeingConfigured) {
			if (ship.ParentFleet != null) {
				// The overweight status is only managed for player-controlled fleets, and not at
				// all when Consts.NoOverweight is set.
				if (ship.ParentFleet.PlayerControlled && !Consts.NoOverweight) {
					float maxMass = ship.ComputedStatuses.GetStatValue (EffectType.MAX_MASS);
					float mass = ship.ComputedStatuses.GetStatValue (EffectType.MASS);
					updateStatusTrigger (ship, StatusTrigger.ON_OVERWEIGHT, mass > maxMass);
				}
			}

			if(ship.IsAlive)
			{
				float maxHull = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL);
				float hull = ship.ComputedStatuses.GetStatValue (EffectType.HULL);
				// Hull thresholds are fractions of MAX_HULL. With max 200 and hull 90, below-fifty
				// is on (90 < 100) and below-ten is off (90 < 20 is false).
				updateStatusTrigger (ship, StatusTrigger.ON_HULL_BELOW_FIFTY, hull < maxHull * 0.5f);
				updateStatusTrigger (ship, StatusTrigger.ON_HULL_BELOW_TEN, hull < maxHull * 0.1f);

				float morale = ship.ComputedStatuses.GetStatValue (EffectType.MORALE);
				// Morale is compared with the fixed values 0.5 and 0.1, not with a maximum stat.
				updateStatusTrigger (ship, StatusTrigger.ON_MORALE_BELOW_FIFTY, morale < 1f/2);
				updateStatusTrigger (ship, StatusTrigger.ON_MORALE_BELOW_TEN, morale < 0.1f);

				updateStatusTrigger (ship, StatusTrigger.ON_SUB_ARMOR_DOWN, isSystemDown (ship, EffectType.SUB_ARMOR));

				updateStatusTrigger (ship, StatusTrigger.ON_SUB_COMMAND_DOWN, isSystemDown (ship, EffectType.SUB_COMMAND));

				updateStatusTrigger (ship, StatusTrigger.ON_SUB_SHIELDS_DOWN, isSystemDown (ship, EffectType.SUB_SHIELD));

				updateStatusTrigger (ship, StatusTrigger.ON_SUB_ENGINE_DOWN, isSystemDown (ship, EffectType.SUB_ENGINE));

				updateStatusTrigger (ship, StatusTrigger.ON_SUB_WEAPONS_DOWN, isSystemDown (ship, EffectType.SUB_WEAPONS));


			}else{
				// A dead ship loses its hull and morale threshold statuses, with reported set to
				// true. Subsystem-down statuses are left as they are.
				updateStatusTrigger (ship, StatusTrigger.ON_HULL_BELOW_FIFTY, false, true);
				updateStatusTrigger (ship, StatusTrigger.ON_HULL_BELOW_TEN, false, true);

				updateStatusTrigger (ship, StatusTrigger.ON_MORALE_BELOW_FIFTY, false, true);
				updateStatusTrigger (ship, StatusTrigger.ON_MORALE_BELOW_TEN, false, true);
			}
		}

		if(ship.ParentFleet != null) ship.ParentFleet.Controller.ExecuteCommand(ship.ParentFleet.UpdateFleetVariables);
	}

	/// <summary>
	/// A subsystem counts as down only if its value is at most zero and its limit stat is above
	/// zero. The shield subsystem gets a maximum of 0 on ships without MAX_SHIELD (see
	/// setSubsystemHelath), so it never reports down there.
	/// </summary>
	private bool isSystemDown(ShipViewModel ship, EffectType subsystem)
	{
		return ship.ComputedStatuses.GetStatValue (subsystem) <= 0 && 
			ship.ComputedStatuses.GetStatValue (EffectDesc.Get (subsystem).LimitProperty) > 0;
	}

	private void updateStatusTrigger(ShipViewModel ship, StatusTrigger trigger, bool hasOne)
	{
		updateStatusTrigger (ship, trigger, hasOne, false);
	}

	/// <summary>
	/// Keeps at most one status per trigger when adding. When the condition holds and such a status
	/// is already present, nothing changes. When the condition is false, every status with that
	/// trigger is removed.
	/// </summary>
	private void updateStatusTrigger(ShipViewModel ship, StatusTrigger trigger, bool hasOne, bool reported)
	{
		bool hasCurrent= ship.ShipStatuses.Any (
			(shipStatus) => 
				shipStatus.Status.Trigger == trigger
		);

		if (hasOne && !hasCurrent) {
			addStatusByTrigger (ship, trigger, reported);
		} else if (!hasOne) {
			if(hasCurrent) removeStatusByTrigger (ship, trigger, reported);
		}
	}

	private void addStatusById(ShipViewModel ship, string id)
	{
		addStatusById (ship, id, false);
	}

	/// <summary>
	/// The status's instant effects are applied to the stats before it joins ShipStatuses. Adding
	/// it to the list then starts the throttled reconfiguration.
	/// </summary>
	private void addStatusById(ShipViewModel ship, string id, bool reported)
	{
		ActiveStatusViewModel activeStatus = ActiveStatusController.CreateActiveStatus ();
		activeStatus.Status = StatusController.CreateStatusById (id);
		activeStatus.Reported = reported;
	
		applyStatusVariables (ship, activeStatus);
		
		ship.ShipStatuses.Add (activeStatus);
	}
	
	private void addStatusByTrigger(ShipViewModel ship, StatusTrigger trigger, bool reported)
	{
		ActiveStatusViewModel activeStatus = ActiveStatusController.CreateActiveStatus ();
		activeStatus.Status = StatusController.CreateStatusByTrigger (trigger);

		// Shields-down is marked as a battle status, so BattleFinish removes it and only
		// NextBattleStep advances it.
		if (trigger == StatusTrigger.ON_SHIELDS_DOWN) activeStatus.InBattle = true;

		activeStatus.Reported = reported;

		applyStatusVariables (ship, activeStatus);
		
		ship.ShipStatuses.Add (activeStatus);
	}

	private void removeStatusByTrigger(ShipViewModel ship, StatusTrigger trigger, bool reported)
	{
		// ToList takes a snapshot, because removing from ShipStatuses while the Where query
		// enumerates it would change the collection in the middle of the loop.
		ship.ShipStatuses.Where (
			(shipStatus) => 
			shipStatus.Status.Trigger == trigger
		).ToList().ForEach ((status) =>
		{
			// Reported is set to the opposite of the flag passed in, just before the status is
			// removed.
			status.Reported = !reported;

			ship.ShipStatuses.Remove(status);
		}
		);
	}

	public override void ConfigurationChanged (ShipViewModel ship)
	{
		base.ConfigurationChanged (ship);

		// The flag is raised before anything else, so stat changes during the rebuild do not run
		// the threshold logic in VariablesChanged.
		ship.IsBeingConfigured = true;

		if (!ship.IsInitialized ())
			return;

		ship.ResetStatusModifiers ();

		List<EffectType> variablesCreated = new List<EffectType> ();

		// Non-variable stats are dropped and rebuilt from scratch. Variable stats stay, so their
		// current values survive a reconfiguration. ToArray snapshots the list before removal.
		ship.ComputedStatuses.Where (status => !status.Type.Flags.Contains(EffectFlag.VARIABLE)).ToArray().ForEach (
			(statusToRemove) => {
				ship.ComputedStatuses.Remove (statusToRemove);
			}
		);

		EffectDesc.Get(EffectFlag.SHIP_STAT).ForEach ((shipDesc) => {

			bool isVariable = shipDesc.Flags.Contains (EffectFlag.VARIABLE);
			// A variable stat that already exists keeps its current value. Only variables that are
			// missing are created and recorded in variablesCreated for setup at the end.
			if(isVariable && ship.ComputedStatuses.HasStatValue(shipDesc.Name))
				return;

			if(isVariable)
				variablesCreated.Add(shipDesc.Name);

			//also assign "variable" stats!

			ItemEffect baseStat = ship.Base.Stats.GetStat (shipDesc.Name);
		
			// The hull's base stat wins. Stats the hull does not define fall back to the
			// description's DefaultValue.
			if(baseStat != null) ship.ComputedStatuses.SetStatValue (shipDesc.Name, baseStat.Power);
			else ship.ComputedStatuses.SetStatValue (shipDesc.Name, shipDesc.DefaultValue);
		});

		ship.ComputedStatuses.Where (status => status.Type.Flags.Contains(EffectFlag.SUMS_WITH_ITEMS)).ForEach (
			(status) => {
				// Adds up every item effect of the same type across all slots. Empty slots and
				// items without stats are skipped. For example, base 10 with items giving 3 and 5
				// ends at 18, and with no items the bonus is 0.
				float bonus= ship.Base.Slots.Where(slot => slot.Item != null && slot.Item.Stats != null).SelectMany(slot => slot.Item.Stats).Where(effect => effect.Type == status.Type).Select(effect => effect.Power).DefaultIfEmpty(0.0f).Sum();
				status.Power = status.Power + bonus;
			}
		);

		ship.ComputedStatuses.Where (status => status.Type.Flags.Contains(EffectFlag.MAX_WITH_ITEMS)).ForEach (
			(status) => {
				// Takes the larger of the base value and the best item value. For example, base 4
				// with items 2 and 7 gives 7. With no items the bonus is 0, so a negative base is
				// raised to 0.
				float bonus= ship.Base.Slots.Where(slot => slot.Item != null && slot.Item.Stats != null).SelectMany(slot => slot.Item.Stats).Where(effect => effect.Type == status.Type).Select(effect => effect.Power).DefaultIfEmpty(0.0f).Max();
				status.Power = Mathf.Max(bonus, status.Power);
			}
		);

	

		// Status modifiers are collected once. Each non-variable stat is modified by them and then
		// set through ClampForSetting, which receives the whole stat collection.
		List<ItemEffectModifier> modifiers = ship.GetAllStatusModifiers ();

		ship.ComputedStatuses.Where (effect => !effect.Type.Flags.Contains(EffectFlag.VARIABLE)).ForEach (
			(status) => {
				status.ClampForSetting(ship.ComputedStatuses, GameLogicExtensions.ModifyValueWithStatus(status.Power, status.Type, modifiers));
			}
		);

		float mass= ship.ComputedStatuses.GetStatValue (EffectType.MASS);
		// Reaction is derived from mass and overwrites any REACTION value set above. For example,
		// mass 50 gives sqrt(25) = 5 before modifiers.
		float reaction= Mathf.Sqrt (mass / 2);
		
		//Appluy any relevant mods to reaction
		float modifiedReaction= GameLogicExtensions.ModifyValueWithStatus (reaction, EffectDesc.Get (EffectType.REACTION), modifiers);
		ship.ComputedStatuses.SetStatValue (EffectType.REACTION, modifiedReaction);

		// Recomputes the subsystem maxima from the new MAX_HULL without resetting current
		// subsystem health.
		setSubsystemHelath (ship, false);

		variablesCreated.ForEach ((x) => {
			EffectDesc desc= EffectDesc.Get(x);
			
			// Variables that start at maximum are filled from their limit stat, which has just
			// been computed.
			if(desc.Flags.Contains(EffectFlag.QUEST_START_TO_MAX) || desc.Flags.Contains(EffectFlag.BATTLE_START_TO_MAX))
			{//clamp to max
				EffectType limitProperty= desc.LimitProperty;
				ship.ComputedStatuses.SetStatValue(desc.Name, ship.ComputedStatuses.GetStatValue(limitProperty));
			}

			ItemEffect stat= ship.ComputedStatuses.GetStat(x);
			// Each variable gets this subscription only once, when it is created. Later changes
			// run VariablesChanged, throttled by one frame, and the subscription is disposed with
			// the ship.
			stat.ChangedObservable.ThrottleFrame(1).Subscribe(
				(variable)=>
				{
					ExecuteCommand(ship.VariablesChanged);
				}
			).DisposeWith(ship);
		});

		// The flag is cleared before VariablesChanged runs, so the threshold check there is not
		// skipped.
		ship.IsBeingConfigured = false;

		ship.ResetIsAlive ();
		ship.ResetMilitaryPower ();
		ship.ResetBaseMilitaryPower ();

		this.ExecuteCommand (ship.VariablesChanged);

		// The fleet is reconfigured after the ship, so it sees the ship's final stats.
		if(ship.ParentFleet != null) ship.ParentFleet.Controller.ExecuteCommand(ship.ParentFleet.ConfigurationChanged);
	}

	/// <summary>
	/// Subsystem maxima are fractions of MAX_HULL, and the shield subsystem gets 0 when MAX_SHIELD
	/// is zero. When forced, current values are reset to the maxima. Otherwise they get only a zero
	/// change, so damage already taken stays.
	/// </summary>
	private void setSubsystemHelath(ShipViewModel ship, bool forced)
	{
		float subArmor = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.SUBSYSTEM_HULL_MULT;
		float subEngine = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.SUBSYSTEM_OTHER_MULT;
		float subCommand = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.SUBSYSTEM_OTHER_MULT;
		float subShield = 0;
		
		if (ship.ComputedStatuses.GetStatValue (EffectType.MAX_SHIELD) > 0)
			subShield = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.SUBSYSTEM_SHIELD_MULT;
		
		float subWeapons = ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.SUBSYSTEM_OTHER_MULT;
		
		
		ship.ComputedStatuses.SetStatValue (EffectType.SUB_ARMOR_MAX, subArmor);
		ship.ComputedStatuses.SetStatValue (EffectType.SUB_ENGINE_MAX, subEngine);
		ship.ComputedStatuses.SetStatValue (EffectType.SUB_COMMAND_MAX, subCommand);
		ship.ComputedStatuses.SetStatValue (EffectType.SUB_SHIELD_MAX, subShield);
		ship.ComputedStatuses.SetStatValue (EffectType.SUB_WEAPONS_MAX, subWeapons);
		
		if(forced)//if hull setting for some reason current subsystem armor has changed
		{
			ship.ComputedStatuses.SetStatValue (EffectType.SUB_ARMOR, subArmor);
			ship.ComputedStatuses.SetStatValue (EffectType.SUB_ENGINE, subEngine);
			ship.ComputedStatuses.SetStatValue (EffectType.SUB_COMMAND, subCommand);
			ship.ComputedStatuses.SetStatValue (EffectType.SUB_SHIELD, subShield);
			ship.ComputedStatuses.SetStatValue (EffectType.SUB_WEAPONS, subWeapons);
		}else
		{
			ship.ComputedStatuses.ChangeStatValue (EffectType.SUB_ARMOR, 0);
			ship.ComputedStatuses.ChangeStatValue (EffectType.SUB_ENGINE, 0);
			ship.ComputedStatuses.ChangeStatValue (EffectType.SUB_COMMAND, 0);
			ship.ComputedStatuses.ChangeStatValue (EffectType.SUB_SHIELD, 0);
			ship.ComputedStatuses.ChangeStatValue (EffectType.SUB_WEAPONS, 0);
		}
	}

	public override void OverrideMilitaryPower (ShipViewModel ship, float arg)
	{
		base.OverrideMilitaryPower (ship, arg);

		// Divides weapon damage by the ratio of the computed base power to the requested one. For
		// example, 120 against a target of 60 gives a ratio of 2, so damage 10 becomes 5. Only
		// kinetic, plasm, explosive and laser damage is scaled.
		float currentFakeMilitaryPower= ship.ComputeBaseMilitaryPower ();

		float powerRatio= currentFakeMilitaryPower / arg;


		ship.GetAllInstalledWeapons ().Select (
			(weapon) => weapon.ProjectileEffects
		).SelectMany((proj) => proj.Damage).ForEach ((damageEffect) => {
			switch(damageEffect.Type.Name)
			{
				case EffectType.KINETIC:
				case EffectType.PLASM:
				case EffectType.EXPLOSIVE:
				case EffectType.LASER:
					
				    damageEffect.Power = damageEffect.Power/powerRatio;
					break;
			}
		});
	}

	public override void OverrideDefensePower (ShipViewModel ship, float arg)
	{
		base.OverrideDefensePower (ship, arg);
		
		// Toughness is MAX_HULL plus 20% of the summed MAX_SHIELD influences of installed items.
		float bonusShield= ship.GetAllInstalledItems().SelectMany(item => item.Influence).Where(influence => influence.Type.Name == EffectType.MAX_SHIELD).Select(influence => influence.Power).DefaultIfEmpty(0.0f).Sum();

		float maxHull= ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL);
		float mass= ship.Base.Stats.GetStatValue (EffectType.MASS);

		float toughness = maxHull + bonusShield * 0.2f;

		// Delta is toughness divided by the target, with a floor of 0.005. Example: hull 300 and
		// bonus shield 500 give toughness 400, and a target of 200 gives delta 2.
		float delta= Mathf.Max(0.005f, toughness / arg);

		// Mass can only grow: it changes when delta is below 2, so with delta 1 the mass doubles.
		// The result is rounded to two decimals.
		float totalMass= FloatExtensions.RoundTo(Mathf.Max (mass, mass / (delta * 0.5f)), 2);
		ship.Base.Stats.SetStatValue (EffectType.MASS, totalMass);

		float armorBase = ship.Base.Stats.GetStatValue (EffectType.ARMOR_BASE);

		float armorDiv = delta * 1.5f;
		float shieldsDiv = delta;

		// With delta 2: shield and max shield are divided by 1, shield gain by 2, power and max
		// power by 1, power gen by 2, and armor influences by armorDiv, which is 3.
		ship.GetAllInstalledItems ().SelectMany (item => item.Influence).ForEach (
			(influence) => {
				if(influence.Type.Name == EffectType.SHIELD || influence.Type.Name == EffectType.MAX_SHIELD)
					influence.Power = FloatExtensions.RoundTo(influence.Power / (shieldsDiv * 0.5f), 2);
				else if(influence.Type.Name == EffectType.SHIELD_GAIN)
					influence.Power = FloatExtensions.RoundTo(influence.Power / shieldsDiv, 2);
				else if(influence.Type.Name == EffectType.POWER || influence.Type.Name == EffectType.MAX_POWER)
					influence.Power = FloatExtensions.RoundTo(influence.Power / (delta * 0.5f), 2);
				else if(influence.Type.Name == EffectType.POWER_GEN)
					influence.Power = FloatExtensions.RoundTo(influence.Power / delta, 2);
				else if(influence.Type.Name == EffectType.ARMOR_BASE)
					influence.Power = FloatExtensions.RoundTo(influence.Power / armorDiv, 2);
				else if(influence.Type.Name == EffectType.ARMOR_KINETIC)
					influence.Power = FloatExtensions.RoundTo(influence.Power / armorDiv, 2);
				else if(influence.Type.Name == EffectType.ARMOR_PLASM)
					influence.Power = FloatExtensions.RoundTo(influence.Power / armorDiv, 2);
				else if(influence.Type.Name == EffectType.ARMOR_EXPLOSIVE)
					influence.Power = FloatExtensions.RoundTo(influence.Power / armorDiv, 2);
			}
		);

		// MAX_HULL is read from the computed stats but written to the hull's base stats. With
		// maxHull 300 and delta 2 it becomes 300 / 1.5 = 200.
		float maxHullToSet= maxHull/(delta*0.75f);
		ship.Base.Stats.SetStatValue (EffectType.MAX_HULL, FloatExtensions.RoundTo(maxHullToSet, 2) );
		ship.Base.Stats.SetStatValue (EffectType.ARMOR_BASE, FloatExtensions.RoundTo(armorBase/armorDiv, 2) );
		
		// Forced, so each current subsystem value is set to its new maximum.
		setSubsystemHelath (ship, true);
	}

	public override void DoAttackTargets (ShipViewModel ship)
	{
		base.DoAttackTargets (ship);

		// Empty slots give null items, which OfType drops. Only weapons that have a target fire.
		ship.Base.Slots.Select (slot => slot.Item).OfType<WeaponItemViewModel> ().Where (item => item.Target != null).ForEach (
			(item) => item.Controller.ExecuteCommand (item.Activate)
		);
	}

	public override void BattleStart (ShipViewModel ship)
	{
		base.BattleStart (ship);
		MaximizePropertiesWithFlag (ship, EffectFlag.BATTLE_START_TO_MAX);
	}

	public override void BattleFinish (ShipViewModel ship)
	{
		base.BattleFinish (ship);
		// Battle-start stats are refilled at the end of a battle too. Battle-only statuses are
		// dropped, and dead ships leave their fleet.
		MaximizePropertiesWithFlag (ship, EffectFlag.BATTLE_START_TO_MAX);

		ship.Escaped = false;

		ship.ShipStatuses.Where (status => status.InBattle).ToList().ForEach ((status) => ship.ShipStatuses.Remove (status));

		if (!ship.IsAlive)
			ship.ParentFleet.Ships.Remove (ship);
	}

	public override void QuestStart (ShipViewModel ship)
	{
		base.QuestStart (ship);
		// Quest-start stats are refilled, then IsAlive is recomputed from the refilled values.
		MaximizePropertiesWithFlag (ship, EffectFlag.QUEST_START_TO_MAX);
		ship.ResetIsAlive ();
	}
	
	public override void QuestFinish (ShipViewModel ship)
	{
		base.QuestFinish (ship);

		if (!ship.IsAlive)
			ship.ParentFleet.Ships.Remove (ship);
		else {
			// Survivors keep only their power-mode and overweight statuses, then their quest-start
			// stats are refilled.
			ship.ShipStatuses.Where (
				(status) => 
				status.Status.Trigger != StatusTrigger.STRATEGY
				&& status.Status.Trigger != StatusTrigger.ON_OVERWEIGHT
			).ToList().ForEach ((status) => ship.ShipStatuses.Remove (status));
			
			MaximizePropertiesWithFlag (ship, EffectFlag.QUEST_START_TO_MAX);
		}
	}

	public static void MaximizePropertiesWithFlag(ShipViewModel ship, EffectFlag flag)
	{
		// Each stat with the flag is set to the current value of its LimitProperty.
		ship.ComputedStatuses.Where (status => status.Type.Flags.Contains (flag)).ToList().ForEach ((status) => {
			ship.ComputedStatuses.SetStatValue (status.Type.Name, ship.ComputedStatuses.GetStatValue (status.Type.LimitProperty));
		});
	}
	public override void NextStep (ShipViewModel ship)
	{
		base.NextStep (ship);
		// Turn steps advance only non-battle statuses. Battle statuses advance in NextBattleStep.
		ship.ShipStatuses.Where (status => !status.InBattle).ToList().ForEach ((status) => status.Controller.ExecuteCommand (status.NextStep));

		ship.ComputedStatuses.SpaceGainStats ();
	}

	public override void NextBattleStep (ShipViewModel ship)
	{
		base.NextBattleStep (ship);

		//Reset weapon targets
		ship.GetAllInstalledWeapons().ForEach ((weapon) => weapon.Target = null);

		ship.ComputedStatuses.BattleGainStats ();
		ship.ShipStatuses.Where (status => status.InBattle).ToList().ForEach ((status) => status.Controller.ExecuteCommand (status.NextStep));
	}

	public override void DoDefense (ShipViewModel ship)
	{
		base.DoDefense (ship);

		// The defending status lasts one battle step. BattleGainStats runs right away, after the
		// status's instant effects are applied.
		ActiveStatusViewModel activeStatus = ActiveStatusController.CreateActiveStatus ();
		activeStatus.Status = StatusController.CreateStatusById ("DEFENDING");
		activeStatus.InBattle = true;
		activeStatus.TimeLeft = 1;
		
		applyStatusVariables (ship, activeStatus);
		ship.ComputedStatuses.BattleGainStats ();

		ship.ShipStatuses.Add (activeStatus);
	}

	public override void Escape (ShipViewModel ship)
	{
		base.Escape (ship);
		
		// The escaping status lasts two battle steps.
		ActiveStatusViewModel activeStatus = ActiveStatusController.CreateActiveStatus ();
		activeStatus.Status = StatusController.CreateStatusById ("ESCAPING");
		activeStatus.InBattle = true;
		activeStatus.TimeLeft = 2;
		
		applyStatusVariables (ship, activeStatus);
		ship.ShipStatuses.Add (activeStatus);
	}

	public override void TargetingAiStep (ShipViewModel ship, FleetViewModel OtherFleet)
	{
		base.TargetingAiStep (ship, OtherFleet);

		var attackingWeapons = ship.GetInstalledAttackingWeapons ();
		var supportingWeapons = ship.GetInstalledSupportingWeapons ();
		bool playerFleet = ship.ParentFleet.PlayerControlled;

		// Every weapon starts the step with no target and aims at the hull.
		attackingWeapons.Concat (supportingWeapons).ForEach ((item) => {
			item.Target = null;
			item.SubsystemTarget = EffectType.HULL;
			});

		bool weaponsApplied = false;

		// Support weapons are handled first. If any of them gets a target, weaponsApplied skips
		// the whole attack phase below.
		if (supportingWeapons.Any ()) 
		{
			FleetViewModel alliedFleet= ship.ParentFleet;
			//First, heal shields, since this rarely requires any tactics, just applying recharge is enough
			//Do not check friendly pose here, assume full recharge does work like a charm
			var shieldSupports = supportingWeapons.Where (
				(support) => support.ProjectileEffects.Damage.HasStatValue(EffectType.SHIELD)
			).ToList ();

			if (shieldSupports.Any ()) 
			{
				// Candidates are other active allies whose shield is below
				// AI_MIN_SHIELD_TO_RECHARGE times their maximum. The ship itself is excluded.
				var shipsNeedShields= alliedFleet.Ships.Where(
					(Ship) => Ship.IsActiveInBattle ()
				).Where (
					(alliedShip) =>
					alliedShip != ship
				).Where (
					(alliedShip) =>
					alliedShip.ComputedStatuses.GetStatValue (EffectType.SHIELD) <
					alliedShip.ComputedStatuses.GetStatValue (EffectType.MAX_SHIELD) * Consts.AI_MIN_SHIELD_TO_RECHARGE
				
				).ToList ();

				if (shipsNeedShields.Any()) 
					shieldSupports.ForEach ((item) => {
						if (item.HasEnoughEnergyForFire ()) {
							// Each support weapon with enough energy picks its own random
							// candidate, so two supports may pick the same ally.
							item.Target = shipsNeedShields.OrderBy(x => UnityEngine.Random.value).First ();
							item.SubsystemTarget = EffectType.HULL;
							weaponsApplied = true;
						}
					});
			}
			//Second, heal power, it's only essential for droids
			var powerSupports = supportingWeapons.Where (
				(support) => support.ProjectileEffects.Damage.HasStatValue(EffectType.POWER)
				).ToList ();
			
			if (powerSupports.Any ()) 
			{
				// Same selection as for shields, using POWER against MAX_POWER and
				// AI_MIN_POWER_TO_RECHARGE.
				var shipsNeedRecharge= alliedFleet.Ships.Where(
					(Ship) => Ship.IsActiveInBattle ()
					).Where (
					(alliedShip) =>
					alliedShip != ship
					).Where (
					(alliedShip) =>
					alliedShip.ComputedStatuses.GetStatValue (EffectType.POWER) <
					alliedShip.ComputedStatuses.GetStatValue (EffectType.MAX_POWER) * Consts.AI_MIN_POWER_TO_RECHARGE
					
					).ToList ();

				if (shipsNeedRecharge.Any ()) 
					powerSupports.ForEach ((item) => {
						if (item.HasEnoughEnergyForFire ()) {
							item.Target = shipsNeedRecharge.OrderBy(x => UnityEngine.Random.value).First ();
							item.SubsystemTarget = EffectType.HULL;
							weaponsApplied = true;
						}
					});
			}
		}

		if (attackingWeapons.Any () && !weaponsApplied) 
		{
			//Find tactical targets; those are weapons that can deliver explosives
			EnumerableExtensions.ForEach (OtherFleet.Ships, (x) => x.TempBattleTargetedSubsystem = EffectType.HULL);
			EnumerableExtensions.ForEach (ship.ParentFleet.Ships, (x) => x.TempBattleTargetedSubsystem = EffectType.HULL);

			var explosiveWeapons = attackingWeapons.Where (
				(weapon) => weapon.ProjectileEffects.Damage.HasStatValue( EffectType.EXPLOSIVE)
			).ToList ();


			//so far the tactic is very simple: try to hit known shieldships with lasers, and enemies with explosives
			if(explosiveWeapons.Any())
			{
				// If any explosive weapon is installed, every attacking weapon targets here, not
				// only the explosive ones. Take(1) keeps only the strongest hittable enemy, so the
				// random ordering after it has no choice to make.
				attackingWeapons.ForEach ((item) => {
					if(item.HasEnoughEnergyForFire())
					{
						var targetShip= OtherFleet.Ships.Where(
							(otherShip) => otherShip.IsActiveInBattle()
						).Where (
							(otherShip) => item.CanHitEnemyShip(otherShip)
						).OrderByDescending (Ship => Ship.MilitaryPower).Take(1).OrderBy ((x) => UnityEngine.Random.value).FirstOrDefault ();
						
						
						SelectAttackSubsystem(targetShip, ship, item, 0.5f, ship.ParentFleet.PlayerControlled);

						item.Target = targetShip;
						if(targetShip != null) item.SubsystemTarget = targetShip.TempBattleTargetedSubsystem;
						
						item.CheckTargetWeaponIntegrity();
					}
				});
			}

			//Store laser-capable targets
			var laserWeapons= attackingWeapons.Where (
				(weapon) => weapon.ProjectileEffects.Damage.HasStatValue( EffectType.LASER)
			).ToList ();

			if(laserWeapons.Any())
			{
				// Up to three active enemies with shields that are still targeted on the hull,
				// ordered by shield strength.
				var shipsWithShields = OtherFleet.Ships.Where(
					(otherShip) => otherShip.IsActiveInBattle()
				).Where (
					(otherShip) => otherShip.TempBattleTargetedSubsystem == EffectType.HULL
				).Where(
					(otherShip) => otherShip.ComputedStatuses.GetStatValue(EffectType.SHIELD) > 0
				).OrderByDescending (
					(otherShip) => otherShip.ComputedStatuses.GetStatValue(EffectType.SHIELD)
				).Take (3).ToList ();

				if (shipsWithShields.Any ()) {
					laserWeapons.ForEach ((weapon) => {
						if (weapon.HasEnoughEnergyForFire ()) {
							// This overrides any target given in the pass above. A laser that can
							// hit none of these ships is left without a target.
							weapon.Target = shipsWithShields.Where (
								(otherShip) => weapon.CanHitEnemyShip (otherShip)).OrderByDescending (x => UnityEngine.Random.value).FirstOrDefault ();

							weapon.SubsystemTarget = EffectType.HULL;
						}
					});
				}
			}

			//Anything that hasn't been targeted and has the list, attack  
			var untargetedWeapons= attackingWeapons.Where (
				(weapon) => weapon.Target == null
			).ToList ();

			if(untargetedWeapons.Any())
			{
				untargetedWeapons.ForEach ((item) =>
				{
					if(item.HasEnoughEnergyForFire())
					{
						var targetShip= OtherFleet.Ships.Where(
							(otherShip) => otherShip.IsActiveInBattle()
						).Where (
							(otherShip) => item.CanHitEnemyShip(otherShip)
						).OrderByDescending (Ship => Ship.MilitaryPower).Take(!playerFleet?UnityEngine.Random.Range(1, 3):1).OrderBy ((x) => UnityEngine.Random.value).FirstOrDefault ();
						 
						
						SelectAttackSubsystem(targetShip, ship, item, 0.2f, ship.ParentFleet.PlayerControlled);
						
						item.Target = targetShip;
						if(targetShip != null) item.SubsystemTarget = targetShip.TempBattleTargetedSubsystem;
						
						item.CheckTargetWeaponIntegrity();
					}
				});

			}

			float power= ship.ComputedStatuses.GetStatValue (EffectType.POWER);
			float maxPower= ship.ComputedStatuses.GetStatValue (EffectType.MAX_POWER);

			if (maxPower > 0) {
				float percentPower= power / maxPower;

				// Saves power: if at most one untargeted or laser weapon has a target, power is
				// under 30% (for example 20 of 100), and a coin flip succeeds, those weapons stand
				// down. Weapons targeted only in the explosive pass keep their targets.
				if (untargetedWeapons.Concat (laserWeapons).Count (x => x.Target != null) <= 1 && UnityEngine.Random.value < 0.5f && percentPower < 0.3f)
					untargetedWeapons.Concat (laserWeapons).ForEach ((x) => {
						x.Target = null;
						x.SubsystemTarget = EffectType.HULL;
					});
			}
		}
	}

	private void SelectAttackSubsystem(ShipViewModel targetShip, ShipViewModel attackingShip, WeaponItemViewModel weapon, float attackOfSubsystemChance, bool playerFleet)
	{
		if (targetShip != null) {

			// Player fleets aim at the armor subsystem when the weapon's average damage is below
			// the sum of the target's base, kinetic and plasm armor and the target's SUB_ARMOR is
			// above zero.
			if (playerFleet) {
				//defend ships from wusses shipsalso!
				float allPlates = targetShip.ComputedStatuses.GetStatValue (EffectType.ARMOR_BASE) + targetShip.ComputedStatuses.GetStatValue (EffectType.ARMOR_KINETIC) + targetShip.ComputedStatuses.GetStatValue (EffectType.ARMOR_PLASM);

				bool hasArmorDown = targetShip.ComputedStatuses.GetStatValue (EffectType.SUB_ARMOR) > 0;
			
				float weaponDamage = weapon.ProjectileEffects.Damage.Select (effect => effect.Power).DefaultIfEmpty (0.0f).Average ();

				if (weaponDamage < allPlates) {
					if (hasArmorDown)
						targetShip.TempBattleTargetedSubsystem = EffectType.SUB_ARMOR;
				}
			}


			// If the ship is still aimed at the hull, then with the given chance one of its
			// subsystems above zero is chosen at random.
			if (targetShip.TempBattleTargetedSubsystem == EffectType.HULL && UnityEngine.Random.value < attackOfSubsystemChance) {

				//select the subsystem the ship has alive
				
				var targetsAll = new List<EffectType> () {EffectType.SUB_ARMOR, EffectType.SUB_COMMAND ,EffectType.SUB_ENGINE ,EffectType.SUB_SHIELD ,EffectType.SUB_WEAPONS};
				
				var possibleTargets = targetsAll.Where(sub => targetShip.ComputedStatuses.GetStatValue(sub) > 0).ToList();

				if(possibleTargets.Count > 0)
				{
					var selectedTarget= possibleTargets.OrderBy(x => UnityEngine.Random.value).First();

					targetShip.TempBattleTargetedSubsystem = selectedTarget;
				}
			}
		}
	}

	public override void ApplyProjectileEffect (ShipViewModel ship, DamageEffect arg)
	{
		base.ApplyProjectileEffect (ship, arg);

		DamageEffect appliedDamage = new DamageEffect ();
		appliedDamage.Location = arg.Location;

		// Projectiles that carry only HULL, SHIELD or POWER effects skip the evasion roll. An
		// evaded shot publishes an empty applied-damage record.
		if (!arg.Damage.Select (effect => effect.Type.Name).All (
			(effect) => effect == EffectType.HULL || effect == EffectType.SHIELD || effect == EffectType.POWER)) 
		{
			float evasion= ship.ComputedStatuses.GetStatValue (EffectType.EVASION);
			float accuracy= arg.SubStats.GetStatValue (EffectType.ACCURACY);
			
			if (isProjectileEvaded (evasion, accuracy, arg.TargetSubsystem)) {
				ship.DamageAppliedTrigger = appliedDamage;
				return;
			}
		}

		float armorBase= ship.ComputedStatuses.GetStatValue (EffectType.ARMOR_BASE);
		
		
		// Each damage type uses its own numbers, in this order: armor used, share that goes past
		// shields, shield multiplier. Kinetic uses base plus kinetic armor, 0.2, 0.7. Plasm uses
		// base plus plasm armor, 0.1, 0.8. Explosive uses base plus explosive armor, 0.4, 0.2.
		// Laser uses base armor only, 0, 1.5.
		arg.Damage.ForEach ((effect) => {
			float power= effect.Power;

			switch(effect.Type.Name)
			{
			case EffectType.KINETIC:
				float kineticArmorPlus= ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_KINETIC);
				ApplySimpleDamage(ship, power, armorBase + kineticArmorPlus, 0.2f, 0.7f, 1.0f, appliedDamage, arg.TargetSubsystem);
				break;
			case EffectType.PLASM:
				float plasmArmorPlus= ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_PLASM);
				ApplySimpleDamage(ship, power, armorBase + plasmArmorPlus, 0.1f, 0.8f, 1.0f, appliedDamage, arg.TargetSubsystem);
				break;
			case EffectType.EXPLOSIVE:
				float explosiveArmorPlus= ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_EXPLOSIVE);
				ApplySimpleDamage(ship, power, armorBase + explosiveArmorPlus, 0.4f, 0.2f, 1.0f, appliedDamage, arg.TargetSubsystem);
				break;
			case EffectType.LASER:
				ApplySimpleDamage(ship, power, armorBase,  0.0f, 1.5f, 1.0f, appliedDamage, arg.TargetSubsystem);
				break;
			case EffectType.SHIELD:
			case EffectType.POWER:
				// Shield and power effects are added straight to the stat and are not reduced by
				// armor.
				ship.ComputedStatuses.ChangeStatValue(effect.Type.Name, effect.Power);
				appliedDamage.Damage.Add(new ItemEffect(effect.Type.Name, effect.Power));
					break;
			}
		});



		if (arg.Status != null && UnityEngine.Random.value < arg.Chance) {
			StatusViewModel status= arg.Status;
			// If the ship already has a status with the same NameKey, its time is extended to the
			// longer of the two durations instead of adding a duplicate.
			if(ship.ShipStatuses.Select(item => item.Status.NameKey).Any(name => name == status.NameKey))
			{
				//extend
				var currentStatus= ship.ShipStatuses.First(item => item.Status.NameKey == status.NameKey);
				currentStatus.TimeLeft =Mathf.Max(currentStatus.TimeLeft, arg.Time);
				
			}else
			{
				ActiveStatusViewModel activeStatus = ActiveStatusController.CreateActiveStatus ();
				activeStatus.Status = status;
				activeStatus.InBattle = true;
				activeStatus.TimeLeft = arg.Time;
				
				applyStatusVariables (ship, activeStatus);
				ship.ShipStatuses.Add (activeStatus);
			}
		} else ship.DamageAppliedTrigger = appliedDamage;
	}

	/// <summary>
	/// While shields are up, the shield takes power × shieldsPower, reduced to 20% when a subsystem
	/// is targeted. A fixed share of power (doubled for subsystems) still goes on to the armor
	/// calculation. Example, kinetic with power 10 at the hull: shield takes 7 and 2 goes on.
	/// </summary>
	private void ApplySimpleDamage(ShipViewModel ship, float power, float armor, float maxSuccessDamage, float shieldsPower, float hullPower, DamageEffect effect, EffectType subsystemTarget)
	{		
		float shield= ship.ComputedStatuses.GetStatValue (EffectType.SHIELD);

		if (shield > 0) 
		{
			float shieldsMult= subsystemTarget == EffectType.HULL? 1.0f : 0.2f;
			float shieldDamage= power*shieldsPower*shieldsMult;

			// A hit that uses up the rest of the shield adds the shields-down battle status.
			if(shieldDamage >= shield)
				updateStatusTrigger (ship, StatusTrigger.ON_SHIELDS_DOWN, true);

			effect.Damage.Add(new ItemEffect(EffectType.SHIELD, -shieldDamage));
			ship.ComputedStatuses.ChangeStatValue (EffectType.SHIELD, -shieldDamage);
			if(shieldDamage > 0)
			{
				// The morale loss is the shield damage's share of MAX_SHIELD times
				// SHIELD_DAMAGE_MORALE_INFLUENCE.
				float moraleDrop= shieldDamage / ship.ComputedStatuses.GetStatValue (EffectType.MAX_SHIELD) * Consts.SHIELD_DAMAGE_MORALE_INFLUENCE;
				ship.ComputedStatuses.ChangeStatValue (EffectType.MORALE, -moraleDrop);
			}

			float unblockedDamage= power*maxSuccessDamage*(subsystemTarget == EffectType.HULL? 1.0f : 2.0f);
			CalculateHullDamage(ship, unblockedDamage, armor, hullPower, effect, subsystemTarget);

		} else CalculateHullDamage(ship, power, armor, hullPower, effect, subsystemTarget); 
	}

	private void CalculateHullDamage(ShipViewModel ship, float power, float armor, float hullPower, DamageEffect effect, EffectType subsystemTarget)
	{
		
		// Absorption is armor divided by power, capped at 1, then scaled for subsystem targets.
		// Example: power 2 and armor 1 give 0.5, so damage is 2 × (1 - 0.49) = 1.02. With armor at
		// or above power, 2% still gets through.
		float armorAbsorption= Mathf.Min(armor/power, 1f);

		if (subsystemTarget == EffectType.SUB_ARMOR)
			armorAbsorption *= Consts.SUBSYSTEM_ARMOR_MULT;
		else if (subsystemTarget != EffectType.HULL)
			armorAbsorption *= Consts.SUBSYSTEM_OTHER_ARMOR_MULT;
		

		//no way can you penetrate full armor
		float hullDamage= (power-power*armorAbsorption*0.98f)*hullPower;
		if (hullDamage > 0) 
		{
			if (subsystemTarget == EffectType.HULL) 
			{
				// Hull hits lower morale by their share of MAX_HULL. Command hits lower it by
				// their share of SUB_COMMAND_MAX with a separate factor. Other subsystems leave
				// morale as it is.
				float moraleDrop= hullDamage / ship.ComputedStatuses.GetStatValue (EffectType.MAX_HULL) * Consts.DAMAGE_MORALE_INFLUENCE;
				ship.ComputedStatuses.ChangeStatValue (EffectType.MORALE, -moraleDrop);
			}else if(subsystemTarget == EffectType.SUB_COMMAND)
			{
				float moraleDrop= hullDamage / ship.ComputedStatuses.GetStatValue (EffectType.SUB_COMMAND_MAX) * Consts.DAMAGE_MORALE_INFLUENCE_COMMAND;
				ship.ComputedStatuses.ChangeStatValue (EffectType.MORALE, -moraleDrop);
			}
		}
		
		// The damage is subtracted from whichever stat is targeted, either the hull or a
		// subsystem's current value.
		effect.Damage.Add(new ItemEffect(subsystemTarget, -hullDamage));
		ship.ComputedStatuses.ChangeStatValue (subsystemTarget, -hullDamage);
	}

	private bool isProjectileEvaded(float evasion, float accuracy, EffectType sybsystem)
	{
		// Evasion at or below 0.01 never evades. Otherwise, accuracy at or below 0.01 is always
		// evaded.
		if (evasion <= 0.01f)
			return false;
		if (accuracy <= 0.01f)
			return true;

		if (sybsystem != EffectType.HULL)
			evasion *= Consts.SUBSYSTEM_EVASION_MULT;


		// The hit chance is half the clamped ratio, so it ranges from 0.05 to 1. Example: accuracy
		// 20 against evasion 60 gives ratio 0.5 and chance 0.25, so 75% of rolls evade.
		float ratio= Mathf.Clamp (accuracy * 1.5f / evasion, 0.1f, 2f);
		float chance= Mathf.Clamp (ratio * 0.5f, 0.01f, 1.0f);
		
		return UnityEngine.Random.Range (0f, 1f) >= chance;
	}

	private void applyStatusVariables(ShipViewModel ship, ActiveStatusViewModel status)
	{
		applyStatusVariables (ship, status.Status);
	}

	private void applyStatusVariables(ShipViewModel ship, StatusViewModel status)
	{
		// Only the status's instant effects are applied here, once, as it is added.
		ship.ComputedStatuses.ApplyVarStats (status.GetInstantEffects ());
	}
}
