/*
 * Builds fleets and carries out the commands a fleet receives in a strategy game. Enemy fleets are
 * filled from a point budget, and player fleets start from prebuilt hulls. The overrides then
 * handle ship construction, probing, raiding, capturing and abandoning planets, statuses,
 * research, movement and the per-turn step. Each override calls its base method first, edits the
 * FleetViewModel, and chains further commands through ExecuteCommand, so one command often
 * cascades into UpdateFleetVariables, fleet ConfigurationChanged and every ship's
 * ConfigurationChanged. For player fleets, fuel, probes and troopers live on the alive ships and
 * are summed into fleet stats, so changes to them go through ConsumeFleetVariable, which spreads
 * them across those ships.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Analytics;

public class FleetController : FleetControllerBase
{
	/// <summary>
	/// Used by UpdateResearches to create the building entries that researched techs make
	/// available.
	/// </summary>
	[Inject]
	public PlanetaryBuildingController planetaryBuildingController;

	/// <summary>
	/// Used by UpdateResearches to create researched item entries and by LootByOtherFleet to
	/// generate dropped items.
	/// </summary>
	[Inject]
	public InventoryManagerController inventoryManagerController;

	#region fleets and ships generation

	/// <summary>
	/// Splits points into per-role budgets chosen by the PlanetForces type, then calls TryToAddShip
	/// in a fixed order. Each call divides its role budget by preferredCount to get one ship's
	/// target. Example: MILITARY with 1000 points and shipsCount 2 gives CQC targets of 500/2=250,
	/// BALANCE 350/2=175 and SUPPORT 150/1=150. A type with no branch here (for example NONE)
	/// yields a fleet with no ships.
	/// </summary>
	public FleetViewModel CreateFactionFleet(FleetPosition location, FactionViewModel faction, PlanetForces type, int points)
	{
		var fleet = CreateFleet();
		// Carries the rounded share of every failed TryToAddShip into the next call, so a budget
		// that bought no ship is not lost.
		int unusedPoints = 0;

		// Runs before any ship is added, because TryToAddShip reads
		// fleet.ParentGameRootManager.Difficulty for enemy fleets.
		PopulateFleetBase(fleet, location, faction);

		if (type == PlanetForces.MILITARY)
		{
			float CQCpoints = points * 0.5f;
			float BALANCEpoints = points * 0.35f;
			float SUPPORTpoints = points * 0.15f;

			int shipsCount = UnityEngine.Random.Range(1, 3);
			TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			if (shipsCount >= 2) TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 2, BALANCEpoints, ref unusedPoints);
			if (shipsCount >= 3) TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 2, BALANCEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 1, SUPPORTpoints, ref unusedPoints);
		}
		else if (type == PlanetForces.PIRATE)
		{
			float CQCpoints = points * 0.6f;
			float BALANCEpoints = points * 0.2f;
			float SUPPORTpoints = points * 0.2f;

			int shipsCount = UnityEngine.Random.Range(2, 4);
			TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			if (shipsCount >= 2) TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			if (shipsCount >= 3) TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 1, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 1, BALANCEpoints, ref unusedPoints);
			if (shipsCount >= 4) TryToAddShip(fleet, ref points, "CQC", shipsCount, CQCpoints, ref unusedPoints);
		}
		else if (type == PlanetForces.SCOUT)
		{
			float BALANCEpoints = points * 0.7f;
			float TRADEpoints = points * 0.3f;

			// Every call here uses preferredCount 3, so each ship targets a third of its role
			// budget: with 900 points each TRADE_GUARD gets 90 and each BALANCE 210.
			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 3, BALANCEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 3, BALANCEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 3, BALANCEpoints, ref unusedPoints);
		}
		else if (type == PlanetForces.TREASURE)
		{
			float SUPPORTpoints = points * 0.4f;
			float TRADEpoints = points * 0.6f;

			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 3, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 3, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "TRADE_GUARD", 3, TRADEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 3, SUPPORTpoints, ref unusedPoints);
		}
		else if (type == PlanetForces.FLAGMAN)
		{
			float SUPPORTpoints = points * 0.3f;
			float FLAGMANpoints = points * 0.7f;

			// The single FLAGMAN call gets the whole 70% share. The BALANCE call and both SUPPORT
			// calls each target a third of the 30% budget: with 1000 points that is 700 for the
			// flagman and 100 for each of the others.
			TryToAddShip(fleet, ref points, "FLAGMAN", 1, FLAGMANpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 3, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 3, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 3, SUPPORTpoints, ref unusedPoints);
		}
		else if (type == PlanetForces.FLAGMAN_EMPRESS)
		{
			float CQCpoints = points * 0.5f;
			float BALANCEpoints = points * 0.2f;
			float SUPPORTpoints = points * 0.2f;
			float FLAGMANpoints = points * 0.1f;

			// With 1000 points the targets traced through these calls are 500 for FLAGMAN, 100 for
			// each CQC, 200 for BALANCE and 100 for SUPPORT.
			TryToAddShip(fleet, ref points, "FLAGMAN", 1, CQCpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "CQC", 2, BALANCEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "CQC", 2, BALANCEpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 1, SUPPORTpoints, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 1, FLAGMANpoints, ref unusedPoints);
		}


		fleet.ResetIsActive();
		return fleet;
	}

	/// <summary>
	/// Tries to create one ship tagged with a role. The ship's target is its share of the role
	/// budget plus any leftover from earlier failures. The running total in points is passed by
	/// reference into ShipController.CreateShip. On success the leftover resets to zero; on failure
	/// the share is added to the leftover.
	/// </summary>
	public void TryToAddShip(FleetViewModel fleet, ref int points, string tag, int preferredCount, float pointsLimit, ref int pointsLeftUnused)
	{
		float potentialPointsLimit = pointsLimit / preferredCount;

		// Example: pointsLimit 500, preferredCount 2 and pointsLeftUnused 150 give
		// RoundToInt(250+150) = 400 as the target.
		var ship = ShipController.CreateShip(ref points, tag, fleet, Mathf.RoundToInt(potentialPointsLimit + pointsLeftUnused));
		if (ship != null)
		{
			pointsLeftUnused = 0;

			// enemy fleet
			if (!fleet.PlayerControlled)
			{
				// The overrides below apply only to AI fleets and scale with the difficulty's
				// EnemyPowerMult.
				float difficultyEnemyMult = fleet.ParentGameRootManager.Difficulty.EnemyPowerMult;

				// Both powers get a floor of 300: a share of 250 at multiplier 1.0 becomes 300,
				// and at multiplier 2.0 becomes 500.
				ship.Controller.ExecuteCommand(ship.OverrideMilitaryPower, Mathf.Max(300, potentialPointsLimit * difficultyEnemyMult));
				ship.Controller.ExecuteCommand(ship.OverrideDefensePower, Mathf.Max(300, potentialPointsLimit * difficultyEnemyMult));

				// The armor multiplier is max(mult/2, 1), so armor only grows when EnemyPowerMult
				// is above 2. At 3.0 it rises by 1.5 times. The value is written to both the base
				// stats and the computed statuses so the two agree.
				var value = ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_BASE) * Mathf.Max(difficultyEnemyMult / 2, 1);
				ship.Base.Stats.SetStatValue(EffectType.ARMOR_BASE, value);
				ship.ComputedStatuses.SetStatValue(EffectType.ARMOR_BASE, value);

				ship.Base.Modifiers.Clear();
			}

			// Runs after the enemy overrides and the modifier clearing, so the recomputed
			// configuration includes them. The two maximize calls follow so they fill to the
			// recomputed limits.
			ship.Controller.ExecuteCommand(ship.ConfigurationChanged);

			ShipController.MaximizePropertiesWithFlag(ship, EffectFlag.BATTLE_START_TO_MAX);
			ShipController.MaximizePropertiesWithFlag(ship, EffectFlag.QUEST_START_TO_MAX);

			fleet.Ships.Add(ship);
		}
		else
		{
			// A failed share carries forward: a 250 share that bought nothing raises the next
			// call's target by 250.
			pointsLeftUnused += Mathf.RoundToInt(potentialPointsLimit);
		}
	}

	/// <summary>
	/// Builds a fleet from prebuilt hulls: five ships plus fixed resources in DEMO_MODE, two ships
	/// normally, or six point-budget ships under STORY_DEBUG_MODE. PlayerControlled is set before
	/// PopulateFleetBase because JumpToSystem reads it.
	/// </summary>
	public FleetViewModel CreateRandomFleet(FleetPosition location, FactionViewModel faction, bool player)
	{
		var fleet = CreateFleet();
		fleet.PlayerControlled = player;

		PopulateFleetBase(fleet, location, faction);
		// Overwrites the enemy name that PopulateFleetBase assigns.
		fleet.Name = "FLEET_NAME_PLAYER";

		if (Consts.DEMO_MODE)
		{
			for (int i = 0; i < 3; i++)
			{
				// Each prebuilt ship is linked to the fleet, given its hull, marked populated and
				// reconfigured before it joins fleet.Ships.
				var ship = ShipController.CreateShip();
				ship.ParentFleet = fleet;
				var hull = ShipHullController.CreatePrebuiltShipHull("PLAYER_PRE", ship);
				ship.Base = hull;
				ship.SetPopulated(true);
				ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
				fleet.Ships.Add(ship);
			}

			for (int i = 0; i < 2; i++)
			{
				var ship = ShipController.CreateShip();
				ship.ParentFleet = fleet;
				var hull = ShipHullController.CreatePrebuiltShipHull("EXPERIMENT", ship);
				ship.Base = hull;
				ship.SetPopulated(true);
				ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
				fleet.Ships.Add(ship);
			}

			// These values replace whatever resource stats the fleet held at this point.
			fleet.Stats.SetStatValue(EffectType.METAL, 1500);
			fleet.Stats.SetStatValue(EffectType.CRYSTALS, 1000);
			fleet.Stats.SetStatValue(EffectType.ARTIFACTS, 500);
			fleet.Stats.SetStatValue(EffectType.RESEARCH, 2000);
		}
		else if (!Consts.STORY_DEBUG_MODE)
		{
			for (int i = 0; i < 2; i++)
			{
				var ship = ShipController.CreateShip();
				ship.ParentFleet = fleet;
				var hull = ShipHullController.CreatePrebuiltShipHull("PLAYER_PRE", ship);
				ship.Base = hull;
				ship.SetPopulated(true);
				ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
				fleet.Ships.Add(ship);
			}
		}
		else
		{
			// Every call uses preferredCount 1, so each of the six ships targets the full 8000 and
			// draws on a shared 50000 pool.
			int points = 50000;
			int unusedPoints = 0;
			TryToAddShip(fleet, ref points, "CQC", 1, 8000.0f, ref unusedPoints);
			TryToAddShip(fleet, ref points, "CQC", 1, 8000.0f, ref unusedPoints);
			TryToAddShip(fleet, ref points, "CQC", 1, 8000.0f, ref unusedPoints);
			TryToAddShip(fleet, ref points, "BALANCE", 1, 8000.0f, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 1, 8000.0f, ref unusedPoints);
			TryToAddShip(fleet, ref points, "SUPPORT", 1, 8000.0f, ref unusedPoints);
		}

		fleet.ResetIsActive();

		return fleet;
	}

	/// <summary>
	/// Sets the owner, faction, default name and starting position, then jumps into the location's
	/// system and enters orbit when the location has a body. LastStepPosition and CurrentPosition
	/// start as the same object. Because the fleet is already in that system, JumpToSystem keeps
	/// the position rather than moving it to a jump point.
	/// </summary>
	private void PopulateFleetBase(FleetViewModel fleet, FleetPosition location, FactionViewModel faction)
	{
		fleet.ParentGameRootManager = GameRootManager;
		fleet.Faction = faction;
		fleet.Name = "FLEET_NAME_ENEMY";

		fleet.LastStepPosition = location;
		fleet.CurrentPosition = fleet.LastStepPosition;

		ExecuteCommand(fleet.JumpToSystem, location.StellarSystem);
		if (fleet.CurrentPosition.ExplorableBody != null)
			ExecuteCommand(fleet.EnterOrbit, fleet.CurrentPosition.ExplorableBody);
	}

	#endregion

	#region fleet commands

	/// <summary>
	/// Sets every FLEET_STAT to zero, then gives the starting resources and seeds techs. Techs up
	/// to Consts.TECH_LEVEL are marked researched and locked, and UpdateResearches then derives
	/// inventory, buildings and locks from them. The two subscriptions reconfigure every ship
	/// whenever fleet statuses or the ship list change, and DisposeWith ties them to the fleet's
	/// lifetime.
	/// </summary>
	public override void InitializeFleet(FleetViewModel fleet)
	{
		// base
		EffectDesc.Get(EffectFlag.FLEET_STAT).ForEach(shipDesc => fleet.Stats.SetStatValue(shipDesc.Name, 0.0f));

		// initial resources
		if (!Consts.STORY_DEBUG_MODE)
		{
			fleet.Stats.SetStatValue(EffectType.METAL, 750);
			fleet.Stats.SetStatValue(EffectType.CRYSTALS, 500);
			fleet.Stats.SetStatValue(EffectType.ARTIFACTS, 100);
			fleet.Stats.SetStatValue(EffectType.RESEARCH, 500);
		}
		else
		{
			fleet.Stats.SetStatValue(EffectType.METAL, 50000000);
			fleet.Stats.SetStatValue(EffectType.CRYSTALS, 50000000);
			fleet.Stats.SetStatValue(EffectType.ARTIFACTS, 50000000);
			fleet.Stats.SetStatValue(EffectType.RESEARCH, 50000000);
		}

		// techs
		fleet.Techs.AddRange(ResearchableTechController.InitializeResearchableTechs());
		// Example: with TECH_LEVEL 1, techs of level 0 and 1 start researched and locked, and
		// higher ones are left for UpdateResearches to lock or unlock.
		fleet.Techs.Where(tech => tech.Level <= Consts.TECH_LEVEL).ForEach(tech =>
		{
			tech.IsResearched = true;
			tech.IsLocked = true;
		});
		ExecuteCommand(fleet.UpdateResearches);
		fleet.Statuses.Subscribe(x => fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged))).DisposeWith(fleet);
		fleet.Ships.Subscribe(x => fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged))).DisposeWith(fleet);
	}


	/// <summary>
	/// Subtracts the hull's crafting price from fleet stats, then creates the ship and adds it.
	/// Player fleets report an achievement and an analytics event whose resource fields are read
	/// after the price was taken.
	/// </summary>
	public override void ConstructShip(FleetViewModel fleet, ShipHullViewModel arg)
	{
		base.ConstructShip(fleet, arg);

		// spending resources
		fleet.Stats.SubstractStats(arg.CraftingPrice);

		var ship = ShipController.CreateShip(fleet, arg);
		fleet.Ships.Add(ship);

		if (fleet.PlayerControlled)
		{
			AchievementsManager.ReportAchievement("achievement_raising_power");
			string eventName = "SHIP_CONSTRUCTED";
			Dictionary<string, object> eventArgs = new Dictionary<string, object>();
			eventArgs.Add("SHIP_NAME", arg.NameKey);
			eventArgs.Add("CONFIGURATION_KEY", arg.ConfigurationNameKey);
			eventArgs.Add("FLEET_POWER", fleet.FleetPower);
			eventArgs.Add("FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL));
			eventArgs.Add("FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS));
			eventArgs.Add("FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS));
			eventArgs.Add("FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH));
			Analytics.CustomEvent(eventName, eventArgs);
		}

		// Recomputes fleet stats after the new ship has joined.
		ExecuteCommand(fleet.ConfigurationChanged);
		fleet.ResetIsActive();
	}

	/// <summary>
	/// For player fleets, FUEL, PROBES and TROOPERS are overwritten with the sum over alive ships.
	/// Dead ships count for nothing, and other fleets keep the values set by the base method.
	/// </summary>
	public override void UpdateFleetVariables(FleetViewModel fleet)
	{
		// updating total values
		base.UpdateFleetVariables(fleet);

		// planet owning player specific
		if (fleet.PlayerControlled)
		{
			var singleEffects = new EffectType[] { EffectType.FUEL, EffectType.PROBES, EffectType.TROOPERS };
			singleEffects.ForEach(effect =>
			{
				float total = fleet.Ships.Where(ship => ship.IsAlive).Sum(ship => ship.ComputedStatuses.GetStatValue(effect));
				fleet.Stats.SetStatValue(effect, total);
			});
		}
	}

	/// <summary>
	/// Applies a delta to a ship-held stat by rescaling each alive ship in proportion to its share.
	/// Example: ships with 30 and 10 fuel and a delta of -8 give a total of 40 and a new total of
	/// 32. The shares are 0.75 and 0.25, so the ships end with 24 and 8. The new total never drops
	/// below 0.
	/// </summary>
	public override void ConsumeFleetVariable(FleetViewModel fleet, ItemEffect arg)
	{
		base.ConsumeFleetVariable(fleet, arg);

		var name = arg.Type.Name;
		float delta = arg.Power;

		// get current sum
		var total = fleet.Ships.Where(ship => ship.IsAlive).Select(ship => ship.ComputedStatuses.GetStatValue(name)).DefaultIfEmpty(0.0f).Sum();

		// skip if nothing to do
		if (Math.Abs(total) < 0.00001f) return;

		// calculate new total
		var newTotal = Mathf.Max(total + delta, 0);

		// update acording to shares
		fleet.Ships.Where(ship => ship.IsAlive).ForEach(ship =>
		{
			// The early return when the total is near zero also keeps this division from dividing
			// by zero.
			var share = ship.ComputedStatuses.GetStatValue(name) / total;
			ship.ComputedStatuses.SetStatValue(name, newTotal * share);
		});

		// update summary
		ExecuteCommand(fleet.UpdateFleetVariables);
	}

	/// <summary>
	/// arg sets how deep the probe goes. The chance of success is 0.95-0.5*arg, so arg 0.5 succeeds
	/// 70% of the time and arg 1.0 succeeds 45%. On success, PROBED resources are scaled by a depth
	/// factor and moved from the planet to the fleet. Either outcome logs a journal entry and
	/// spends a probe.
	/// </summary>
	public override void ProbePlanet(FleetViewModel fleet, float arg)
	{
		base.ProbePlanet(fleet, arg);

		float successRate = (0.95f - 0.5f * arg);
		if (UnityEngine.Random.value < successRate)
		{
			var planet = fleet.CurrentPosition.ExplorableBody;

			// randomly reduce resources from planet and add it to fleet
			var effects = planet.Resources.Where(res => res.Type.Flags.Contains(EffectFlag.PROBED)).ToList();

			// Example: arg 1.0 gives a factor between 0.86 and 1.0, and arg 0 always gives 0.3.
			var gainDeepness = 0.3f + 0.7f * arg * UnityEngine.Random.Range(0.8f, 1.0f);
			// The planet's own ItemEffect objects are scaled in place. The same objects are then
			// added to the fleet, listed as journal gains and removed from the planet.
			effects.ForEach(x => x.Power *= gainDeepness);

			// Fleet-only stats go straight into fleet stats. Stats that also carry SHIP_STAT are
			// split among ships in the next step.
			var fleetEffects = effects.Where(effect => effect.Type.Flags.Contains(EffectFlag.FLEET_STAT) && !effect.Type.Flags.Contains(EffectFlag.SHIP_STAT)).ToArray();
			fleet.Stats.AddStats(fleetEffects);

			var shipEffects = effects.Where(effect => effect.Type.Flags.Contains(EffectFlag.FLEET_STAT) && effect.Type.Flags.Contains(EffectFlag.SHIP_STAT)).ToArray();
			shipEffects.ForEach(gainedEffect =>
			{
				// Free space is each ship's LimitProperty value minus its current value, counting
				// only positive gaps. If no ship has room, this effect adds nothing to any ship.
				float totalSumOfFreeSpace = fleet.Ships.Select(ship => ship.ComputedStatuses.GetStatValue(gainedEffect.Type.LimitProperty) - ship.ComputedStatuses.GetStatValue(gainedEffect.Type.Name)).Where(size => size > 0).DefaultIfEmpty(0.0f).Sum();
				if (totalSumOfFreeSpace > 0.0f)
				{
					fleet.Ships.ForEach(ship =>
					{
						float deltaFree = (ship.ComputedStatuses.GetStatValue(gainedEffect.Type.LimitProperty) - ship.ComputedStatuses.GetStatValue(gainedEffect.Type.Name));
						if (deltaFree > 0)
						{
							// Example: free spaces of 20 and 60 and a gain of 40 give shares of
							// 0.25 and 0.75, so the ships receive 10 and 30.
							float deltaShare = deltaFree / totalSumOfFreeSpace;

							ship.ComputedStatuses.ChangeStatValue(gainedEffect.Type.Name, deltaShare * gainedEffect.Power);
						}
					});
				}
			});

			effects.ForEach(x => planet.Resources.Remove(x));

			var entry = new JournalEntry();
			entry.Date = fleet.ParentGameRootManager.Date.Clone();
			entry.Name = "JOURNAL_PROBING_SUCCESSFUL";
			entry.Description = "JOURNAL_PROBING_SUCCESSFUL_DESC";
			entry.Visualizable = true;
			entry.Gains = new List<ItemEffect>();
			entry.Gains.AddRange(effects);
			entry.Loses = new List<ItemEffect>();
			entry.Loses.Add(new ItemEffect(EffectType.PROBES, -1.0f));

			// Spreads the one-probe cost across alive ships and refreshes the fleet sums.
			ExecuteCommand(fleet.ConsumeFleetVariable, new ItemEffect(EffectType.PROBES, -1.0f));
			fleet.Journal.Add(entry);

			AchievementsManager.ReportAchievement("achievement_miner");
		}
		else
		{
			// A failed probe takes no resources from the planet but is still recorded with a probe
			// cost.
			var entry = new JournalEntry();
			entry.Date = fleet.ParentGameRootManager.Date.Clone();
			entry.Name = "JOURNAL_PROBING_FAILED";
			entry.Description = "JOURNAL_PROBING_FAILED_DESC";
			entry.Visualizable = true;
			entry.Loses = new List<ItemEffect>();
			entry.Loses.Add(new ItemEffect(EffectType.PROBES, -1.0f));

			fleet.Stats.ChangeStatValue(EffectType.PROBES, -1.0f);
			ExecuteCommand(fleet.ConsumeFleetVariable, new ItemEffect(EffectType.PROBES, -1.0f));
			fleet.Journal.Add(entry);
		}
	}

	/// <summary>
	/// An unowned planet is taken at once. A planet with a faction instead starts a capture battle
	/// through the story event manager.
	/// </summary>
	public override void CapturePlanet(FleetViewModel fleet)
	{
		base.CapturePlanet(fleet);

		if (fleet.CurrentPosition.ExplorableBody.Faction == null)
		{
			// Because Faction is set to the fleet's faction before TakePlanet runs, TakePlanet
			// sees no foreign owner and clears the danger level.
			fleet.CurrentPosition.ExplorableBody.Faction = fleet.Faction;
			fleet.CurrentPosition.ExplorableBody.FleetOwner = fleet;
			ExecuteCommand(fleet.TakePlanet, fleet.CurrentPosition.ExplorableBody);
		}
		else
		{
			var manager = fleet.ParentGameRootManager.StoryEventManager;
			manager.Controller.ExecuteCommand(manager.GeneratePlanetCaptureBattle, fleet.CurrentPosition.ExplorableBody);
		}
	}

	public override void TakePlanet(FleetViewModel fleet, ExplorableBodyViewModel arg)
	{
		base.TakePlanet(fleet, arg);

		// planet not ours previously
		if ((arg.Faction != null) && (fleet.Faction != arg.Faction))
		{
			arg.DangerLevel = Consts.PLANET_DANGER_LEVEL;
			arg.DangerFaction = arg.Faction;
		}
		else
		{
			arg.DangerLevel = 0.0f;
			arg.DangerFaction = null;
		}

		arg.Faction = fleet.Faction;
		arg.FleetOwner = fleet;
		arg.PlanetForces = PlanetForces.NONE;
		arg.PatrolRadius = 0.0f;

		// Guards against duplicate entries when the same planet is taken twice.
		if (!fleet.OwnedPlanets.Contains(arg)) fleet.OwnedPlanets.Add(arg);

		ExecuteCommand(fleet.ConfigurationChanged);
	}

	/// <summary>
	/// Clears ownership on the planet and runs the planet's own abandon command before it leaves
	/// OwnedPlanets. The overpopulation flag is then refreshed.
	/// </summary>
	public override void AbandonPlanet(FleetViewModel fleet, ExplorableBodyViewModel arg)
	{
		base.AbandonPlanet(fleet, arg);

		arg.Faction = null;
		arg.FleetOwner = null;
		arg.Controller.ExecuteCommand(arg.AbandonPlanet);

		fleet.OwnedPlanets.Remove(arg);
		fleet.ResetIsOverpopulated();
	}

	/// <summary>
	/// Uses the same success formula and depth factor as ProbePlanet, but takes RAIDED resources
	/// and adds them all to fleet stats. Each attempt, won or lost, costs one trooper through
	/// ConsumeFleetVariable.
	/// </summary>
	public override void RaidPlanet(FleetViewModel fleet, float arg)
	{
		base.RaidPlanet(fleet, arg);

		float successRate = (0.95f - 0.5f * arg);
		if (UnityEngine.Random.value < successRate)
		{
			var planet = fleet.CurrentPosition.ExplorableBody;

			// randomly reduce resources from planet and add it to fleet
			var effects = planet.Resources.Where(res => res.Type.Flags.Contains(EffectFlag.RAIDED)).ToList();

			var gainDeepness = 0.3f + 0.7f * arg * UnityEngine.Random.Range(0.8f, 1.0f);

			effects.ForEach(x => x.Power *= gainDeepness);

			fleet.Stats.AddStats(effects);

			effects.ForEach(x => planet.Resources.Remove(x));

			var entry = new JournalEntry();
			entry.Date = fleet.ParentGameRootManager.Date.Clone();
			entry.Name = "JOURNAL_RAID_SUCCESSFUL";
			entry.Description = "JOURNAL_RAID_SUCCESSFUL_DESC";
			entry.Visualizable = true;
			entry.Gains = new List<ItemEffect>();
			entry.Gains.AddRange(effects);
			entry.Loses = new List<ItemEffect>();
			entry.Loses.Add(new ItemEffect(EffectType.TROOPERS, -1.0f));

			ExecuteCommand(fleet.ConsumeFleetVariable, new ItemEffect(EffectType.TROOPERS, -1.0f));
			fleet.Journal.Add(entry);
		}
		else
		{
			var entry = new JournalEntry();
			entry.Date = fleet.ParentGameRootManager.Date.Clone();
			entry.Name = "JOURNAL_RAID_FAILED";
			entry.Description = "JOURNAL_RAID_FAILED_DESC";
			entry.Visualizable = true;
			entry.Loses = new List<ItemEffect>();
			entry.Loses.Add(new ItemEffect(EffectType.TROOPERS, -1.0f));

			ExecuteCommand(fleet.ConsumeFleetVariable, new ItemEffect(EffectType.TROOPERS, -1.0f));
			fleet.Journal.Add(entry);
		}
	}

	/// <summary>
	/// Only records the destination. NextStep moves the fleet toward it one step per turn, and a
	/// destination equal to the current position object is ignored.
	/// </summary>
	public override void Travel(FleetViewModel fleet, FleetPosition arg)
	{
		base.Travel(fleet, arg);

		// travels to fleet current position
		if (fleet.CurrentPosition == arg) return;

		// sets traget position fleet to travel there
		fleet.TargetPosition = arg;
	}

	/// <summary>
	/// Global statuses act on the fleet. Those with ongoing effects are kept in fleet.Statuses. The
	/// rest are wrapped in a new active status and assigned to OtherStatusTrigger. Non-global
	/// statuses act the same way on one randomly chosen ship.
	/// </summary>
	public override void AddFleetStatus(FleetViewModel fleet, ActiveStatusViewModel newFleetStatus)
	{
		base.AddFleetStatus(fleet, newFleetStatus);

		// effects on all ships
		if (newFleetStatus.Status.Global)
		{
			if (newFleetStatus.Status.GetOngoingEffects().Count > 0)
			{
				fleet.Statuses.Add(newFleetStatus);
			}
			else
			{
				var status = ActiveStatusController.CreateActiveStatus();
				status.Status = newFleetStatus.Status;
				fleet.OtherStatusTrigger = status;
			}

			newFleetStatus.Status.GetInstantEffects().ForEach(effect =>
			{
				// The instant effect's target value is computed from the current fleet value.
				var originalValue = fleet.Stats.GetStatValue(effect.Type.Name);
				var newValue = effect.GetModifiedValue(originalValue);

				// limited ship stat like speed - we have to reduce it to all ships and add it to fleet
				if (effect.Type.Flags.Contains(EffectFlag.FLEET_STAT) && effect.Type.Flags.Contains(EffectFlag.SHIP_STAT))
					this.ConsumeFleetVariable(fleet, new ItemEffect(effect.Type.Name, -(originalValue - newValue)));

				// not limited stat - we can alter it directly
				else fleet.Stats.SetStatValue(effect.Type.Name, newValue);
			});
		}
		// effects on one random ship
		else
		{
			// Needs at least one ship, since First throws on an empty sequence. Ordering by
			// Random.value picks a uniformly shuffled first element.
			var ship = fleet.Ships.OrderBy(_ => UnityEngine.Random.value).First();
			if (newFleetStatus.Status.GetOngoingEffects().Count > 0)
			{
				ship.ShipStatuses.Add(newFleetStatus);
			}
			else
			{
				var status = ActiveStatusController.CreateActiveStatus();
				status.ParentShip = ship;
				status.Status = newFleetStatus.Status;
				fleet.OtherStatusTrigger = status;
			}

			ship.ComputedStatuses.ApplyVarStats(newFleetStatus.Status.GetInstantEffects());
		}
	}

	public override void RemoveFleetStatus(FleetViewModel fleet, string arg)
	{
		base.RemoveFleetStatus(fleet, arg);

		// ToList copies the matches first, so removing them does not change the collection being
		// enumerated.
		fleet.Statuses.Where(status => status.SpecialStatusId == arg).ToList().ForEach(x => fleet.Statuses.Remove(x));
	}


	/// <summary>
	/// Rebuilds derived fleet stats. Every stat without the VARIABLE flag is dropped. Each stat
	/// that is FLEET_STAT but neither SHIP_STAT nor VARIABLE is re-added at 0 and raised by the
	/// modifiers of researched techs. Cached speed, power, reaction and overpopulation are then
	/// refreshed, followed by the modifiers of owned buildings.
	/// </summary>
	public override void ConfigurationChanged(FleetViewModel fleet)
	{
		base.ConfigurationChanged(fleet);

		// remove all variable stats
		fleet.Stats.Where(stat => !stat.Type.Flags.Contains(EffectFlag.VARIABLE)).ToList().ForEach(stat => fleet.Stats.Remove(stat));

		// limited ship stat are affected by ship installed techs - just to remember that those props will recreated
		var recreatedStats = EffectDesc.Get(EffectFlag.FLEET_STAT).Except(EffectDesc.Get(EffectFlag.SHIP_STAT)).Except(EffectDesc.Get(EffectFlag.VARIABLE)).ToList(); // field of limited ship stat

		// modifiers from techs - to init all stats
		var techsModififers = fleet.Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Modifiers);

		// create new stats from fleet stats
		fleet.Stats.AddRange(recreatedStats.Select(name => new ItemEffect(name, 0)).ToList());

		fleet.Stats.Where(effect => recreatedStats.Contains(effect.Type)).ForEach(status =>
		{
			// Starts from the fresh 0 power, applies tech modifiers for this stat type, and stores
			// the result through ClampForSetting against the fleet's stats.
			status.ClampForSetting(fleet.Stats, status.Power.ModifyValueWithStatus(status.Type, techsModififers));
		});
			

		// update all caches representing the fleet
		fleet.ResetFleetTravelSpeed();
		fleet.ResetFleetPower();
		fleet.ResetFleetReaction();
		fleet.ResetIsOverpopulated();

		// update planet buildings
		fleet.OwnedPlanets.Where(planet => planet.Building != null).ForEach(planet => planet.Building.GetActualModifiers(true));
	}

	/// <summary>
	/// Merges a fresh set of tech definitions into the fleet, keeping each existing tech's research
	/// state but replacing its items, hulls, buildings and modifiers. It then regenerates
	/// researched items and available buildings, and recomputes lock flags per research group.
	/// Fleet variables, fleet configuration and every ship's configuration are refreshed last, in
	/// that order.
	/// </summary>
	public override void UpdateResearches(FleetViewModel fleet)
	{
		base.UpdateResearches(fleet);

		// update lens bonus
		fleet.Techs.Where(tech => (tech.NameKey == "RESEARCH_TARGETING_LENS") && (tech.Group == ResearchGroup.COMPUTERS))
			.ForEach(tech => tech.NameKey = "RESEARCH_FOCUSED_LENS");

		var techs = ResearchableTechController.InitializeResearchableTechs();

		techs.ForEach(updatedTech =>
		{
			var correspondingTech = fleet.Techs.FirstOrDefault(tech => tech.NameKey == updatedTech.NameKey);
			if (correspondingTech == null)
			{
				// A tech missing from the fleet is added as given. Only level-0 techs start
				// researched.
				fleet.Techs.Add(updatedTech);

				// root techs are researched by default
				if (updatedTech.Level == 0) updatedTech.IsResearched = true;
			}
			else
			{
				correspondingTech.Items.Clear();
				correspondingTech.Items.AddRange(updatedTech.Items);

				correspondingTech.Hulls.Clear();
				correspondingTech.Hulls.AddRange(updatedTech.Hulls);

				correspondingTech.Buildings.Clear();
				correspondingTech.Buildings.AddRange(updatedTech.Buildings);

				correspondingTech.Modifiers.Clear();
				correspondingTech.Modifiers.AddRange(updatedTech.Modifiers);
			}
		});

		// Entries with negative Level are the researched-item markers from an earlier call. They
		// are removed via a copied list before being regenerated, so items stay unique after
		// Distinct.
		fleet.Inventory.Where(item => item.Level < 0).ToList().ForEach(researchedItem => fleet.Inventory.Remove(researchedItem));
		fleet.Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Items).Distinct().ForEach(itemPrototypeId =>
		{
			var item = inventoryManagerController.GenerateItem(itemPrototypeId);
			item.Level = -1; // mark researched items with negative lvl :-(
			fleet.Inventory.Add(item);
		});

		// Available buildings are rebuilt from scratch on every call.
		fleet.AvailableBuildings.Clear();
		fleet.Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Buildings).Distinct().ForEach(buildingPrototype =>
		{
			var building = planetaryBuildingController.CreatePlanetaryBuilding(buildingPrototype);
			building.Level = -1; // mark researched buildings with negative lvl :-(
			fleet.AvailableBuildings.Add(building);
		});

		fleet.Techs.GroupBy(tech => tech.Group, tech => tech).ForEach(group =>
		{
			// Max needs at least one researched tech in each group. Level-0 techs are marked
			// researched when added above.
			int researchedToLevel = group.Where(tech => tech.IsResearched).Max(tech => tech.Level);

			group.ForEach(tech =>
			{
				if (tech.IsResearched && (tech.Level == 7))
					AchievementsManager.ReportAchievement("achievement_knowledge_is_power");

				// Example: if the highest researched level in a group is 3, unresearched level-4
				// techs are unlocked, level 5 and above are locked, and researched techs stay
				// locked.
				if (tech.IsResearched || (tech.Level >= (researchedToLevel + 2)))
					tech.IsLocked = true;
				else
					tech.IsLocked = false;
			});
		});

		ExecuteCommand(fleet.UpdateFleetVariables);
		ExecuteCommand(fleet.ConfigurationChanged);
		fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
	}

	/// <summary>
	/// Sets the position to the body. Player fleets may trigger a planet battle, or a capture
	/// battle on their own planet at blockade danger, and queue the planet's events. Ships are
	/// reconfigured last so bonuses tied to the planet's range apply.
	/// </summary>
	public override void EnterOrbit(FleetViewModel fleet, ExplorableBodyViewModel arg)
	{
		base.EnterOrbit(fleet, arg);

		// set current body
		fleet.CurrentPosition = new FleetPosition(arg);

		if (fleet.PlayerControlled)
		{
			// generate battle
			var manager = fleet.ParentGameRootManager.StoryEventManager;
			if (arg.PlanetForces != PlanetForces.NONE) manager.Controller.ExecuteCommand(manager.GeneratePlanetBattle, arg);

			// generate fleet capture
			if ((arg.FleetOwner == fleet) && (arg.DangerLevel >= Consts.PLANET_BLOCKADE_LEVEL))
				manager.Controller.ExecuteCommand(manager.GeneratePlanetCaptureBattle, arg);

			// add planet story triggered events
			arg.Events.ForEach(planetEvent => this.GameRootManager.StoryEventManager.PendingEvents.Add(planetEvent));
		}

		// trigger status on planet
		if (arg.OrbitStatus != null)
		{
			// The orbit status is written and immediately reset, so the fleet never keeps it set.
			fleet.PlanetStatusTrigger = arg.OrbitStatus;
			fleet.PlanetStatusTrigger = null;
		}
		
		// refects bonuses from being in range of planet
		fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
	}

	public override void LeaveOrbit(FleetViewModel fleet, ExplorableBodyViewModel arg)
	{
		base.LeaveOrbit(fleet, arg);
		// Places the fleet 4 units from the body's coordinates, in a random direction from
		// onUnitSphere passed through ZeroCoordinateY. The new position keeps the system but has
		// no body.
		fleet.CurrentPosition = new FleetPosition(fleet.CurrentPosition.GetBodyCoordinates() + UnityEngine.Random.onUnitSphere.ZeroCoordinateY() * 4f, fleet.CurrentPosition.StellarSystem);

		fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
	}

	public override void JumpToSystem(FleetViewModel fleet, StellarSystemViewModel arg)
	{
		base.JumpToSystem(fleet, arg);

		// For player fleets a null target system ends the command here.
		if ((arg == null) && (fleet.PlayerControlled)) return;

		var startSystem = fleet.CurrentPosition.StellarSystem;

		// When changing systems, the fleet appears at the new system's jump point toward the
		// system it left. Jumping into the current system keeps the position.
		if (fleet.CurrentPosition.StellarSystem != arg)
		{
			var startPoint = arg.GetJumpPoint(startSystem);
			fleet.CurrentPosition = new FleetPosition(startPoint, arg);
		}

		if (fleet.PlayerControlled) arg.Explored = true;

		// trigger status on system
		if (arg.StellarSystemStatus != null)
		{
			// As in EnterOrbit, the system status is written and immediately reset.
			fleet.SystemStatusTrigger = arg.StellarSystemStatus;
			fleet.SystemStatusTrigger = null;
		}


		// refects bonuses from being in range of planet
		fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
	}

	/// <summary>
	/// For each owned planet this raises danger, logs a journal entry on the step danger first
	/// reaches PLANET_CAPTURED_LEVEL, adds the building's daily gain unless the fleet is
	/// overpopulated, and picks a threatening faction once danger reaches PLANET_DANGER_LEVEL.
	/// </summary>
	private void UpdatePlanets(FleetViewModel fleet)
	{
		// update planets
		fleet.OwnedPlanets.ForEach(planet =>
		{
			// Read before danger grows, so the journal entry is written only on the crossing step,
			// not on every later one.
			bool threat = planet.DangerLevel < Consts.PLANET_CAPTURED_LEVEL;

			// first endanger planets
			planet.DangerLevel = Mathf.Clamp01(planet.DangerLevel + planet.GetDangerGain());

			// add journal entry if planet lost
			if (threat && (planet.DangerLevel >= Consts.PLANET_CAPTURED_LEVEL))
			{
				var entry = new JournalEntry();
				entry.Date = fleet.ParentGameRootManager.Date.Clone();
				entry.Name = "JOURNAL_YOUR_PLANET_CAPTURED_TITLE";
				entry.Description = Localization.Get("JOURNAL_YOUR_PLANET_CAPTURED");
				entry.Visualizable = true;
				fleet.Journal.Add(entry);
			}

			// add resource & influence gain from planet
			if ((planet.Building != null) && (!fleet.IsOverpopulated)) fleet.Stats.AddStats(new ItemEffect[] { planet.Building.GetGainPerDay() });

			// set faction which endangers planet
			if ((planet.DangerLevel >= Consts.PLANET_DANGER_LEVEL) && (planet.DangerFaction == null))
				planet.DangerFaction = this.GameRootManager.Factions.Where(faction => !faction.Player).OrderBy(x => UnityEngine.Random.value).First();
		});
	}

	/// <summary>
	/// Advances the fleet one turn. A null CurrentPosition marks a fresh fleet that skips fuel use
	/// and the ship, status and event updates. Player fleets spend fuel and update planets. A fleet
	/// whose fuel reads 0 ends the quest and stops before moving. Otherwise it takes one movement
	/// action toward TargetPosition.
	/// </summary>
	public override void NextStep(FleetViewModel fleet)
	{
		base.NextStep(fleet);

		// nulled position mean renewed fleet - everything will be computed without introducing new scene to people
		bool clean = (fleet.CurrentPosition == null);

		fleet.ClearVizualizedJournalItems();
		
		// Recorded before any movement so the previous position stays available after this step.
		fleet.LastStepPosition = fleet.CurrentPosition;

		if (fleet.PlayerControlled)
		{
			// consuming fuel
			if (!clean) ExecuteCommand(fleet.ConsumeFleetVariable, fleet.GetFleetFuelConsumption());

			UpdatePlanets(fleet);
		}

		// fuel runs out
		if (fleet.Stats.GetStatValueInt(EffectType.FUEL) == 0)
		{
			this.GameRootManager.Controller.ExecuteCommand(this.GameRootManager.FinishCurrentQuest);

			string eventName = "QUEST_FAILED_NO_FUEL";
			Dictionary<string, object> eventArgs = new Dictionary<string, object>();
			eventArgs.Add("QUEST_NAME", fleet.ParentGameRootManager.CurrentQuest.NameKey);
			eventArgs.Add("QUEST_ROAM", fleet.ParentGameRootManager.CurrentQuest.FreeRoam);
			eventArgs.Add("FLEET_POWER", fleet.FleetPower);
			eventArgs.Add("FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL));
			eventArgs.Add("FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS));
			eventArgs.Add("FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS));
			eventArgs.Add("FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH));
			Analytics.CustomEvent(eventName, eventArgs);

			return;
		}

		// geting to target fleet position
		if (fleet.TargetPosition != null)
		{
			// The flag is true when the target names a system and the fleet is in a different one.
			bool amIinTheSystemWhereIWantToBe = (fleet.TargetPosition.StellarSystem != null) && (fleet.CurrentPosition.StellarSystem != fleet.TargetPosition.StellarSystem);

			// I'm where I wanted to be
			if ((fleet.TargetPosition.ExplorableBody != null) && (fleet.TargetPosition.ExplorableBody == fleet.CurrentPosition.ExplorableBody))
			{
				// reset position
				fleet.TargetPosition = null;
			}
			// leaving body
			else if (fleet.CurrentPosition.ExplorableBody != null)
			{
				// leaving body - mean reseting position
				if (fleet.CurrentPosition.ExplorableBody != fleet.TargetPosition.ExplorableBody)
				{
					ExecuteCommand(fleet.LeaveOrbit, fleet.CurrentPosition.ExplorableBody);
				}
			}
			// traveling to stellar body
			else if ((fleet.TargetPosition.ExplorableBody != null) && (!amIinTheSystemWhereIWantToBe))
			{
				var bodyPosition = fleet.TargetPosition.GetBodyCoordinates();

				// Example: speed 5 and orbit radius 2 mean the fleet enters orbit once it is
				// closer than 7 units, and otherwise moves 5 units toward the body.
				if (Vector3.Distance(bodyPosition, fleet.CurrentPosition.SpacePosition) < fleet.FleetTravelSpeed + Consts.PLANET_ORBIT_RADIUS)
					ExecuteCommand(fleet.EnterOrbit, fleet.TargetPosition.ExplorableBody);
				else
					ApplyTravelToPointPosition(fleet, bodyPosition);
			}
			// traveling to body in different target system
			else if (amIinTheSystemWhereIWantToBe)
			{
				// compute target jump point to next system
				if (fleet.TargetPosition.NextStepStellarSystem == null)
					fleet.TargetPosition.NextStepStellarSystem = FindNextSystemOnRouteToTarget(fleet, fleet.TargetPosition.StellarSystem);

				var jumpToSystemIJustComeFrom = fleet.CurrentPosition.StellarSystem.GetJumpPoint(fleet.TargetPosition.NextStepStellarSystem);

				// jump can be started
				if (jumpToSystemIJustComeFrom == fleet.CurrentPosition.SpacePosition)
				{
					ExecuteCommand(fleet.JumpToSystem, fleet.TargetPosition.NextStepStellarSystem);

					// A target with no body ends on arrival in its system. Otherwise the cached
					// next system is cleared, to be found again from the new system.
					if ((fleet.TargetPosition.ExplorableBody == null) && (fleet.CurrentPosition.StellarSystem == fleet.TargetPosition.StellarSystem))
						fleet.TargetPosition = null;
					else
						// erasing knowledge of target next system
						fleet.TargetPosition.NextStepStellarSystem = null;
				}
				// traveling to single system closer
				else
				{
					ApplyTravelToPointPosition(fleet, jumpToSystemIJustComeFrom);
				}
			}
		}
		else
		{
			fleet.CurrentPosition = fleet.CurrentPosition;
		}

		// Skipped for a fresh fleet, so creating it does not age ships, tick statuses or roll
		// events.
		if (!clean)
		{	
			// updating ships state
			fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.NextStep));

			// updating fleet statuses
			fleet.Statuses.ToList().ForEach(status => this.ActiveStatusController.ExecuteCommand(status.NextStep));

			// generate random events
			fleet.ParentGameRootManager.StoryEventManager.Controller.ExecuteCommand(fleet.ParentGameRootManager.StoryEventManager.GenerateRandomEvent);
		}
	}

	/// <summary>
	/// Turns the defeated fleet's own inventory into a loot pool. It is cleared, then each item
	/// installed on a dead ship is rolled for legendary, then rare, uncommon and common drops, and
	/// the first success adds a new copy at that rarity. The chances scale with
	/// CausedBy.RelativePoints raised to a per-tier power. Any exception ends the pass, leaving the
	/// items added so far.
	/// </summary>
	public override void LootByOtherFleet(FleetViewModel fleet, FleetViewModel looter)
	{
		base.LootByOtherFleet(fleet, looter);

		try
		{
			var fleetOwerpowerness = fleet.CausedBy.RelativePoints;

			// reset inventory
			fleet.Inventory.Clear();
			fleet.Ships.Where(ship => !ship.IsAlive).ForEach(ship =>
			{
				// get all items - strip slots
				var candidates = ship.Base.Slots.Where(slot => slot.Item != null).Select(slot => slot.Item).ToList();
				candidates.ForEach(candidate =>
				{
					// if items meet certain conditions - drop them to loot
					if (doRoll(Consts.DROP_LEGENDARY_ITEM_PER_SHIP, Mathf.Pow(fleetOwerpowerness, 1.7f)))
					{
						var newItem = inventoryManagerController.GenerateItem(candidate.PrefabName);
						newItem.Controller.ExecuteCommand(newItem.Rarify, Rarity.LEGENDARY);
						fleet.Inventory.Add(newItem);
					}
					else if (doRoll(Consts.DROP_RARE_ITEM_PER_SHIP, Mathf.Pow(fleetOwerpowerness, 1.15f)))
					{
						var newItem = inventoryManagerController.GenerateItem(candidate.PrefabName);
						newItem.Controller.ExecuteCommand(newItem.Rarify, Rarity.RARE);
						fleet.Inventory.Add(newItem);
					}
					else if (doRoll(Consts.DROP_UNCOMMON_ITEM_PER_SHIP, Mathf.Pow(fleetOwerpowerness, 0.5f)))
					{
						var newItem = inventoryManagerController.GenerateItem(candidate.PrefabName);
						newItem.Controller.ExecuteCommand(newItem.Rarify, Rarity.UNCOMMON);
						fleet.Inventory.Add(newItem);
					}
					else if (doRoll(Consts.DROP_COMMON_ITEM_PER_SHIP, Mathf.Pow(fleetOwerpowerness, 0.2f)))
					{
						var newItem = inventoryManagerController.GenerateItem(candidate.PrefabName);
						fleet.Inventory.Add(newItem);
					}
				});
			});
		}
		catch (Exception)
		{

		}
	}

	/// <summary>
	/// Returns true based on chance and relative points
	/// </summary>
	private bool doRoll(float chance, float relativePoints)
	{
		// Succeeds with probability chance*relativePoints. Example: 0.1*3 gives 30%, and a product
		// above 1 always succeeds.
		return (chance * relativePoints > UnityEngine.Random.value);
	}


	public override void Remove(FleetViewModel fleet)
	{
		base.Remove(fleet);
	}

	/// <summary>
	/// Adds the item's dismantle price to fleet stats, then removes the item from the inventory.
	/// </summary>
	public override void DismantleItem(FleetViewModel fleet, ItemViewModel arg)
	{
		base.DismantleItem(fleet, arg);

		// converting resources
		var effects = arg.GetDismantlePrice();
		fleet.Stats.AddStats(effects);

		// removing from inventory
		fleet.Inventory.Remove(arg);
	}

	/// <summary>
	/// The resources are granted before the slots are emptied. The finally block removes the ship
	/// from the fleet even if pricing or deinstalling throws.
	/// </summary>
	public override void DismantleShip(FleetViewModel fleet, ShipViewModel arg)
	{
		base.DismantleShip(fleet, arg);

		try
		{
			// converting resources
			var effects = arg.Base.GetDismantlePrice();
			fleet.Stats.AddStats(effects);

			// deinstall all items
			arg.Base.Slots.ForEach(slot => slot.Controller.ExecuteCommand(slot.DeinstallItem));
		}
		catch (Exception)
		{
			// do nothing
		}
		finally
		{
			// removing from fleet
			fleet.Ships.Remove(arg);
		}
	}

	/// <summary>
	/// Moves at most one step toward the point. The new position stays in the same system and has
	/// no body.
	/// </summary>
	private void ApplyTravelToPointPosition(FleetViewModel fleet, Vector3 point)
	{
		var final = MoveFleetToPoint(fleet, point);
		fleet.CurrentPosition = new FleetPosition(final, fleet.CurrentPosition.StellarSystem);
	}


	private void ApplyTargetPosition(FleetViewModel fleet)
	{
		fleet.CurrentPosition = fleet.TargetPosition;
		fleet.TargetPosition = null;
	}

	/// <summary>
	/// Returns the target when it is closer than FleetTravelSpeed, otherwise a point exactly one
	/// speed-length along the direction. Example: from (0,0,0) toward (10,0,0) at speed 4 the
	/// result is (4,0,0), and from (8,0,0) it is (10,0,0).
	/// </summary>
	private Vector3 MoveFleetToPoint(FleetViewModel fleet, Vector3 target)
	{
		var pos = fleet.CurrentPosition.SpacePosition;
		var delta = target - pos;

		if (delta.magnitude < fleet.FleetTravelSpeed) return target;
		return pos + delta.normalized * fleet.FleetTravelSpeed;
	}

	/// <summary>
	/// Returns the target system itself as the next hop, so NextStep heads for the current system's
	/// jump point to the target.
	/// </summary>
	private StellarSystemViewModel FindNextSystemOnRouteToTarget(FleetViewModel fleet, StellarSystemViewModel target)
	{
		return target;
	}

	#endregion
}
