/*
 * Prepares a battle scene. Load fills BattleRoot's fleet list from the current battle and decides
 * whether the player may flee. When no player fleet exists, it first builds a default game, quest
 * and galaxy. Setup adopts a game root passed in through the scene settings before the base
 * registration runs, OnLoaded starts the battle, and Finish hands the game root on to the travel
 * scene.
 */
using UnityEngine;
using System.Collections;

public class BattleSceneManager : BattleSceneManagerBase {
	
	public BattleSceneManager () : base() {
	}
	
	public override void OnLoading() {
		base.OnLoading();
	}
	
	public override IEnumerator Load(UpdateProgressDelegate progress) {
			// Cleared first so that fleets from an earlier load are not kept next to the two
			// fleets added below.
			BattleRoot.Fleets.Clear();
			// With no player fleet, this branch builds a default game, quest and galaxy, and
			// places the player at the star of the first system.
			if (GameRootManager.PlayerFleet == null) {
				// The lines below read PlayerFleet, so this command must leave one set.
				GameRootManagerController.ExecuteCommand(GameRootManager.GeneratetNewGame); 
				var b = new Battle();
				GameRootManager.Difficulty = DifficultySetting.NormalSetting;

				b.Background = GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody;
				b.Player = GameRootManager.PlayerFleet;

				GameRootManager.CurrentQuest = QuestController.CreateQuest();
				GameRootManager.CurrentQuest.ParentGameRootManager = GameRootManager;
				GameRootManager.CurrentQuest.ResLevel = 5000;
				GameRootManager.CurrentQuest.MilitaryLevel = 200;
				GameRootManager.CurrentQuest.StellarSystemsCount = 5;
				GameRootManager.CurrentQuest.FreeRoam = true;

				// The galaxy is generated before the quest populates it, and both happen before
				// Systems[0] is read.
				GameRootManager.Galaxy = GalaxyController.CreateGalaxy();
				GameRootManager.Galaxy.Controller.ExecuteCommand(GameRootManager.Galaxy.Generate);

				GameRootManager.CurrentQuest.Controller.ExecuteCommand<GalaxyViewModel>(GameRootManager.CurrentQuest.PopulateGalaxyForQuest, GameRootManager.Galaxy);

				var battleAt = GameRootManager.Galaxy.Systems[0].Star;

				GameRootManager.PlayerFleet.CurrentPosition = new FleetPosition(battleAt);

				var fleetArgs = new BattleDescription();
				fleetArgs.RelativePoints = 10;
				fleetArgs.Origin = battleAt;
				fleetArgs.Tag = PlanetForces.MILITARY;
				fleetArgs.Faction = FactionNameEnum.FACTION_KALTHEM;

				GameRootManager.CurrentQuest.Controller.ExecuteCommand<BattleDescription>(GameRootManager.CurrentQuest.PopulateFleetForBattle, fleetArgs);
			}

			BattleRoot.Fleets.Add(GameRootManager.CurrentBattle.Player);
			BattleRoot.Fleets.Add(GameRootManager.CurrentBattle.Enemy);

			// Escape is allowed unless the enemy came from an event and either the fight happens
			// at that event's origin body or a WonEventId requires a win. Example: player at body
			// A, origin B and an empty WonEventId gives true; the same case with a non-empty
			// WonEventId gives false; an enemy with no CausedBy gives true.
			if (GameRootManager.CurrentBattle.Enemy.CausedBy!=null && GameRootManager.CurrentBattle.Enemy.CausedBy.CausingEvent!=null )
			{
				var planetOrigin = GameRootManager.CurrentBattle.Enemy.CausedBy.CausingEvent.Parent.Origin;
				var battleWithGuardsOffPlanet = (GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody != planetOrigin) && 
													!(planetOrigin == null && GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody == null);

				var mustWinForEvent = string.IsNullOrEmpty(GameRootManager.CurrentBattle.Enemy.CausedBy.WonEventId) == false;

				BattleRoot.Escapeable = battleWithGuardsOffPlanet && !mustWinForEvent;
			}
			else
			{
				BattleRoot.Escapeable = true;
			}

        yield break;
	}

	public override void OnLoaded() {
		base.OnLoaded();
		BattleRoot.Controller.ExecuteCommand(BattleRoot.Begin);
	}
	
	public override void Unload() {
		base.Unload();
	}

	public override void Setup() {
		if (_BattleSceneManagerSettings.GameRoot != null) {
			// Set before base.Setup, so the registration there uses this game root instead of a
			// lazily created one.
			GameRootManager = _BattleSceneManagerSettings.GameRoot;
		}

		base.Setup();
	}

	public override void Finish() {
		// Written before base.Finish so the travel scene receives the same game root.
		_FinishTransition.GameRoot = GameRootManager;

		base.Finish();
	}
}
