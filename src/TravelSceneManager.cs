using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene manager for travel, layered over the base class. Setup picks its entry path from the
/// settings: a game root handed in (from the base, with a map to prepare for the chosen quest, or
/// back from a battle, keeping the map) or a save slot of a game in space.
/// </summary>
public class TravelSceneManager : TravelSceneManagerBase
{
    public override IEnumerator Load(UpdateProgressDelegate progress)
    {
        InventoryManagerController.ExecuteCommand(InventoryManager.InitializeFromXml);

        yield break;
    }

    /// <summary>
    /// Arriving in space saves the game to the autosave slot.
    /// </summary>
    public override void OnLoaded()
    {
        base.OnLoaded();
        GameRootManager.Controller.ExecuteCommand(GameRootManager.AutoSave, true);
    }

    public override void Setup()
    {
        // A handed-in root must replace the lazily created one before base.Setup registers it.
        if (_TravelSceneManagerSettings.GameRoot != null)
            GameRootManager = _TravelSceneManagerSettings.GameRoot;

        base.Setup();

        if (_TravelSceneManagerSettings.GameRoot == null)
        {
            PlayerPrefsSerializer.Load(_TravelSceneManagerSettings.LoadSlotName, GameRootManager);
            GameRootManager.PlayerFleet.ResetIsActive();
        }
        else if (_TravelSceneManagerSettings.GenerateMapForQuest)
        {
            PrepareMapForQuest();
        }
    }

    /// <summary>
    /// A galaxy covers the quests numbered QuestBegin..QuestEnd and stays in GeneratedGalaxies, so
    /// colonies and explored systems are still there when a later quest of the same number comes
    /// back to it; otherwise a new galaxy is made for the quest's number. Attacks left over from
    /// an earlier quest are dropped.
    /// </summary>
    private void PrepareMapForQuest()
    {
        var quest = GameRootManager.CurrentQuest;

        GameRootManager.Attackers.Clear();
        GameRootManager.CurrentBattle = null;

        var galaxy = GameRootManager.GeneratedGalaxies.FirstOrDefault(generated => generated.QuestBegin <= quest.Num && quest.Num <= generated.QuestEnd);
        if (galaxy == null)
        {
            galaxy = GalaxyController.CreateGalaxy();
            galaxy.QuestBegin = quest.Num;
            galaxy.QuestEnd = quest.Num;
            GameRootManager.GeneratedGalaxies.Add(galaxy);
            galaxy.Controller.ExecuteCommand(galaxy.Generate);
        }
        GameRootManager.Galaxy = galaxy;

        quest.Controller.ExecuteCommand(quest.StartQuest, galaxy);
        GameRootManager.PlayerFleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.QuestStart));
    }

    public override void StartDetailedBattle()
    {
        _StartDetailedBattleTransition.GameRoot = GameRootManager;
        base.StartDetailedBattle();
    }

    public override void ReturnToHomeBase()
    {
        _ReturnToHomeBaseTransition.GameRoot = GameRootManager;
        base.ReturnToHomeBase();
    }
}
