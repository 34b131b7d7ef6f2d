/*
 * Turns quest definitions read from an XML resource into quest view models, then drives each
 * quest's lifecycle: starting it, placing its story planets and sub-events in the generated
 * galaxy, spawning battle fleets and finishing it with journal entries and rewards.
 * PopulateGalaxyForQuest binds each planet entry to a real planet body through FindPlanet and
 * strips it with OrganizePlanetForQuest. StartQuest runs that stripping again after resource
 * population and clears the events of other story quests. FinishQuest clears the fleet's position,
 * so the next StartQuest places the fleet afresh in the starting system. Progress and outcomes are
 * also reported as analytics events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.Analytics;

public class QuestController : QuestControllerBase
{
    /// <summary>
    /// Injected; used to build story events for sub-events and for follow-up quest events.
    /// </summary>
    [Inject]
    public StoryEventManagerController StoryEventManagerController;

    /// <summary>
    /// Injected; builds the system and orbit statuses named by id in the quest data.
    /// </summary>
    [Inject]
    public StatusController StatusController;
	
	/// <summary>
	/// Injected; only passed on to GalaxyController when planets are populated with resources in
	/// StartQuest.
	/// </summary>
	[Inject]
	public PlanetaryBuildingController planetaryBuildingController;


    /// <summary>
    /// Parsed XML, loaded on first access and then reused for the controller's lifetime.
    /// </summary>
    private XmlQuestsContainer _xmlQuestsContainer;

    public XmlQuestsContainer QuestsContainer
    {
        get
        {
            // The "Quests" resource is parsed only once; later calls return the same objects, so
            // any change made to them persists.
            if (_xmlQuestsContainer == null)
                _xmlQuestsContainer = XmlQuestsContainer.Load("Quests");
            return _xmlQuestsContainer;
        }
    }

    public List<QuestViewModel> InitializeQuests()
    {
        // Builds one QuestViewModel per XML quest that passes the filter, copying fields one to
        // one.
        return QuestsContainer.quests.Where(quest =>
        {
            // In demo mode the filter also edits the cached XML quest before deciding: it zeroes
            // num and scales militaryLevel by 0.75 (2.0 becomes 1.5), even for quests it then
            // drops; only free-roam quests in TRIANGULUM are kept.
            if (Consts.DEMO_MODE)
            {
                quest.num = 0;

                quest.militaryLevel *= 0.75f;

                return quest.freeRoam && quest.location == QuestLocation.TRIANGULUM;
            }

            return true;
        }).Select(questXml =>
        {
            var quest = CreateQuest();

            quest.Num = questXml.num;
            quest.NameKey = questXml.nameKey;
            quest.UnlockKey = questXml.unlockKey;
            quest.Constellation = questXml.location;
            quest.FreeRoam = questXml.freeRoam;
            quest.MapType = questXml.mapType;
            quest.ResLevel = questXml.resLevel;
            quest.MilitaryLevel = questXml.militaryLevel;
            quest.StellarSystemsCount = questXml.stellarSystemsCount;
            quest.FixedPlanetsCount = questXml.fixedPlanetsCount;

            quest.InitialEventId = questXml.initialEventId;

            // AddRange needs subEventsIds, systemStatuses and planets to be present in the XML; an
            // absent list stays null and these calls fail.
            quest.SubEventsIds.AddRange(questXml.subEventsIds);

            quest.CleanFromStatusSystemsCount = questXml.cleanSystemsCount;
            quest.SystemStatusIds.AddRange(questXml.systemStatuses);

            // Planet entries keep their XML order, which matters because a planet's relative must
            // refer to an entry placed before it.
            questXml.planets.ForEach(xmlPlanet =>
            {
                var planet = new QuestPlanetInfo();

                planet.Id = xmlPlanet.id;
                planet.RelativeLocation = xmlPlanet.relativeLocation;
                planet.Relative = xmlPlanet.relative;
                planet.Faction = xmlPlanet.faction;
                planet.Force = xmlPlanet.forces;
                planet.SystemStatusId = xmlPlanet.systemStatusId;
                planet.PlanetStatusId = xmlPlanet.planetStatusId;

                quest.PlanetsInfo.Add(planet);
            });

            return quest;
        }).ToList();
    }

    public override void InitializeQuest(QuestViewModel quest)
    {
		
    }

    public override void StartQuest(QuestViewModel quest, GalaxyViewModel galaxy)
    {
        // The base call runs first; the fleet placement, planet reset and initial story event
        // follow.
        base.StartQuest(quest, galaxy);

        clearAllQuests(quest);

        // Fleet stats are captured for analytics before any jump or battle changes them.
        var fleet = quest.ParentGameRootManager.PlayerFleet;

        Analytics.CustomEvent("QUEST_STARTED", new Dictionary<string, object>()
        {
            {"QUEST_NAME", quest.NameKey},
            {"QUEST_ROAM", quest.FreeRoam},
            {"FLEET_POWER", fleet.FleetPower},
            {"FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL)},
            {"FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS)},
            {"FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS)},
            {"FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH)},
        });
		
		var startPosition = quest.StartingSystem.GetRandomSystemPoint();
		// A null position, as left by FinishQuest, means the fleet appears at a random point of
		// the starting system; otherwise it re-enters orbit around the body it was at.
		if (GameRootManager.PlayerFleet.CurrentPosition == null)
			GameRootManager.PlayerFleet.CurrentPosition = new FleetPosition(startPosition, quest.StartingSystem);
        else
        {
            if (GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody != null)
                GameRootManager.PlayerFleet.Controller.ExecuteCommand(GameRootManager.PlayerFleet.EnterOrbit, GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody);
        }
        // The jump is issued in both branches, to whatever system the position now names.
        GameRootManager.PlayerFleet.Controller.ExecuteCommand(GameRootManager.PlayerFleet.JumpToSystem, GameRootManager.PlayerFleet.CurrentPosition.StellarSystem);

        // Only non-player factions are handed to resource population as possible planet owners.
        var otherFactions = galaxy.ParentGameRootManager.Factions.Where(faction => !faction.Player).ToList();
        GameRootManager.Galaxy.Systems.SelectMany(system => system.Planets).ForEach(planet =>
        {
            planet.RestorePlanetForces();

            // Planets with ProcessedVersion 0 get resources and buildings at COMMON rarity; the
            // others only have their forces restored.
            if (planet.ProcessedVersion == 0)
                GalaxyController.PopulatePlanetWithResources(planet as PlanetViewModel, planet.ParentStellarSystem.ParentQuest, otherFactions, planetaryBuildingController, Rarity.COMMON);
        });
		
        var storyManager = galaxy.ParentGameRootManager.StoryEventManager;
        if(!string.IsNullOrEmpty(quest.InitialEventId))
            storyManager.Controller.ExecuteCommand(storyManager.AddEvent, quest.InitialEventId);

        // This runs after resource population, so quest planets end up stripped and
        // non-colonizable as OrganizePlanetForQuest leaves them.
        quest.PlanetsInfo.ForEach(planetInfo => OrganizePlanetForQuest(planetInfo));
    }
	
	/// <summary>
	/// Clears the events on the planets of every other story quest, so only this quest's own
	/// events, its sub-quests among them, stay on the map.
	/// </summary>
	private static void clearAllQuests(QuestViewModel quest)
	{
		// Free-roam quests and the given quest are skipped, and entries with no bound planet are
		// ignored.
		quest.ParentGameRootManager.PlayerBase.Quests.ForEach(x => {
            if (!x.FreeRoam && x != quest)
                x.PlanetsInfo
                    .Where(pi => pi.PlanetBody != null)
                    .ForEach(planet => planet.PlanetBody.Events.Clear());
		});
	}

    public override void PopulateGalaxyForQuest(QuestViewModel quest, GalaxyViewModel galaxy)
    {
        base.PopulateGalaxyForQuest(quest, galaxy);

        // Only systems generated for this quest are candidates for its planets.
        var questSystems = galaxy.Systems.Where(system => system.QuestCreator == quest).ToList();
        var storyEventManager = galaxy.ParentGameRootManager.StoryEventManager;

        // Fixed planets are placed in XML order; a planet that cannot be found aborts galaxy
        // population with an exception.
        quest.PlanetsInfo.ForEach(planetInfo =>
        {
            planetInfo.PlanetBody = FindPlanet(galaxy, questSystems, quest, planetInfo);
            if (planetInfo.PlanetBody == null)
            {
                Debug.LogError("Planet not found " + planetInfo.Id);
                throw new System.Exception("Failed to find a planet: " + planetInfo);
            }
            OrganizePlanetForQuest(planetInfo);
        });

        var planetsList = new List<QuestPlanetInfo>();
        // Sub-events already finished are not placed again, so a repeated population only creates
        // the outstanding ones.
        var subEventsToGo = quest.SubEventsIds.Except(quest.FinishedSubEventIds).ToList();
        subEventsToGo.ForEach(subEvent =>
        {
            // Each outstanding sub-event gets a placeholder entry with a random location and no
            // forces or faction.
            var planet = new QuestPlanetInfo
            {
                RelativeLocation = PlanetRelativeLocation.RANDOM,
                Force = PlanetForces.NONE,
                Faction = FactionNameEnum.NONE,
            };

            planetsList.Add(planet);
            // The entries join quest.PlanetsInfo with a null PlanetBody, so the exclusion lists in
            // FindPlanet skip them until they are bound in the next loop.
            quest.PlanetsInfo.Add(planet);
        });

        // Index i pairs each sub-event with the placeholder made for it above; each bound planet
        // is then excluded from later placements.
        subEventsToGo.Each((subEvent, i) =>
        {
            var planet = FindPlanet(galaxy, questSystems, quest, planetsList[i]);
            var storyEvent = StoryEventManagerController.GenerateStoryEvent(storyEventManager, subEvent, planet);
            planetsList[i].PlanetBody = planet;
            planet.Events.Add(storyEvent);
            OrganizePlanetForQuest(planetsList[i]);
        });

        // For example, 8 systems with 3 to stay clean leaves 5 systems to receive a random status
        // from SystemStatusIds.
        var systemsToProcess = quest.StellarSystemsCount - quest.CleanFromStatusSystemsCount;
        if (systemsToProcess > 0 && quest.SystemStatusIds.Count > 0)
        {
            // Systems that already carry a status, such as one set from a planet entry, are
            // skipped; TakeWhile rereads the counter that the body decrements, and the same status
            // id may be drawn for several systems.
            questSystems
                .Where(system => system.StellarSystemStatus == null)
                .OrderBy(x => Random.value)
                .TakeWhile(x => systemsToProcess > 0)
                .ForEach(system =>
                {
                    system.StellarSystemStatus = StatusController.CreateStatusById(quest.SystemStatusIds[Random.Range(0, quest.SystemStatusIds.Count)]);
                    systemsToProcess--;
                });
        }
    }

    private void OrganizePlanetForQuest(QuestPlanetInfo planetInfo)
    {
        // PlanetBody must already be bound; FindPlanet runs before this in every caller.
        var planet = planetInfo.PlanetBody;

        // Forces, patrol radius, owner, building, rarity and main resource are reset, so the
        // planet holds only the quest's content.
        planet.PlanetForces = PlanetForces.NONE;
        planet.PatrolRadius = 0;

        if (planet.FleetOwner != null)
            planet.FleetOwner.Controller.ExecuteCommand(planet.FleetOwner.AbandonPlanet, planet);

        planet.Building = null;
        planet.Rareness = Rarity.COMMON;
        planet.MainResource = null;
        planet.NonColonizable = true;

        // The orbit and system statuses are set only when their ids are non-empty; otherwise
        // existing statuses stay as they are.
        if (!string.IsNullOrEmpty(planetInfo.PlanetStatusId))
            planet.OrbitStatus = StatusController.CreateStatusById(planetInfo.PlanetStatusId);

        if(!string.IsNullOrEmpty(planetInfo.SystemStatusId))
            planet.ParentStellarSystem.StellarSystemStatus = StatusController.CreateStatusById(planetInfo.SystemStatusId);
    }

    private ExplorableBodyViewModel FindPlanet(GalaxyViewModel galaxy, List<StellarSystemViewModel> systems, QuestViewModel quest, QuestPlanetInfo info)
    {
        var startingSystem = quest.StartingSystem;
        // An empty relative means the starting system; otherwise First needs an earlier entry with
        // that id whose planet is already bound, or it fails.
        StellarSystemViewModel relativeSystem = string.IsNullOrEmpty(info.Relative) ? startingSystem : quest.PlanetsInfo.Where(x => x.Id == info.Relative).Select(x => x.PlanetBody.ParentStellarSystem).First();

        // Systems that already hold a bound quest planet; placement avoids them where it can.
        var excludedSystems = quest.PlanetsInfo.Where(x => x.PlanetBody != null).Select(x => x.PlanetBody.ParentStellarSystem).ToList();
        switch(info.RelativeLocation)
        {
            case PlanetRelativeLocation.CURRENT:
                return findPlanetInSystem(galaxy, quest, info, relativeSystem);

            case PlanetRelativeLocation.NEIGHBOUR:
                // Neighbours are systems one wormhole away whose two ends both belong to this
                // quest.
                var neightbours = galaxy.Wormholes.Where(wormhole => wormhole.Connects(relativeSystem)).Where(wormhole => wormhole.SideA.QuestCreator == quest && wormhole.SideB.QuestCreator == quest).Select(wormhole => wormhole.GetOther(relativeSystem)).ToList();

                var allowedNeightbours = neightbours.Except(excludedSystems).ToList();
                // With every neighbour taken, a taken one is reused; if there are no neighbours at
                // all, First throws.
                if(allowedNeightbours.Count == 0)
                {
                    // existing systems
                    var system = neightbours.OrderBy(x => Random.value).First();
                    return findPlanetInSystem(galaxy, quest, info, system);
                }
                else
                {
                    // new systems
                    var system = allowedNeightbours.OrderBy(x => Random.value).First();
                    return findPlanetInSystem(galaxy, quest, info, system);
                }

            case PlanetRelativeLocation.AWAY:
                {
                    // Picks the system with the largest summed distance to all occupied systems
                    // plus the relative system; with occupied systems at distances 2 and 6 from A
                    // and 5 and 5 from B, A (8) beats B (10) only if its sum is larger, so B wins
                    // here.
                    var system = systems.OrderByDescending(x => excludedSystems.Concat(new [] { relativeSystem }).Sum(otherSystem => Vector3.Distance(x.Location, otherSystem.Location))).First();

                    return findPlanetInSystem(galaxy, quest, info, system);
                }
            
            case PlanetRelativeLocation.AWAY_UNBALANCED:
                {
                    // Only distance to the relative system counts, so the result may sit next to
                    // other quest planets.
                    var system = systems.OrderByDescending(x => Vector3.Distance(relativeSystem.Location, x.Location)).First();

                    return findPlanetInSystem(galaxy, quest, info, system);
                }

            case PlanetRelativeLocation.RANDOM:
                {
                    // A random free system is preferred; if every system is taken, any system is
                    // used.
                    var fittingSystem = systems.Except(excludedSystems).OrderBy(system => Random.value).FirstOrDefault();
                    if (fittingSystem == null)
                    {
                        var randomSystem = systems.OrderBy(system => Random.value).First();
                        return findPlanetInSystem(galaxy, quest, info, randomSystem);
                    }
                    else
                    {
                        return findPlanetInSystem(galaxy, quest, info, fittingSystem);
                    }
                }
        }

        // Reached only for a location value the switch has no case for.
        throw new System.Exception("Couldn't find planet");
	}

    private ExplorableBodyViewModel findPlanetInSystem(GalaxyViewModel galaxy, QuestViewModel quest, QuestPlanetInfo info, StellarSystemViewModel system)
    {
        // Planets already bound to this quest are not chosen twice.
        var excludedPlanets = quest.PlanetsInfo.Select(planetInfo => planetInfo.PlanetBody).Where(x => x != null).ToList();

        var result = system.Planets.Except(excludedPlanets).OrderBy(x => Random.value).FirstOrDefault();

        // Only a newly chosen planet gets the entry's forces and faction; the fallback below
        // returns a random, possibly already used planet unchanged.
        if (result != null)
        {
            result.PlanetForces = info.Force;

            if (result.PlanetForces == PlanetForces.NONE)
                result.PatrolRadius = 0;
            else
                result.PatrolRadius = 1 * Consts.SYSTEM_ORBIT_STEP * 2;

            // First throws if no faction has the requested name.
            if (info.Faction != FactionNameEnum.NONE)
                result.Faction = galaxy.ParentGameRootManager.Factions.First(x => x.NameKey == info.Faction);
            else
                result.Faction = null;
        }
        else
        {
            return system.Planets.OrderBy(x => Random.value).First();
        }

        return result;
    }

    public override void AddNextQuestEvent(QuestViewModel quest, string arg)
    {
        base.AddNextQuestEvent(quest, arg);
        // The generated event is attached to its own origin body, so it appears where the story
        // manager located it.
        var storyEvent = StoryEventManagerController.GenerateQuestStoryEvent(quest.ParentGameRootManager.StoryEventManager, arg, quest);
        storyEvent.Origin.Events.Add(storyEvent);
    }

    public override void PopulateFleetForBattle(QuestViewModel quest, BattleDescription arg)
    {
        base.PopulateFleetForBattle(quest, arg);

        // Battle strength scales from the quest's military level, which demo mode lowers.
        arg.initPointsFromRelative(quest.MilitaryLevel);

        // With no faction given, a random non-player faction is chosen.
        if (arg.Faction == FactionNameEnum.NONE)
            arg.Faction = quest.ParentGameRootManager.Factions.Where(factionSome => !factionSome.Player).OrderBy(v => Random.value).First().NameKey;

        var faction = quest.ParentGameRootManager.Factions.First(otherFaction => otherFaction.NameKey == arg.Faction);
        var fleetPosition = quest.ParentGameRootManager.PlayerFleet.CurrentPosition;
        // The enemy fleet spawns at the player's position and targets it, so the attack starts at
        // once; CausedBy links it to the battle description.
        var spawnedFleet = FleetController.CreateFactionFleet(quest.ParentGameRootManager.PlayerFleet.CurrentPosition, faction, arg.Tag, arg.Points);
        spawnedFleet.TargetPosition = fleetPosition;
        spawnedFleet.CausedBy = arg;
		quest.ParentGameRootManager.Controller.ExecuteCommand(quest.ParentGameRootManager.LaunchAttack, spawnedFleet);
	}

    public override void FinishQuest(QuestViewModel quest, FleetViewModel fleet)
    {
        base.FinishQuest(quest, fleet);

        if (!quest.FreeRoam)
        {
            // Only a completed story quest grants the victory award, scaled by the difficulty's
            // resource multiplier, and records its story keys as flags.
            if (quest.Completed)
            {
                Analytics.CustomEvent("QUEST_COMPLETED", new Dictionary<string, object>()
                {
                    {"QUEST_NAME", quest.NameKey},
                    {"QUEST_ROAM", quest.FreeRoam},
                    {"FLEET_POWER", fleet.FleetPower},
                    {"FLEET_DAY_OF_GAME", fleet.ParentGameRootManager.Date.DayOfGame()},
                    {"FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL)},
                    {"FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS)},
                    {"FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS)},
                    {"FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH)},
                });

                if (!quest.FreeRoam)
                {
                    Analytics.CustomEvent(quest.NameKey, new Dictionary<string, object>()
                    {
                        {"FLEET_POWER", fleet.FleetPower},
                        {"FLEET_DAY_OF_GAME", fleet.ParentGameRootManager.Date.DayOfGame()},
                        {"FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL)},
                        {"FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS)},
                        {"FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS)},
                        {"FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH)},
                    });
                }

                var victoryAward = quest.GetVictoryAward(GameRootManager.Difficulty.ResourcesPowerMult);

                var entry = new JournalEntry
                {
                    Date = GameRootManager.Date.Clone(),
                    Name = "QUEST_COMPLETED",
                    Description = string.Empty,
                    Visualizable = true,
                    QuestFinisher = true,
                    Gains = new List<ItemEffect>()
                };

                entry.Gains.AddRange(victoryAward);
                GameRootManager.StoryFlags.AddRange(quest.CurrentKeys);
                fleet.Journal.Add(entry);
                // The same award list goes to the journal entry for display and to the fleet's
                // stats.
                fleet.Stats.AddStats(victoryAward);
            }
            else
            {
                Analytics.CustomEvent("QUEST_FAILED", new Dictionary<string, object>()
                {
                    {"QUEST_NAME", quest.NameKey},
                    {"QUEST_ROAM", quest.FreeRoam},
                    {"FLEET_POWER", fleet.FleetPower},
                    {"FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL)},
                    {"FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS)},
                    {"FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS)},
                    {"FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH)},
                });

                // An inactive fleet gets the generic failure text; an active fleet gets the user
                // text, or the fuel text if fuel is at or below zero.
                var description = "QUEST_FAILED_DESC";
                if (fleet.IsActive)
                {
                    description = "QUEST_FAILED_USER_DESC";

                    if (fleet.Stats.GetStatValue(EffectType.FUEL) <= 0)
                        description = "QUEST_FAILED_FUEL_DESC";
                }

                var entry = new JournalEntry
                {
                    Date = fleet.ParentGameRootManager.Date.Clone(),
                    Name = "QUEST_FAILED",
                    Description = description,
                    Visualizable = true,
                    QuestFinisher = true,
                };
                fleet.Journal.Add(entry);
            }
        }
        else
        {
            Analytics.CustomEvent("QUEST_COMPLETED", new Dictionary<string, object>()
            {
                {"QUEST_NAME", quest.NameKey},
                {"QUEST_ROAM", quest.FreeRoam},
                {"FLEET_POWER", fleet.FleetPower},
                {"FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL)},
                {"FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS)},
                {"FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS)},
                {"FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH)},
            });

            // Free roam always logs a completion, with the fuel text used when fuel is exhausted.
            var description = "FREE_ROAM_VICTORY";
            if (fleet.Stats.GetStatValue(EffectType.FUEL) <= 0)
                description = "QUEST_FAILED_FUEL_DESC";

            var entry = new JournalEntry
            {
                Date = GameRootManager.Date.Clone(),
                Name = "QUEST_COMPLETED",
                Description = description,
                Visualizable = true,
                QuestFinisher = true,
            };
            fleet.Journal.Add(entry);
        }

        quest.CurrentKeys.Clear();
        GameRootManager.StoryFlags.AddRange(quest.CurrentKeys);
        // Other story quests' planet events are cleared again at the end.
        clearAllQuests(quest);

        // Nulling both positions makes the next StartQuest place the fleet at the starting system.
        fleet.CurrentPosition = null;
        fleet.TargetPosition = null;
    }

    /// <summary>
    /// Root element questsRoot with a quests array of quest elements; plain public fields map to
    /// child elements of the same name.
    /// </summary>
    [XmlRoot("questsRoot")]
    public class XmlQuestsContainer
    {
        [XmlArray("quests"), XmlArrayItem("quest")]
        public List<XmlQuest> quests = new List<XmlQuest>();

        public static XmlQuestsContainer Load(string fileName)
        {
            // The asset must exist and be a TextAsset, or texts is null and reading text fails.
            var texts = Resources.Load(fileName) as TextAsset;
            var serializer = new XmlSerializer(typeof(XmlQuestsContainer));
            using (var stringReader = new StringReader(texts.text))
            {
                return serializer.Deserialize(stringReader) as XmlQuestsContainer;
            }
        }
    }

    /// <summary>
    /// One quest as written in the XML; InitializeQuests copies every field except opposingFaction
    /// into a QuestViewModel.
    /// </summary>
    public class XmlQuest
    {
        public int num;
        public string nameKey;
        public string unlockKey;
        public bool freeRoam;
        public QuestLocation location;
        public QuestMapRouteType mapType;
        public string opposingFaction;

        public float resLevel;
        public float militaryLevel;

        public int fixedPlanetsCount;
        public int stellarSystemsCount;

        /// <summary>
        /// Story event added when the quest starts; empty means none.
        /// </summary>
        public string initialEventId;

        /// <summary>
        /// Each id here becomes a story event on a random planet of the quest.
        /// </summary>
        [XmlArray("subEventsIds"), XmlArrayItem("event")]
        public List<string> subEventsIds;


        /// <summary>
        /// Number of the quest's systems left without a random system status.
        /// </summary>
        public int cleanSystemsCount;

        [XmlArray("planets"), XmlArrayItem("planet")]
        public List<XmlPlanetInfo> planets;

        [XmlArray("systemStatuses"), XmlArrayItem("status")]
        public List<string> systemStatuses;
    }

    /// <summary>
    /// A fixed story planet; relative names the id of an earlier planet in the same quest, and
    /// relativeLocation says how to place this one against it.
    /// </summary>
    public class XmlPlanetInfo
    {
        public string id;
        public string systemStatusId;
        public string planetStatusId;

        public PlanetRelativeLocation relativeLocation;
        public string relative;
        public FactionNameEnum faction;
        public PlanetForces forces;
    }
}
