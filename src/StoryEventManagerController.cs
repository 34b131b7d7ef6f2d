/*
 * Builds story events from the XML definitions held by the StoryEventManagerViewModel and runs the
 * queue of pending events. The Generate methods pick an XmlEvent, copy it into a
 * StoryEventViewModel through the private GenerateStoryEvent, adjust its battle options and queue
 * it with AddCreatedEvent. PendingEvents[0] is the event in play. CurrentChainEvent is the event
 * that opened the current chain, and RemoveCurrentEvent closes that chain once no chained
 * follow-up remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

public class StoryEventManagerController : StoryEventManagerControllerBase {
    #region Actions

    /// <summary>
    /// Used by ApplyFleetStatus, together with StatusController, to build a status by id and wrap
    /// it as an active status for the player fleet.
    /// </summary>
    [Inject]
    public ActiveStatusController ActiveStatusController;

    [Inject]
    public StatusController StatusController;

    #endregion

    public override void InitializeStoryEventManager(StoryEventManagerViewModel storyEventManager) {}

    #region Commands

    public override void GenerateRandomEvent(StoryEventManagerViewModel storyEventManager) {
        base.GenerateRandomEvent(storyEventManager);

        FleetPosition position = GameRootManager.PlayerFleet.CurrentPosition;
        Vector3 fleetLocation = position.GetFleetCoordinates();

        // Picks the nearest planet whose patrol radius contains the fleet, or null if there is
        // none. For planets at distance 5 with radius 3 and at distance 8 with radius 10, the
        // second is chosen.
        var planet =
            position.StellarSystem.Planets.OfType<PlanetViewModel>().OrderBy(planet2 => Vector3.Distance(fleetLocation, planet2.Position)).
                     FirstOrDefault(planet2 => Vector3.Distance(fleetLocation, planet2.Position) < planet2.PatrolRadius);

        // Random.value lies in [0, 1], so the planet battle roll succeeds with probability 1 minus
        // NO_ZONE_ENCOUNTER_EVENT_CHANCE.
        bool battleOnPlanet = UnityEngine.Random.value > Consts.NO_ZONE_ENCOUNTER_EVENT_CHANCE;

        // A planet battle needs a patrolled planet with forces, a fleet not on an explorable body,
        // and a won roll. Otherwise a random event is tried only if the fleet is not on a body or
        // that body has no forces.
        if (planet != null && position.ExplorableBody == null && planet.PlanetForces != PlanetForces.NONE && battleOnPlanet != false) {
            ExecuteCommand(storyEventManager.GeneratePlanetBattle, planet);
        }
        else if (position.ExplorableBody == null || position.ExplorableBody.PlanetForces == PlanetForces.NONE) {
            //no planet nearby, or player is exactly over planet - generate some random event
            StoryEventManagerViewModel.XmlEvent eventXml =
                storyEventManager.XmlContainer.events.Where(x => x.random).
                                  ToList().GetRandomByWeight(Consts.NO_RANDOM_EVENT_CHANCE);

            // Only events flagged random are candidates, and a null weighted pick queues nothing.
            if (eventXml != null) {
                StoryEventViewModel storyEvent = GenerateStoryEvent(eventXml, null);
                ExecuteCommand(storyEventManager.AddCreatedEvent, storyEvent);
            }
        }
    }

    public override void GeneratePlanetCaptureBattle(StoryEventManagerViewModel storyEventManager, ExplorableBodyViewModel arg) {
        base.GeneratePlanetCaptureBattle(storyEventManager, arg);

        // No fleet owner, or an owner that is not player-controlled, means a capture. A
        // player-owned body means a defense, which uses the other trigger and always overrides the
        // option faction below.
        var capturing = arg.FleetOwner == null || !arg.FleetOwner.PlayerControlled;

        string trigger = !capturing ? "DEFENSE_PLANET_BATTLE" : "CAPTURE_PLANET_BATTLE";

        // First throws if no XML event has this trigger.
        var eventXml = storyEventManager.XmlContainer.events.Where(x => x.trigger == trigger).First();
        StoryEventViewModel storyEvent = GenerateStoryEvent(eventXml, arg);

        // AttackPower is raised to at least one step, so the multiplier never starts below that
        // step.
        arg.AttackPower = Mathf.Max(arg.AttackPower, Consts.PLANET_DANGER_RAISE_STEP);

        float mult = arg.AttackPower;
        if (arg.DangerLevel >= Consts.PLANET_CAPTURED_LEVEL && !capturing) mult *= 2f;

        // Any unlisted Rarity throws. Example: AttackPower 0.4 on a rare body, defended at or
        // above PLANET_CAPTURED_LEVEL, gives 0.4 × 2 × 3 = 2.4, so the battle options get
        // RelativePoints 4.8.
        switch (arg.Rareness) {
            case Rarity.COMMON:
                break;
            case Rarity.UNCOMMON:
                mult *= 1.5f;
                break;
            case Rarity.RARE:
                mult *= 3f;
                break;
            case Rarity.LEGENDARY:
                mult *= 5f;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Only options whose battle has positive points are changed. A capture fills in the body's
        // faction only where the XML left NONE, while a defense always uses DangerFaction.
        storyEvent.Options.Where(option => option.BattleDesc != null && option.BattleDesc.RelativePoints > 0).ForEach(option => {
            option.BattleDesc.Tag = PlanetForces.MILITARY;
            option.CapturesPlanet = true;
            option.BattleDesc.RelativePoints = 2f * mult;

            if (capturing) {
                if (option.BattleDesc.Faction == FactionNameEnum.NONE && arg.Faction != null) {
                    option.BattleDesc.Faction = arg.Faction.NameKey;
                }
            }
            else option.BattleDesc.Faction = arg.DangerFaction.NameKey;
        });

        // Raises AttackPower for the next battle, clamped between one step and 1. With a step of
        // 0.1, 0.4 becomes 0.5. The options above have already used the old value.
        arg.AttackPower = Mathf.Clamp(arg.AttackPower + Consts.PLANET_DANGER_RAISE_STEP, Consts.PLANET_DANGER_RAISE_STEP, 1);
        ExecuteCommand(storyEventManager.AddCreatedEvent, storyEvent);
    }

    public override void GeneratePlanetBattle(StoryEventManagerViewModel storyEventManager, ExplorableBodyViewModel arg) {
        base.GeneratePlanetBattle(storyEventManager, arg);

        //so far we have per planet battles only
        var eventXml =
            storyEventManager.XmlContainer.events.Where(x => x.trigger == "ENEMY_BASE_ZONE").ToList().GetRandomByWeight(0f);

        // Options take the body's own PlanetForces as their tag, and take its faction only where
        // the XML left NONE. A null weighted pick queues nothing.
        if (eventXml != null) {
            StoryEventViewModel storyEvent = GenerateStoryEvent(eventXml, arg);

            storyEvent.Options.Where(option => option.BattleDesc != null && option.BattleDesc.RelativePoints > 0).ForEach(option => {
                option.BattleDesc.Tag = arg.PlanetForces;
                if (option.BattleDesc.Faction == FactionNameEnum.NONE && arg.Faction != null) {
                    option.BattleDesc.Faction = arg.Faction.NameKey;
                }
            });

            ExecuteCommand(storyEventManager.AddCreatedEvent, storyEvent);
        }
    }

    /// <summary>
    /// Unlike AddEvent, this returns the built event without queueing it, and throws when no XML
    /// event has the id.
    /// </summary>
    public StoryEventViewModel GenerateStoryEvent(StoryEventManagerViewModel storyEventManager, string id, ExplorableBodyViewModel source) {
        StoryEventManagerViewModel.XmlEvent incomingStoryEventXml = storyEventManager.XmlContainer.events.FirstOrDefault(x => x.id == id);

        if (incomingStoryEventXml != null) return GenerateStoryEvent(incomingStoryEventXml, source);
        throw new Exception("Failed to find an event " + id);
    }

    public StoryEventViewModel GenerateQuestStoryEvent(StoryEventManagerViewModel storyEventManager, string id, QuestViewModel quest) {
        StoryEventManagerViewModel.XmlEvent incomingStoryEventXml = storyEventManager.XmlContainer.events.FirstOrDefault(x => x.id == id);

        if (incomingStoryEventXml == null) throw new Exception("Failed to find an event " + id);

        string planetId = incomingStoryEventXml.planet;
        // The source is the PlanetBody of the quest's PlanetsInfo entry whose Id matches the
        // event's planet. First throws when no entry matches.
        ExplorableBodyViewModel source = quest.PlanetsInfo.Where(info => info.Id == planetId).Select(info => info.PlanetBody).First();

        return GenerateStoryEvent(incomingStoryEventXml, source);
    }

    /// <summary>
    /// Each option gets its own StoryEventOption and, when present, a new BattleDescription. This
    /// way the point and faction changes made by the Generate methods affect only this event.
    /// </summary>
    private StoryEventViewModel GenerateStoryEvent(StoryEventManagerViewModel.XmlEvent storyEventXml, ExplorableBodyViewModel source) {
        StoryEventViewModel storyEvent = StoryEventController.CreateStoryEvent();

        storyEvent.Id = storyEventXml.id;
        storyEvent.Origin = source;
        storyEvent.Quest = storyEventXml.quest;
        storyEvent.Planet = storyEventXml.planet;

        storyEventXml.options.ForEach(option => {
            var storyEventOption = new StoryEventOption();

            storyEventOption.TitleKey = option.titleKey;

            storyEventOption.NextEventId = option.nextEventId;
            storyEventOption.NextQuestEventId = option.nextQuestEventId;
            storyEventOption.AppliedStatusId = option.appliedStatusId;
            storyEventOption.AppliedStatusLength = option.appliedStatusLength;
            storyEventOption.AddsFlag = option.addsFlag;
            storyEventOption.FinishesQuest = option.finishesQuest;
            storyEventOption.FinishesSubQuestId = option.finishesSubQuestId;
            storyEventOption.UnlocksAchievement = option.unlocksAchievement;

            storyEventOption.AvailabilityClause.AddRange(option.availabilityClause);

            if (option.battleDesc != null) {
                var battleDesc = new BattleDescription();

                battleDesc.Tag = option.battleDesc.tag;
                battleDesc.RelativePoints = option.battleDesc.relativePoints;
                battleDesc.Faction = option.battleDesc.faction;
                battleDesc.WonEventId = option.battleDesc.wonEventId;

                storyEventOption.BattleDesc = battleDesc;
            }

            // Parent lets ApplySelectedOption and RemoveCurrentEvent reach the event and its
            // Origin from a chosen option.
            storyEventOption.Parent = storyEvent;

            storyEvent.Options.Add(storyEventOption);
        });

        return storyEvent;
    }

    public override void AddEvent(StoryEventManagerViewModel storyEventManager, string arg) {
        base.AddEvent(storyEventManager, arg);

        StoryEventManagerViewModel.XmlEvent incomingStoryEventXml = storyEventManager.FindEventById(arg);

        if (incomingStoryEventXml != null) {
            var incomingStoryEvent = GenerateStoryEvent(incomingStoryEventXml, null);
            // An event added to an empty queue becomes the head and opens a new chain. Otherwise
            // it waits, and it may open a chain later in RemoveCurrentEvent.
            if (storyEventManager.PendingEvents.Count == 0) storyEventManager.CurrentChainEvent = incomingStoryEvent;
            storyEventManager.PendingEvents.Add(incomingStoryEvent);
        }
        else throw new Exception("Failed to find an event " + arg);
    }

    public override void AddCreatedEvent(StoryEventManagerViewModel storyEventManager, StoryEventViewModel arg) {
        base.AddCreatedEvent(storyEventManager, arg);

        // Same queueing rule as AddEvent, applied to an event already built by a Generate method.
        if (storyEventManager.PendingEvents.Count == 0) storyEventManager.CurrentChainEvent = arg;
        storyEventManager.PendingEvents.Add(arg);
    }

    public override void ContinueEvent(StoryEventManagerViewModel storyEventManager, string arg) {
        base.ContinueEvent(storyEventManager, arg);

        if (storyEventManager.PendingEvents.Count == 0) throw new Exception("can't continue event - storyEventManager.PendingEvents.Count == 0");

        var incomingStoryEvent = GenerateStoryEvent(storyEventManager.FindEventById(arg), null);
        incomingStoryEvent.ChainEvent = storyEventManager.CurrentChainEvent;
        // Index 1 places the follow-up right after the event in play, ahead of older queued
        // events. Its ChainEvent stops RemoveCurrentEvent from closing the chain.
        storyEventManager.PendingEvents.Insert(1, incomingStoryEvent);
    }

    public override void ApplySelectedOption(StoryEventManagerViewModel storyEventManager, StoryEventOption arg) {
        base.ApplySelectedOption(storyEventManager, arg);

        if (!string.IsNullOrEmpty(arg.AppliedStatusId)) ExecuteCommand(storyEventManager.ApplyFleetStatus, arg);
        // ContinueEvent must run before the RemoveCurrentEvent at the end of this method, because
        // it inserts behind the head and throws on an empty queue.
        if (!string.IsNullOrEmpty(arg.NextEventId)) ExecuteCommand(storyEventManager.ContinueEvent, arg.NextEventId);

        if (!string.IsNullOrEmpty(arg.NextQuestEventId)) {
            var currentQuest = storyEventManager.ParentGameRootManager.CurrentQuest;
            currentQuest.Controller.ExecuteCommand(currentQuest.AddNextQuestEvent, arg.NextQuestEventId);
        }

        if (!string.IsNullOrEmpty(arg.AddsFlag)) {
            var currentQuest = storyEventManager.ParentGameRootManager.CurrentQuest;
            currentQuest.CurrentKeys.Add(arg.AddsFlag);
        }

        if (!string.IsNullOrEmpty(arg.UnlocksAchievement)) AchievementsManager.ReportAchievement(arg.UnlocksAchievement);

        if (!string.IsNullOrEmpty(arg.FinishesSubQuestId)) {
            var currentQuest = storyEventManager.ParentGameRootManager.CurrentQuest;
            currentQuest.FinishedSubEventIds.Add(arg.FinishesSubQuestId);

            // Each finished subquest is also reported as a custom analytics event carrying its id.
            Analytics.CustomEvent("SUBQUEST_FINISHED", new Dictionary<string, object> {
                {"SUBQUEST_NAME", arg.FinishesSubQuestId}
            });
        }
        if (arg.FinishesQuest) {
            var currentQuest = storyEventManager.ParentGameRootManager.CurrentQuest;
            currentQuest.Completed = true;
            storyEventManager.ParentGameRootManager.Controller.ExecuteCommand(storyEventManager.ParentGameRootManager.FinishCurrentQuest);
        }

        if (arg.BattleDesc != null) {
            var currentQuest = storyEventManager.ParentGameRootManager.CurrentQuest;
            var battleDesc = arg.BattleDesc;
            // The battle records the option that caused it and the event's origin body before the
            // quest fills the fleet for battle.
            battleDesc.CausingEvent = arg;
            battleDesc.Origin = arg.Parent.Origin;
            currentQuest.Controller.ExecuteCommand(currentQuest.PopulateFleetForBattle, battleDesc);
        }

        ExecuteCommand(storyEventManager.RemoveCurrentEvent, arg);
    }

    public override void RemoveCurrentEvent(StoryEventManagerViewModel storyEventManager, StoryEventOption arg) {
        base.RemoveCurrentEvent(storyEventManager, arg);
        // Pops the head; RemoveAt throws if the queue is already empty.
        storyEventManager.PendingEvents.RemoveAt(0);

        //it may happen that other state removed our current event in the meantime, so double-check here
        if (storyEventManager.PendingEvents.Count > 0) {
            StoryEventViewModel nextStoryEvent = storyEventManager.PendingEvents[0];
            // A null ChainEvent starts a new chain, so the old chain event is told it has finished
            // and is then replaced. Example: with queue [A] and an option continuing to B, the
            // queue becomes [A, B], then [B] with A still current. A finishes only when B is
            // removed and the queue is empty.
            if (nextStoryEvent.ChainEvent == null) {
                if (storyEventManager.CurrentChainEvent != null) storyEventManager.CurrentChainEvent.Controller.ExecuteCommand(storyEventManager.CurrentChainEvent.EventIsFinished, arg);
                storyEventManager.CurrentChainEvent = nextStoryEvent;
            }
        }
        else {
            if (storyEventManager.CurrentChainEvent != null) storyEventManager.CurrentChainEvent.Controller.ExecuteCommand(storyEventManager.CurrentChainEvent.EventIsFinished, arg);
            storyEventManager.CurrentChainEvent = null;
        }

        // Events built with a null source skip removal from a body's Events list.
        if (arg.Parent.Origin != null) arg.Parent.Origin.Events.Remove(arg.Parent);
    }

    public override void ApplyFleetStatus(StoryEventManagerViewModel storyEventManager, StoryEventOption eventOption) {
        base.ApplyFleetStatus(storyEventManager, eventOption);

        StatusViewModel status = StatusController.CreateStatusById(eventOption.AppliedStatusId);
        var incomingStatus = ActiveStatusController.CreateActiveStatus();
        incomingStatus.Status = status;

        var resMult = GameRootManager.Difficulty.ResourcesPowerMult;

        // Only positive metal, artifact, crystal and research effects are scaled by
        // ResourcesPowerMult, so difficulty changes gains and leaves losses as written. With a
        // multiplier of 1.5, +100 metal becomes 150, while −50 stays −50.
        incomingStatus.Status.GetInstantEffects()
                  .Where(
                         effect =>
                         effect.Type.Name == EffectType.METAL || effect.Type.Name == EffectType.ARTIFACTS ||
                         effect.Type.Name == EffectType.CRYSTALS || effect.Type.Name == EffectType.RESEARCH).Where(effect => effect.Power > 0).ForEach(
                                                                                                                                                    effect =>
                                                                                                                                                    effect.Power *= resMult);

        incomingStatus.TimeLeft = eventOption.AppliedStatusLength;
        GameRootManager.PlayerFleet.Controller.ExecuteCommand(GameRootManager.PlayerFleet.AddFleetStatus, incomingStatus);
    }

    #endregion
}
