/*
 * Prepares the player-base scene's game state. Setup first runs the base registration, then takes
 * the game root from three possible sources in a fixed order: one carried in by this scene's
 * settings, one loaded from a named save slot, or a newly generated game. The container is
 * re-injected, and the fleet is taken off any position, quest or journal entries.
 * Completed-campaign achievements are reported, and the fleet's researches are updated. The
 * coroutine Load initializes the inventory, and StartSelectedQuest passes the current game root to
 * the travel scene.
 */
using System;
using System.Collections;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class PlayerBaseSceneManager : PlayerBaseSceneManagerBase
{
    public override void OnLoading()
    {
        base.OnLoading();
    }

    public override IEnumerator Load(UpdateProgressDelegate progress)
    {
        // Runs the inventory's XML initialization command. The yield break ends the coroutine
        // right after this one synchronous step, so progress is never reported.
        InventoryManagerController.ExecuteCommand(InventoryManager.InitializeFromXml);

        yield break;
    }

    public override void OnLoaded()
    {
        base.OnLoaded();
    }

    public override void Unload()
    {
        base.Unload();
    }

    public override void Setup()
    {
        // The base Setup has already created, registered and initialized a GameRootManager. The
        // branches below either replace it, load into it, or fill it with a new game.
        base.Setup();

        if (_PlayerBaseSceneManagerSettings.GameRoot != null)
        {
            // A carried-in root replaces the one from base Setup and is registered again under the
            // same key, so later injection hands out this instance. Only this branch checks for
            // the ending.
            GameRootManager = _PlayerBaseSceneManagerSettings.GameRoot;
            Container.RegisterViewModel(GameRootManager, "GameRootManager");
            CheckEnding();
        }
        else if (!string.IsNullOrEmpty(_PlayerBaseSceneManagerSettings.LoadSlotName))
        {
            // The saved slot is loaded into the root created by base Setup rather than into a new
            // one.
            DoLoading();
        }
        else
        {
            // New game: the root is filled by its own generate command, and the intro scene is
            // added on top unless STORY_DEBUG_MODE is set.
            GameRootManagerController.ExecuteCommand(GameRootManager.GeneratetNewGame);

            if (!Consts.STORY_DEBUG_MODE)
                Application.LoadLevelAdditive("IntroSlideshowScene");
        }

        // Injects again so objects resolved by name get the root chosen above instead of the one
        // from base Setup.
        Container.InjectAll();

        ResetPositionIfNeeded();

        UpdateAchievements();

        // Runs last, after any loading and the position reset, so the research update works on the
        // final fleet state.
        GameRootManager.PlayerFleet.Controller.ExecuteCommand(GameRootManager.PlayerFleet.UpdateResearches);
    }

    private void CheckEnding()
    {
        // Only completed quests that are not free-roam count. The outro plays when that count
        // equals MISSIONS_ENTERED outside demo mode, and PlayedEnding is set first so it plays
        // once per game root.
        int missionsCompleted = GameRootManager.PlayerBase.Quests.Count(quest => quest.Completed && !quest.FreeRoam);
        if (missionsCompleted == StoryEventManagerViewModel.MISSIONS_ENTERED && !Consts.DEMO_MODE && !GameRootManager.PlayedEnding)
        {
            GameRootManager.PlayedEnding = true;
            Application.LoadLevelAdditive("OutroSlideshowScene");
        }
    }

    private void DoLoading()
    {
        // Deserializes the named slot into the existing root, then calls ResetIsActive on the
        // loaded fleet.
        PlayerPrefsSerializer.Load(_PlayerBaseSceneManagerSettings.LoadSlotName, GameRootManager);
        GameRootManager.PlayerFleet.ResetIsActive();
    }

    private void ResetPositionIfNeeded()
    {
        // The fleet leaves orbit before its position is cleared, because LeaveOrbit needs the body
        // taken from CurrentPosition.
        if (GameRootManager.PlayerFleet.CurrentPosition != null)
        {
            var explorableBody = GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody;
            if (explorableBody != null)
                GameRootManager.PlayerFleet.Controller.ExecuteCommand(GameRootManager.PlayerFleet.LeaveOrbit, explorableBody);

            GameRootManager.PlayerFleet.CurrentPosition = null;
        }
        GameRootManager.PlayerFleet.TargetPosition = null;

        // An unfinished quest is cleared, and every ship in the fleet then runs its QuestFinish
        // command.
        if (GameRootManager.CurrentQuest != null)
        {
            GameRootManager.CurrentQuest = null;
            GameRootManager.PlayerFleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.QuestFinish));
        }

        GameRootManager.PlayerFleet.Journal.Clear();
    }

    private void UpdateAchievements()
    {
        // Uses the same completion count as CheckEnding. Each difficulty also reports every lower
        // one: for example, HardSetting reports the easy, normal and hard achievements, three
        // calls in all. A difficulty matching none of the four settings reports nothing.
        int missionsCompleted = GameRootManager.PlayerBase.Quests.Count(quest => quest.Completed && !quest.FreeRoam);
        if (missionsCompleted == StoryEventManagerViewModel.MISSIONS_ENTERED && !Consts.DEMO_MODE)
        {
            if (GameRootManager.Difficulty == DifficultySetting.EasySetting)
            {
                AchievementsManager.ReportAchievement("achievement_easy");
            }
            else if (GameRootManager.Difficulty == DifficultySetting.NormalSetting)
            {
                AchievementsManager.ReportAchievement("achievement_easy");
                AchievementsManager.ReportAchievement("achievement_normal");
            }
            else if (GameRootManager.Difficulty == DifficultySetting.HardSetting)
            {
                AchievementsManager.ReportAchievement("achievement_easy");
                AchievementsManager.ReportAchievement("achievement_normal");
                AchievementsManager.ReportAchievement("achievement_hard");
            }
            else if (GameRootManager.Difficulty == DifficultySetting.ExtremeSetting)
            {
                AchievementsManager.ReportAchievement("achievement_easy");
                AchievementsManager.ReportAchievement("achievement_normal");
                AchievementsManager.ReportAchievement("achievement_hard");
                AchievementsManager.ReportAchievement("achievement_extreme");
            }
        }
    }

    public override void StartSelectedQuest()
    {
        // Both values are set on the shared settings object before the base transition hands it
        // over, so the travel scene gets this same game root and builds a map for the quest.
        _StartSelectedQuestTransition.GameRoot = GameRootManager;
        _StartSelectedQuestTransition.GenerateMapForQuest = true;
        base.StartSelectedQuest();
    }
}
