/*
 * Drives the travel scene through the same commands its buttons run, then checks the map, flight,
 * fuel, planets, story events, statuses, battles and how a quest ends. Travel starts a new game
 * and enters a quest. Day advances one step. Fly and FlyTo give travel orders and pass days until
 * the fleet arrives. Choose, Answer, Offered and Front work on the front of the story event queue.
 * Every helper looks up the current root through host.Root() each time it is called, so it keeps
 * working after a scene change. Tests that depend on a random roll first seed UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>The travel scene reached from the base: map, moves, planets, events, statuses, battles and the way back.</summary>
public class TravelJobsTests {
    static GameHost Travel(string quest = "QUEST_FIRST_CONTACT") {
        return Play.NewGame().StartQuest(quest);
    }

    /// <summary>
    /// One NextStep is one game day.
    /// </summary>
    static void Day(GameHost host) { host.Exec(host.Root().NextStep); }

    /// <summary>Orders the fleet to the position, as the travel button does, and lets days pass until it is there;
    /// dialogs that come up on the way are answered with their last option.</summary>
    static void Fly(GameHost host, FleetPosition to) {
        var fleet = host.Root().PlayerFleet;
        host.Exec(fleet.Travel, to);
        // The loop stops after 40 days, when the target is cleared, or when the fleet sits at the
        // target body. For a system target ExplorableBody is null and only the first two stops
        // apply.
        for (var day = 0; day < 40 && fleet.TargetPosition != null && (to.ExplorableBody == null || fleet.CurrentPosition.ExplorableBody != to.ExplorableBody); day++) {
            Day(host);
            // Dialogs are answered only while the fleet is still on its way. An event raised by
            // arriving at the body is left at the front for the caller to check.
            if (fleet.TargetPosition != null && fleet.CurrentPosition.ExplorableBody != to.ExplorableBody) Answer(host);
        }
    }

    /// <summary>Flies to a body; in another system the button first takes the fleet to that system.</summary>
    static void FlyTo(GameHost host, ExplorableBodyViewModel body) {
        // A body in another system takes two legs: first to that system, then to the body.
        if (host.Root().PlayerFleet.CurrentPosition.StellarSystem != body.ParentStellarSystem) Fly(host, new FleetPosition(body.ParentStellarSystem));
        Fly(host, new FleetPosition(body));
    }

    /// <summary>The options the event dialog offers: those whose flags are all known.</summary>
    static List<StoryEventOption> Offered(GameHost host) {
        var root = host.Root();
        // Known keys are the global story flags plus the current quest's keys. An option with an
        // empty clause is always offered, since All holds on an empty list.
        var keys = root.StoryFlags.Concat(root.CurrentQuest.CurrentKeys).ToList();
        return root.StoryEventManager.PendingEvents[0].Options.Where(option => option.AvailabilityClause.All(keys.Contains)).ToList();
    }

    /// <summary>Picks an option of the front event as its dialog button does (the last one offered when null).</summary>
    static void Choose(GameHost host, string titleKey) {
        var manager = host.Root().StoryEventManager;
        var storyEvent = manager.PendingEvents[0];
        // Single throws when the title is not offered or is offered twice. Last throws when
        // nothing is offered.
        var option = titleKey == null ? Offered(host).Last() : Offered(host).Single(o => o.TitleKey == titleKey);
        // The option goes first to the event and then to the manager, the two calls the dialog
        // button makes.
        host.Exec(storyEvent.ApplyOption, option);
        host.Exec(manager.ApplySelectedOption, option);
    }

    /// <summary>
    /// Drains the queue, including any follow-up events the chosen options add. It would loop
    /// forever on an event that never leaves the queue.
    /// </summary>
    static void Answer(GameHost host) { while (Front(host) != null) Choose(host, null); }

    static string Front(GameHost host) {
        var pending = host.Root().StoryEventManager.PendingEvents;
        // The id of the front event, or null when the queue is empty.
        return pending.Count > 0 ? pending[0].Id : null;
    }

    [Theory]
    [InlineData("QUEST_FIRST_CONTACT", 1)]
    [InlineData("QUEST_FREE_ROAM_TRIANGULUM", 0)]
    public void StartingAQuestBuildsTheMapPlacesTheFleetAndLeavesOnlyItsOwnStoryEvents(string questKey, int subQuestEvents) {
        var host = Travel(questKey);
        var root = host.Root();
        var galaxy = root.Galaxy;
        var quest = root.CurrentQuest;
        // The story quest is looked up by name. It can be the running quest or, in free roam,
        // another quest of the base.
        var story = root.PlayerBase.Quests.First(q => q.NameKey == "QUEST_FIRST_CONTACT");

        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Equal(questKey, quest.NameKey);
        Assert.Equal(3, galaxy.Systems.Count(system => system.QuestCreator == story));
        // Every system in the galaxy has exactly four planets.
        Assert.All(galaxy.Systems, system => Assert.Equal(4, system.Planets.Count));
        var reached = new HashSet<StellarSystemViewModel> { quest.StartingSystem };
        // Flood fill over wormholes from the starting system. Each pass adds both ends of every
        // wormhole that crosses the reached boundary, and the loop ends on the first pass that
        // finds none. Example: with A–B and B–C starting at A, pass one adds B, pass two adds C,
        // pass three stops. The non-short-circuit | makes both Add calls run.
        for (var grown = true; grown;)
            grown = galaxy.Wormholes.Where(w => reached.Contains(w.SideA) != reached.Contains(w.SideB)).ToList()
                .Select(w => reached.Add(w.SideA) | reached.Add(w.SideB)).ToList().Any();
        Assert.Equal(galaxy.Systems.Count, reached.Count);
        // Faction-held planets that are not quest planets must all be military with a patrol
        // radius of 30.
        var held = galaxy.Systems.SelectMany(s => s.Planets).Where(p => p.Faction != null && !quest.PlanetsInfo.Any(i => i.PlanetBody == p)).ToList();
        Assert.NotEmpty(held);
        Assert.All(held, p => Assert.Equal((PlanetForces.MILITARY, 30f), (p.PlanetForces, p.PatrolRadius)));

        var enemyBase = story.PlanetsInfo.Single(i => i.Id == "ENEMY_BASE").PlanetBody;
        // The enemy base has no planet forces only when the story quest is the one being played.
        // The other values hold in both quests.
        Assert.Equal((FactionNameEnum.FACTION_KALTHEM, quest == story, true, "ORBIT_RADIATION_BELT", "SYSTEM_NEBULA"),
            (enemyBase.Faction.NameKey, enemyBase.PlanetForces == PlanetForces.NONE, enemyBase.NonColonizable, enemyBase.OrbitStatus.Id, enemyBase.ParentStellarSystem.StellarSystemStatus.Id));
        var outpost = story.PlanetsInfo.Single(i => i.Id == "OUTPOST").PlanetBody.ParentStellarSystem;
        Assert.Contains(galaxy.Wormholes, w => w.Connects(outpost) && w.Connects(story.StartingSystem));
        // The planet entry with a null Id is the one that carries the sub-quest event.
        Assert.Equal(subQuestEvents, story.PlanetsInfo.Single(i => i.Id == null).PlanetBody.Events.Count(e => e.Id == "SUB_1_DERELICT"));

        var position = root.PlayerFleet.CurrentPosition;
        Assert.Equal((quest.StartingSystem, true), (position.StellarSystem, position.StellarSystem.Explored));
        // Arrival puts the quest's initial event at the front of the queue.
        Assert.Equal(quest.InitialEventId, Front(host));
    }

    [Fact]
    public void TheSelectionHoldsOneThingAtATime() {
        var host = Travel();
        var selection = host.Get<SelectionSystemViewModel>("SelectionSystem");
        var fleet = host.Root().PlayerFleet;
        var system = fleet.CurrentPosition.StellarSystem;
        var body = system.Planets[0];
        var ship = fleet.Ships[0];

        // Each Select call clears what was selected before, whatever its kind, both in the
        // selection system and on the object's own Selected flag.
        host.Exec(selection.SelectStellarSystem, system);
        Assert.True(system.Selected);
        host.Exec(selection.SelectExplorableBody, body);
        Assert.Equal((false, true, (StellarSystemViewModel)null, body), (system.Selected, body.Selected, selection.SelectedStellarSystem, selection.SelectedExplorableBody));
        host.Exec(selection.SelectFleet, fleet);
        Assert.Equal((false, (ExplorableBodyViewModel)null, fleet), (body.Selected, selection.SelectedExplorableBody, selection.SelectedFleet));
        host.Exec(selection.SelectShip, ship);
        Assert.Equal(((FleetViewModel)null, ship, true), (selection.SelectedFleet, selection.SelectedShip, ship.Selected));
        host.Exec(selection.Reset);
        Assert.Equal(((ShipViewModel)null, false), (selection.SelectedShip, ship.Selected));
    }

    [Fact]
    public void TheFleetFliesToABodyThenLeavesOrbitAndJumpsThroughAWormholeSpendingFuelEachDay() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var start = fleet.CurrentPosition.StellarSystem;
        var body = start.Planets.OfType<PlanetViewModel>().First(p => p.OrbitStatus != null);
        var triggers = new List<StatusViewModel>();
        // Records every status the fleet pushes as a planet or system trigger, to check later that
        // orbit and system statuses were raised.
        fleet.PlanetStatusTriggerProperty.Subscribe(triggers.Add);
        fleet.SystemStatusTriggerProperty.Subscribe(triggers.Add);

        host.Exec(fleet.Travel, new FleetPosition(body));
        for (var day = 0; day < 20 && fleet.CurrentPosition.ExplorableBody == null; day++) {
            var from = fleet.CurrentPosition.SpacePosition;
            // The expected fuel after a day is the current fuel plus the Power of the fleet's
            // consumption, compared to three decimals.
            var fuel = fleet.Stats.GetStatValue(EffectType.FUEL) + fleet.GetFleetFuelConsumption().Power;
            Day(host);
            Assert.Equal(fuel, fleet.Stats.GetStatValue(EffectType.FUEL), 3);
            // In open space each day covers exactly FleetTravelSpeed. The arrival day is left out,
            // since it ends in orbit.
            if (fleet.CurrentPosition.ExplorableBody == null)
                Assert.Equal(fleet.FleetTravelSpeed, Vector3.Distance(from, fleet.CurrentPosition.SpacePosition), 3);
        }
        Assert.Same(body, fleet.CurrentPosition.ExplorableBody);
        Assert.Contains(body.OrbitStatus, triggers);
        Assert.Contains(body.OrbitStatus, fleet.Ships[0].GetAllStatuses());

        // An unexplored neighbour reached through an active wormhole that has a system status, so
        // its trigger can be checked on arrival.
        var next = start.GetActiveWormholes().Select(w => w.GetOther(start)).First(s => !s.Explored && s.StellarSystemStatus != null);
        host.Exec(fleet.Travel, new FleetPosition(next));
        Day(host);
        Assert.Null(fleet.CurrentPosition.ExplorableBody);
        // One day after the order the fleet has left orbit but is still between 0.1 and 4 units
        // from the body, and the orbit status is gone.
        Assert.InRange(Vector3.Distance(body.Position, fleet.CurrentPosition.SpacePosition), 0.1f, 4f);
        Assert.DoesNotContain(body.OrbitStatus, fleet.Ships[0].GetAllStatuses());
        for (var day = 0; day < 30 && fleet.CurrentPosition.StellarSystem == start; day++) Day(host);
        // The jump lands at the new system's jump point toward the old one, marks the system
        // explored and clears the target.
        Assert.Equal((next, next.GetJumpPoint(start), true, (FleetPosition)null),
            (fleet.CurrentPosition.StellarSystem, fleet.CurrentPosition.SpacePosition, next.Explored, fleet.TargetPosition));
        Assert.Contains(next.StellarSystemStatus, triggers);

        // One Travel order to a body in another system has to route through the wormhole without
        // help, within 60 days.
        host.Exec(fleet.Travel, new FleetPosition(body));
        for (var day = 0; day < 60 && fleet.CurrentPosition.ExplorableBody == null; day++) Day(host);
        Assert.Same(body, fleet.CurrentPosition.ExplorableBody);
    }

    [Fact]
    public void RunningOutOfFuelFailsTheQuest() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        // Each ship is set to 0.5 fuel, and UpdateFleetVariables carries that into the fleet stats
        // before the day passes. The quest then fails for lack of fuel and the fleet loses its
        // position.
        fleet.Ships.ForEach(ship => ship.ComputedStatuses.SetStatValue(EffectType.FUEL, 0.5f));
        host.Exec(fleet.UpdateFleetVariables);
        Day(host);
        var entry = fleet.Journal.Last();
        Assert.Equal(("QUEST_FAILED", "QUEST_FAILED_FUEL_DESC", true, (FleetPosition)null),
            (entry.Name, entry.Description, entry.QuestFinisher, fleet.CurrentPosition));
    }

    [Theory]
    [InlineData(false, 0.5f, 4, true)]
    [InlineData(false, 0.5f, 3, false)]
    [InlineData(true, 1f, 4, true)]
    [InlineData(true, 1f, 7, false)]
    public void ProbingAndRaidingAPlanetSucceedOrFailOnTheRollForTheirDepth(bool raid, float depth, int seed, bool success) {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var flag = raid ? EffectFlag.RAIDED : EffectFlag.PROBED;
        var tool = raid ? EffectType.TROOPERS : EffectType.PROBES;
        // A planet in the starting system holding a positive non-fuel resource that carries the
        // action's flag.
        var planet = fleet.CurrentPosition.StellarSystem.Planets.First(p => p.Resources.Any(r => r.Power > 0 && r.Type.Flags.Contains(flag) && r.Type.Name != EffectType.FUEL));
        FlyTo(host, planet);
        var resource = planet.Resources.First(r => r.Type.Flags.Contains(flag) && r.Type.Name != EffectType.FUEL);
        var (power, held, tools) = (resource.Power, fleet.Stats.GetStatValue(resource.Type.Name), fleet.Stats.GetStatValue(tool));

        UnityEngine.Random.InitState(seed);
        host.Exec(raid ? fleet.RaidPlanet : fleet.ProbePlanet, depth);

        Assert.Equal((raid ? "JOURNAL_RAID_" : "JOURNAL_PROBING_") + (success ? "SUCCESSFUL" : "FAILED"), fleet.Journal.Last().Name);
        // One probe or trooper is spent whatever the outcome.
        Assert.Equal(tools - 1, fleet.Stats.GetStatValue(tool), 3);
        Assert.Equal(!success, planet.Resources.Contains(resource));
        var gain = fleet.Stats.GetStatValue(resource.Type.Name) - held;
        // On success the gain lies between (0.3 + 0.56·depth)·power and (0.3 + 0.7·depth)·power,
        // give or take 0.01. Example: depth 0.5 and power 100 give 58 to 65. Depth 1 gives 86 to
        // 100.
        if (success) Assert.InRange(gain, (0.3f + 0.56f * depth) * power - 0.01f, (0.3f + 0.7f * depth) * power + 0.01f);
        else Assert.Equal(0f, gain);
    }

    [Fact]
    public void ColonizingTakesAnUnownedPlanetAndCapturingAHeldOneQueuesACaptureBattle() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var planets = fleet.CurrentPosition.StellarSystem.Planets;
        var free = planets.First(p => p.Faction == null && !p.NonColonizable);
        FlyTo(host, free);
        // An unowned colonizable planet is taken at once: it gets the player's faction, no forces
        // and zero danger.
        host.Exec(fleet.CapturePlanet);
        Assert.Equal((fleet.Faction, fleet, PlanetForces.NONE, 0f), (free.Faction, free.FleetOwner, free.PlanetForces, free.DangerLevel));
        Assert.Contains(free, fleet.OwnedPlanets);

        var held = planets.First(p => p.Faction != null && !p.Faction.Player && !p.NonColonizable);
        FlyTo(host, held);
        // Arrival dialogs are cleared first so that the capture event ends up at the front.
        Answer(host);
        // Expected attack: AttackPower raised to at least 0.25, times 1, 1.5, 3 or 5 by rareness.
        // Example: AttackPower 0.1 at rareness 2 gives 0.25·3 = 0.75, and the battle carries twice
        // that, 1.5.
        var attack = Mathf.Max(held.AttackPower, 0.25f) * new[] { 1f, 1.5f, 3f, 5f }[(int)held.Rareness];
        host.Exec(fleet.CapturePlanet);
        Assert.Equal("CAPTURE_PLANET", Front(host));
        var battle = host.Root().StoryEventManager.PendingEvents[0].Options.Single(o => o.BattleDesc != null);
        // A held planet is not captured right away: it stays without a fleet owner until the
        // battle.
        Assert.Equal((PlanetForces.MILITARY, true, held.Faction.NameKey, 2f * attack, (FleetViewModel)null),
            (battle.BattleDesc.Tag, battle.CapturesPlanet, battle.BattleDesc.Faction, battle.BattleDesc.RelativePoints, held.FleetOwner));
    }

    [Fact]
    public void AnOwnedPlanetDrawsDangerDailyThenABlockadeBattleAndIsLostAtFullDanger() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var planet = fleet.CurrentPosition.StellarSystem.Planets.First(p => p.Faction == null && !p.NonColonizable);
        FlyTo(host, planet);
        host.Exec(fleet.CapturePlanet);
        Day(host);
        // One day of ownership adds exactly GetDangerGain to the danger level.
        Assert.Equal(planet.GetDangerGain(), planet.DangerLevel, 5);

        // At 0.695 no danger faction is set yet. One more day of gain must assign a faction that
        // is not the player's.
        planet.DangerLevel = 0.695f;
        Assert.Null(planet.DangerFaction);
        Day(host);
        Assert.False(planet.DangerFaction.Player);

        // With danger at the blockade level, leaving for the star and coming back triggers a
        // defense battle against the danger faction.
        planet.DangerLevel = Consts.PLANET_BLOCKADE_LEVEL;
        FlyTo(host, fleet.CurrentPosition.StellarSystem.Star);
        FlyTo(host, planet);
        Assert.Equal("DEFEND_PLANET", Front(host));
        Assert.Equal(planet.DangerFaction.NameKey, host.Root().StoryEventManager.PendingEvents[0].Options.Single(o => o.BattleDesc != null).BattleDesc.Faction);

        // At 0.999 one more day of danger gain loses the planet.
        planet.DangerLevel = 0.999f;
        Day(host);
        Assert.Equal("JOURNAL_YOUR_PLANET_CAPTURED_TITLE", fleet.Journal.Last().Name);
    }

    [Fact]
    public void OrbitingAStarThatGivesFuelRefuelsTheFleet() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var star = fleet.CurrentPosition.StellarSystem.Star;
        // Precondition: the starting star's orbit effects include a negative FUEL_CONSUMPTION,
        // which is what makes it refuel.
        Assert.Contains(star.OrbitStatus.GetOngoingEffects(), e => e.Type.Name == EffectType.FUEL_CONSUMPTION && e.Power < 0);
        FlyTo(host, star);
        var fuel = fleet.Stats.GetStatValue(EffectType.FUEL);
        Day(host);
        Assert.True(fleet.Stats.GetStatValue(EffectType.FUEL) > fuel);
        // After 60 more days in orbit, no ship's fuel may be above its MAX_FUEL.
        for (var day = 0; day < 60; day++) Day(host);
        Assert.All(fleet.Ships, ship => Assert.True(ship.ComputedStatuses.GetStatValue(EffectType.FUEL) <= ship.ComputedStatuses.GetStatValue(EffectType.MAX_FUEL)));
    }

    [Fact]
    public void TheFirstContactStoryRunsThroughItsPlanetsToAVictoryAndItsAwardAtTheBase() {
        var host = Travel();
        var root = host.Root();
        var quest = root.CurrentQuest;
        var fleet = root.PlayerFleet;
        Func<string, ExplorableBodyViewModel> planet = id => quest.PlanetsInfo.Single(i => i.Id == id).PlanetBody;

        // Follows the first contact story step by step: start details, briefing, outpost rescue,
        // infiltration of the enemy base and victory.
        Choose(host, "MISSION_1_START_DETAILS");
        Assert.Equal("MISSION_1_BRIEFING", Front(host));
        Choose(host, "MISSION_1_BRIEFING_GO");
        Assert.Null(Front(host));
        Assert.Equal("MISSION_1_OUTPOST", planet("OUTPOST").Events.Single().Id);

        FlyTo(host, planet("OUTPOST"));
        Assert.Equal("MISSION_1_OUTPOST", Front(host));
        Choose(host, "MISSION_1_OUTPOST_RESCUE");
        Assert.Empty(planet("OUTPOST").Events);
        // The rescue gives the fleet a celebration status and makes MISSION_1_SURVIVOR the only
        // quest key.
        Assert.Equal(("EVENT_CREW_CELEBRATION", "MISSION_1_SURVIVOR"), (fleet.OtherStatusTrigger.Status.Id, quest.CurrentKeys.Single()));

        FlyTo(host, planet("ENEMY_BASE"));
        Assert.Equal("MISSION_1_BASE", Front(host));
        // With the survivor key known, three options are offered at the enemy base.
        Assert.Equal(3, Offered(host).Count);
        Choose(host, "MISSION_1_BASE_INFILTRATE");
        // METAL is read before the victory, so the last check sees exactly the award added once
        // the base is loaded.
        var metal = fleet.Stats.GetStatValue(EffectType.METAL);
        Choose(host, "MISSION_1_VICTORY_HOME");
        var entry = fleet.Journal.Last();
        // The metal award comes from the quest, scaled by the difficulty's resource multiplier,
        // and must match the gain in the journal entry.
        var award = quest.GetVictoryAward(root.Difficulty.ResourcesPowerMult).Single(e => e.Type.Name == EffectType.METAL).Power;
        Assert.Equal((true, "QUEST_COMPLETED", true, award), (quest.Completed, entry.Name, entry.QuestFinisher, entry.Gains.Single(e => e.Type.Name == EffectType.METAL).Power));
        Assert.Contains("QUEST_1_DONE", root.StoryFlags);

        host.Exec(root.ReturnToHomeBase);
        host.Run(1);
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        Assert.Equal((metal + award, (QuestViewModel)null), (host.Root().PlayerFleet.Stats.GetStatValue(EffectType.METAL), host.Root().CurrentQuest));
    }

    [Fact]
    public void ASubQuestFiresOnItsPlanetOffersOnlyOptionsWhoseFlagsAreKnownAndIsFinished() {
        var host = Travel();
        var root = host.Root();
        var research = root.PlayerFleet.Stats.GetStatValue(EffectType.RESEARCH);
        FlyTo(host, root.CurrentQuest.PlanetsInfo.Single(i => i.Id == null).PlanetBody);
        Assert.Equal("SUB_1_DERELICT", Front(host));
        // Only the boarding option is offered; the others need flags the game does not hold yet.
        Assert.Equal("SUB_1_DERELICT_BOARD", Offered(host).Single().TitleKey);
        Choose(host, "SUB_1_DERELICT_BOARD");
        Assert.Contains("SUB_1_DERELICT", root.CurrentQuest.FinishedSubEventIds);
        // Boarding gives 150 research times the difficulty's resource multiplier.
        Assert.Equal(research + 150 * root.Difficulty.ResourcesPowerMult, root.PlayerFleet.Stats.GetStatValue(EffectType.RESEARCH), 2);
    }

    [Fact]
    public void PatrolsMeetTheFleetNearGuardedPlanetsAndRandomEventsComeElsewhere() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var system = fleet.CurrentPosition.StellarSystem;
        Answer(host);
        var guarded = system.Planets.OfType<PlanetViewModel>().First(p => p.PlanetForces != PlanetForces.NONE);
        // Places the fleet one unit past orbit radius along x from a guarded planet, close enough
        // for its patrol but not in orbit.
        fleet.CurrentPosition = new FleetPosition(guarded.Position + Vector3.right * (Consts.PLANET_ORBIT_RADIUS + 1), system);
        for (var day = 0; day < 15 && Front(host) == null; day++) Day(host);
        var patrol = host.Root().StoryEventManager.PendingEvents[0];
        var battle = patrol.Options.Single(o => o.BattleDesc != null).BattleDesc;
        Assert.Equal(("ENEMY_PATROL", guarded.PlanetForces, guarded.Faction.NameKey), (patrol.Id, battle.Tag, battle.Faction));
        // The patrol comes from a planet within its own patrol radius of the fleet.
        Assert.InRange(Vector3.Distance(fleet.CurrentPosition.SpacePosition, ((PlanetViewModel)patrol.Origin).Position), 0, patrol.Origin.PatrolRadius);

        Answer(host);
        FlyTo(host, system.Star);
        // Waits up to 400 days in the star's orbit for an event. The first one that comes must be
        // a random event.
        for (var day = 0; day < 400 && Front(host) == null; day++) Day(host);
        var random = host.Root().StoryEventManager.PendingEvents[0];
        Assert.True(host.Root().StoryEventManager.FindEventById(random.Id).random);
    }

    [Fact]
    public void StatusesFromEventsApplyTickDownAndGoAndShipTriggersFollowTheHull() {
        var host = Travel();
        var fleet = host.Root().PlayerFleet;
        var manager = host.Root().StoryEventManager;
        Answer(host);
        var speed = fleet.FleetTravelSpeed;
        // Queues the anomaly event by id; choosing to tune it gives a 10-day status.
        host.Exec(manager.AddEvent, "RANDOM_ANOMALY");
        Choose(host, "RANDOM_ANOMALY_TUNE");
        host.Frames(2);
        var tuning = fleet.Statuses.Single();
        Assert.Equal(("EVENT_ENGINE_TUNING", 10), (tuning.Status.Id, tuning.TimeLeft));
        // Two frames let the computed speed update: 20% faster while the tuning lasts.
        Assert.Equal(speed * 1.2f, fleet.FleetTravelSpeed, 3);
        // Nine days bring TimeLeft from 10 to 1. The tenth day removes the status and speed
        // returns to what it was.
        for (var day = 0; day < 9; day++) Day(host);
        Assert.Equal(1, tuning.TimeLeft);
        Day(host);
        host.Frames(2);
        Assert.Empty(fleet.Statuses);
        Assert.Equal(speed, fleet.FleetTravelSpeed, 3);

        Answer(host);
        var fuel = fleet.Stats.GetStatValue(EffectType.FUEL);
        host.Exec(manager.AddEvent, "RANDOM_ION_CLOUD");
        Choose(host, "RANDOM_ION_CLOUD_AROUND");
        // The ion cloud option costs 15 fuel at once and shows a fuel leak trigger.
        Assert.Equal(("EVENT_FUEL_LEAK", fuel - 15), (fleet.OtherStatusTrigger.Status.Id, fleet.Stats.GetStatValue(EffectType.FUEL)));

        var ship = fleet.Ships[0];
        // Sorted ids of the ship's statuses whose trigger starts with ON_HULL.
        Func<string[]> triggered = () => ship.ShipStatuses.Where(s => s.Status.Trigger.ToString().StartsWith("ON_HULL")).Select(s => s.Status.Id).OrderBy(id => id).ToArray();
        var maxHull = ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL);
        // Hull at 40% and 15% gives only the below-fifty status, 5% adds below-ten, and full hull
        // clears both. Three frames let the triggers react after each change.
        foreach (var (hull, expected) in new[] { (0.4f, new[] { "HULL_BELOW_FIFTY" }), (0.15f, new[] { "HULL_BELOW_FIFTY" }), (0.05f, new[] { "HULL_BELOW_FIFTY", "HULL_BELOW_TEN" }), (1f, new string[0]) }) {
            ship.ComputedStatuses.SetStatValue(EffectType.HULL, maxHull * hull);
            host.Frames(3);
            Assert.Equal(expected, triggered());
        }
    }

    [Fact]
    public void EngagingAPatrolPromptsABattleWithAFactionFleetAndStartsTheBattleScene() {
        var host = Travel();
        var root = host.Root();
        var fleet = root.PlayerFleet;
        var guarded = fleet.CurrentPosition.StellarSystem.Planets.First(p => p.PlanetForces == PlanetForces.MILITARY);
        FlyTo(host, guarded);
        Assert.Equal("ENEMY_PATROL", Front(host));
        Choose(host, "ENEMY_PATROL_ENGAGE");
        // Engaging the patrol sets up the current battle: the player's fleet against a fleet of
        // the planet's faction, over that planet, tagged MILITARY, heading for the fleet's
        // position. The enemy fleet is also listed among the attackers.
        var battle = root.CurrentBattle;
        Assert.Equal((fleet, guarded, guarded.Faction, PlanetForces.MILITARY, fleet.CurrentPosition),
            (battle.Player, battle.Background, battle.Enemy.Faction, battle.Enemy.CausedBy.Tag, battle.Enemy.TargetPosition));
        Assert.Contains(battle.Enemy, root.Attackers);
        Assert.NotEmpty(battle.Enemy.Ships);
        host.Exec(root.StartDetailedBattle);
        host.Run(1);
        Assert.IsType<BattleSceneManager>(host.Scene);
    }

    [Theory]
    [InlineData(false, "QUEST_FAILED_USER_DESC", typeof(PlayerBaseSceneManager))]
    [InlineData(true, "QUEST_FAILED_DESC", typeof(MainMenuManager))]
    public void GivingUpOrLosingTheFleetFailsTheQuestAndItsJournalEntryLeadsHomeOrToTheMenu(bool fleetLost, string description, Type scene) {
        var host = Travel();
        var root = host.Root();
        var fleet = root.PlayerFleet;
        // Zero hull on every ship stands for a lost fleet. ResetIsActive recomputes IsActive from
        // that before the quest is finished.
        if (fleetLost) fleet.Ships.ForEach(ship => ship.ComputedStatuses.SetStatValue(EffectType.HULL, 0));
        fleet.ResetIsActive();
        host.Exec(root.FinishCurrentQuest);
        var entry = fleet.Journal.Last();
        Assert.Equal(("QUEST_FAILED", description, true, false), (entry.Name, entry.Description, entry.QuestFinisher, root.CurrentQuest.Completed));
        // An active fleet goes home to the base. A lost fleet goes through loading to the main
        // menu.
        host.Exec(fleet.IsActive ? root.ReturnToHomeBase : root.GoLoading);
        host.Run(1);
        Assert.IsType(scene, host.Scene);
    }
}
