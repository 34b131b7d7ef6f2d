using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Game-wide commands: a new game, the daily step, attacks on the player fleet and the automatic
/// saves. StartSelectedQuest, StartDetailedBattle, ReturnToHomeBase and GoLoading change scenes,
/// which the scene managers do in their subscriptions.
/// </summary>
public class GameRootManagerController : GameRootManagerControllerBase
{
    /// <summary>
    /// Chosen in the main menu before a new game starts.
    /// </summary>
    public static DifficultySetting StaticDifficulty = DifficultySetting.NormalSetting;

    public override void InitializeGameRootManager(GameRootManagerViewModel gameRootManager)
    {
    }

    /// <summary>
    /// The player faction is the one named NONE; the four others are its rivals. Every faction
    /// may field any prebuilt ship, and the tags of the ships decide who gets which. The new fleet
    /// waits at the base: its position names no system, so it jumps nowhere.
    /// </summary>
    public override void GeneratetNewGame(GameRootManagerViewModel gameRootManager)
    {
        base.GeneratetNewGame(gameRootManager);

        gameRootManager.Difficulty = StaticDifficulty;
        gameRootManager.Date = new StellarDate();
        gameRootManager.StoryEventManager = StoryEventManagerController.CreateStoryEventManager();

        var prebuiltShipIds = ShipHullController.XmlPrebuiltShipsContainer.Load("PrebuiltShips").ships.Select(ship => ship.id).ToList();
        foreach (FactionNameEnum name in Enum.GetValues(typeof(FactionNameEnum)))
        {
            var faction = FactionController.CreateFaction();
            faction.NameKey = name;
            faction.SkinId = (int)name;
            faction.Player = name == FactionNameEnum.NONE;
            faction.UsedShipsIds.AddRange(prebuiltShipIds);
            gameRootManager.Factions.Add(faction);
        }

        gameRootManager.PlayerBase = PlayerBaseController.CreatePlayerBase();
        gameRootManager.PlayerFleet = FleetController.CreateRandomFleet(new FleetPosition(Vector3.zero, null), gameRootManager.Factions.First(faction => faction.Player), true);
        gameRootManager.PlayerBase.PlayerFleet = gameRootManager.PlayerFleet;
    }

    /// <summary>
    /// One day. At the base there is no quest; the fleet then has no position, so it only collects
    /// its colonies' income.
    /// </summary>
    public override void NextStep(GameRootManagerViewModel gameRootManager)
    {
        base.NextStep(gameRootManager);

        gameRootManager.Date.NextDay();

        var fleet = gameRootManager.PlayerFleet;
        fleet.Controller.ExecuteCommand(fleet.NextStep);

        if (gameRootManager.Galaxy != null)
            gameRootManager.Galaxy.Controller.ExecuteCommand(gameRootManager.Galaxy.NextStep);
    }

    /// <summary>
    /// The attacker waits in Attackers while another battle is still to be fought.
    /// </summary>
    public override void LaunchAttack(GameRootManagerViewModel gameRootManager, FleetViewModel arg)
    {
        base.LaunchAttack(gameRootManager, arg);

        gameRootManager.Attackers.Add(arg);
        if (gameRootManager.CurrentBattle == null || gameRootManager.CurrentBattle.IsFinished)
            gameRootManager.CurrentBattle = CreateBattle(gameRootManager, arg);
    }

    /// <summary>
    /// The next waiting attacker becomes the current battle; with none left there is no battle.
    /// </summary>
    public override void NextBattle(GameRootManagerViewModel gameRootManager)
    {
        base.NextBattle(gameRootManager);

        var attacker = gameRootManager.Attackers.FirstOrDefault();
        gameRootManager.CurrentBattle = attacker != null ? CreateBattle(gameRootManager, attacker) : null;
    }

    /// <summary>
    /// The quest writes the journal entry whose popup leads back to the base or the menu. With no
    /// quest there is nothing to finish, so the fleet goes home at once. The quest stays current
    /// until the base takes the fleet back.
    /// </summary>
    public override void FinishCurrentQuest(GameRootManagerViewModel gameRootManager)
    {
        base.FinishCurrentQuest(gameRootManager);

        var quest = gameRootManager.CurrentQuest;
        if (quest == null)
            ExecuteCommand(gameRootManager.ReturnToHomeBase);
        else
            quest.Controller.ExecuteCommand(quest.FinishQuest, gameRootManager.PlayerFleet);
    }

    public override void AutoSave(GameRootManagerViewModel gameRootManager, bool arg)
    {
        base.AutoSave(gameRootManager, arg);
        SaveToSlot(gameRootManager, "AUTOSAVE", arg);
    }

    /// <summary>
    /// Runs at the base before a quest is chosen, so the slot loads into the base.
    /// </summary>
    public override void PreMissionSave(GameRootManagerViewModel gameRootManager)
    {
        base.PreMissionSave(gameRootManager);
        SaveToSlot(gameRootManager, "PRE_MISSION_AUTOSAVE", false);
    }

    private static Battle CreateBattle(GameRootManagerViewModel gameRootManager, FleetViewModel enemy)
    {
        return new Battle
        {
            Player = gameRootManager.PlayerFleet,
            Enemy = enemy,
            Background = gameRootManager.PlayerFleet.CurrentPosition.ExplorableBody
        };
    }

    /// <summary>
    /// Writes the same keys as a save from the game menu; inSpace makes the slot load into travel.
    /// </summary>
    private static void SaveToSlot(GameRootManagerViewModel gameRootManager, string slotId, bool inSpace)
    {
        PlayerPrefsSerializer.Save(slotId, gameRootManager);
        PlayerPrefs.SetInt(slotId + "_SPACE", inSpace ? 1 : 0);
        PlayerPrefs.SetString(slotId + "_TITLE", gameRootManager.GetSaveSlotTitle());
        PlayerPrefs.SetString("LAST_SLOT_ID", slotId);
    }
}
