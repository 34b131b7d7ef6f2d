/*
 * Builds a galaxy of stellar systems for every quest whose Num lies between the galaxy's
 * QuestBegin and QuestEnd. For each quest it reserves cells on a square occupancy grid and places
 * systems on them, with stars and planets built from random XML templates and scaled by the
 * quest's resource level. Non-player factions then settle planets, and every planet gets a rarity,
 * a main resource and, when rare enough, a building and an owner. Wormholes are added in three
 * passes: greedy paths to the first system, greedy paths to the system farthest from it, and short
 * links to nearby neighbours. Every wormhole passes a duplicate check, so the passes may overlap.
 * Quests populate the galaxy last, once all systems and links exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;


public partial class GalaxyController : GalaxyControllerBase
{
    /// <summary>
    /// Side length of the occupancy grid used by Generate; a grid cell becomes a world position by
    /// scaling with half of SYSTEM_GALAXY_STEP.
    /// </summary>
    private readonly int MAP_MATRIX_SIZE = 50;

    /// <summary>
    /// Integer cell on the occupancy grid; the Vector2 constructor rounds each component to the
    /// nearest integer.
    /// </summary>
    private struct CoordsLocal
    {
        public int x;
        public int y;

        public CoordsLocal(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public CoordsLocal(Vector2 vec)
        {
            x = Mathf.RoundToInt(vec.x);
            y = Mathf.RoundToInt(vec.y);
        }

        public bool isFree(int[,] matrix)
        {
            return matrix[x, y] == 0;
        }

        public Vector2 AsVector2()
        {
            return new Vector2(x, y);
        }
    }

    /// <summary>
    /// Star and planet templates read from the ExplorableBodyInfo resource. Generate loads it
    /// lazily, and it must run before CreateRandomStar or CreateRandomPlanet, which index into
    /// these lists.
    /// </summary>
    private XmlExplorableBodiesContainer xmlContainer;

    [Inject]
    public StarController starController;

    [Inject]
    public PlanetController planetController;

    [Inject]
    public StatusController statusController;

    [Inject]
    public PlanetaryBuildingController planetaryBuildingController;

    public override void InitializeGalaxy(GalaxyViewModel galaxy)
    {
    }

    public override void Generate(GalaxyViewModel galaxy)
    {
        base.Generate(galaxy);

        // Loaded once per controller and reused by later Generate calls.
        if (xmlContainer == null)
            xmlContainer = XmlExplorableBodiesContainer.Load("ExplorableBodyInfo");

        // A cell holds 0 while free and 1 once a system occupies it; each Generate call starts
        // from an empty grid.
        int[,] mapMatrix = new int[MAP_MATRIX_SIZE, MAP_MATRIX_SIZE];

        // Each axis is ceil(47.5 + 1.5 * (r - 0.015)) for r in [0, 1], so the value lies in
        // [47.4775, 48.9775] and becomes 48 or 49. That stays inside the 0..49 index range.
        CoordsLocal startingCoords = new CoordsLocal(
            Mathf.CeilToInt(
            MAP_MATRIX_SIZE * 0.95f +
            MAP_MATRIX_SIZE * (0.03f) * (UnityEngine.Random.value - 0.015f)),

            Mathf.CeilToInt(
            MAP_MATRIX_SIZE * 0.95f +
            MAP_MATRIX_SIZE * (0.03f) * (UnityEngine.Random.value - 0.015f))
        );

        // Passed by ref to reserveOnMatrixForMission, so whatever it changes carries over to the
        // next quest. Free-roam quests reset it to startingCoords first.
        CoordsLocal referencedCoords = startingCoords;

        const int MAX_STAR_NAMES = 78;
        // Pool of unused name indices. GenerateSystem removes each index it draws, and the pool is
        // refilled once empty, so a name repeats only after all 78 have been used.
        List<int> nameIndicies = Enumerable.Range(0, MAX_STAR_NAMES).ToList();

        float innerStep = Consts.SYSTEM_GALAXY_STEP / 2;
        // offset3 is the starting cell in world units; subtracting it later puts the starting cell
        // at the world origin.
        Vector2 innerStepped = startingCoords.AsVector2() * innerStep;
        Vector3 offset3 = new Vector3(innerStepped.x, 0, innerStepped.y);

        // Ends up as the very first system created across all quests, and that system anchors the
        // galaxy-wide wormhole pass.
        StellarSystemViewModel playerBase = null;

        // Systems, settlements and resources are generated only for an empty galaxy; the wormhole
        // and quest steps after this block run either way.
        if (!galaxy.Systems.Any())
        {
            List<FactionViewModel> otherFactions =
                galaxy.ParentGameRootManager.Factions.Where(faction => faction.Player == false).ToList();

            int systemsCreatedCount = 0;

            // Adding 1000 to free-roam quests moves them after the ordinary quests. For example,
            // free-roam quest 3 gets key 1003 and ordinary quest 5 gets key 5, so quest 5 is
            // handled first.
            galaxy.ParentGameRootManager.PlayerBase.Quests.Where(quest => quest.Num >= (galaxy.QuestBegin)
            && quest.Num <= (galaxy.QuestEnd))
                .OrderBy(quest => quest.Num + (quest.FreeRoam ? 1000 : 0)).ForEach(
                quest =>
                {
                    if (quest.FreeRoam == true)
                        referencedCoords = startingCoords;

                    int systemsCount = quest.StellarSystemsCount;
                    // The count is the larger of NeededPlanetsCount and 40% of
                    // StellarSystemsCount, rounded up. For example, 12 systems and 3 needed
                    // planets give max(3, ceil(4.8)) = 5.
                    systemsCount = Mathf.Max(quest.NeededPlanetsCount, Mathf.CeilToInt(systemsCount * 0.4f));
                    CoordsLocal[] availablePositions = reserveOnMatrixForMission(ref mapMatrix, ref referencedCoords, systemsCount, quest.MapType, quest.FreeRoam);

                    Enumerable.Range(0, systemsCount).ForEach(index =>
                    {
                        // Draws a random reserved cell that has no system yet. If systemsCount
                        // exceeds the reserved cells still free, First throws
                        // InvalidOperationException.
                        CoordsLocal pos = availablePositions.Where(x => !(mapMatrix[x.x, x.y] == 1)).OrderBy(_ => UnityEngine.Random.value).First();
                        mapMatrix[pos.x, pos.y] = 1;
                        // Converts the cell to world units relative to the starting cell.
                        // RandomInXZPlane then uses 0.4 of innerStep, and a random height between
                        // 0 and 0.2 of innerStep is added.
                        Vector3 coords = new Vector3(pos.x * innerStep, 0, pos.y * innerStep) - offset3;
                        coords = coords.RandomInXZPlane(innerStep * 0.4f) + (Vector3.up * UnityEngine.Random.value * innerStep * 0.2f);
                        StellarSystemViewModel system = GenerateSystem(galaxy, coords, nameIndicies, quest);

                        if (playerBase == null)
                            playerBase = system;

                        galaxy.Systems.Add(system);

                        if (nameIndicies.Count == 0)
                            nameIndicies = Enumerable.Range(0, MAX_STAR_NAMES).ToList();

                        // The quest's first generated system becomes its starting system unless
                        // one is already set.
                        if (quest.StartingSystem == null)
                        {
                            quest.StartingSystem = system;
                        }

                        // Scales the template resource powers of this system's planets and star.
                        // For example, ResLevel 2 with ResourcesPowerMult 1.5 turns a power of 4
                        // into 12.
                        float resLevel = quest.ResLevel * GameRootManager.Difficulty.ResourcesPowerMult;
                        system.Planets.SelectMany(planet => planet.Resources).ForEach(res => res.Power *= resLevel);
                        system.Star.Resources.ForEach(res => res.Power *= resLevel);

                        systemsCreatedCount++;
                    });

                    if (!quest.FreeRoam)
                    {
                        StellarSystemViewModel questStartingSystem = quest.StartingSystem;

                        // Only systems whose QuestCreator is this quest are linked. The paths run
                        // to the quest's starting system and to the quest system farthest from it.
                        List<StellarSystemViewModel> questSystems = galaxy.Systems.Where(someSystem => someSystem.QuestCreator == quest).ToList();
                        AddWormHoles(galaxy, GenerateWormholesToPoint(questSystems, questStartingSystem));

                        //find the most distant system from the starting system
                        StellarSystemViewModel otherSystemOne = questSystems.OrderByDescending(questSystem =>
                         (questSystem.Location - quest.StartingSystem.Location).magnitude
                        ).First();
                        AddWormHoles(galaxy, GenerateWormholesToPoint(questSystems, otherSystemOne));
                    }
                });

            // Runs after every quest's systems exist. Each faction passes over every system, so a
            // later faction can take a raided planet that an earlier faction settled.
            otherFactions.ForEach(faction => SettleFaction(galaxy, faction));

            {
                // Only planets are sampled here; stars are not. The 1% and 5% samples are drawn
                // independently, so they may overlap.
                List<ExplorableBodyViewModel> bodies = galaxy.Systems.SelectMany(system => system.Planets).ToList();
                List<ExplorableBodyViewModel> commonBodies =
                    bodies.OrderBy(x => UnityEngine.Random.value).Take(Mathf.CeilToInt(bodies.Count * 0.01f)).ToList();
                List<ExplorableBodyViewModel> rareBodies =
                    bodies.OrderBy(x => UnityEngine.Random.value).Take(Mathf.CeilToInt(bodies.Count * 0.05f)).ToList();
                // Planets left after both samples roll their own rarity inside
                // PopulatePlanetWithResources.
                bodies = bodies.Except(commonBodies).Except(rareBodies).ToList();

                bodies.ForEach(planet => PopulatePlanetWithResources(
                    planet as PlanetViewModel,
                    planet.ParentStellarSystem.QuestCreator,
                    otherFactions,
                    planetaryBuildingController,
                    Rarity.COMMON));
                // The 5% sample is forced to RARE before the 1% sample is forced to LEGENDARY. A
                // planet in both samples stays RARE, because the later call sees ProcessedVersion
                // 1 and returns early.
                rareBodies.ForEach(planet => PopulatePlanetWithResources(
                    planet as PlanetViewModel,
                    planet.ParentStellarSystem.QuestCreator,
                    otherFactions,
                    planetaryBuildingController,
                    Rarity.RARE));
                commonBodies.ForEach(planet => PopulatePlanetWithResources(
                    planet as PlanetViewModel,
                    planet.ParentStellarSystem.QuestCreator,
                    otherFactions,
                    planetaryBuildingController,
                    Rarity.LEGENDARY));
                // In STORY_DEBUG_MODE the player fleet takes two random planets from the
                // forced-rarity samples. Each gets a random danger level and, at or above
                // PLANET_DANGER_LEVEL, a random non-player faction.
                if (Consts.STORY_DEBUG_MODE)
                {
                    FleetViewModel fleet = galaxy.ParentGameRootManager.PlayerFleet;
                    rareBodies.Union(commonBodies).OrderBy(x => UnityEngine.Random.value).Take(2).ForEach(
                        x =>
                        {
                            fleet.Controller.ExecuteCommand<ExplorableBodyViewModel>(fleet.TakePlanet, x);
                            x.DangerLevel = UnityEngine.Random.value;
                            if (x.DangerLevel >= Consts.PLANET_DANGER_LEVEL)
                                x.DangerFaction = otherFactions.OrderBy(_ => UnityEngine.Random.value).First();
                        }
                    );
                }
            }
        }

        //adding wormholes that connect all the systems to the starting system
        StellarSystemViewModel startingSystem = playerBase ?? galaxy.Systems.FirstOrDefault();
        // This runs even when systems already existed, because duplicates are filtered out on
        // adding. In that case playerBase is still null, so the first existing system is used.
        AddWormHoles(galaxy, GenerateWormholesToPoint(galaxy.Systems, startingSystem));

        //find the most distant system from the starting system
        StellarSystemViewModel otherSystem =
            galaxy.Systems.OrderByDescending(system => (system.Location - startingSystem.Location).magnitude).First();
        // The First call above needs at least one system and throws on an empty galaxy. This adds
        // a second set of paths, running towards the system farthest from the start.
        AddWormHoles(galaxy, GenerateWormholesToPoint(galaxy.Systems, otherSystem));

        // Each system links to its 2 or 3 nearest others, since integer Random.Range excludes the
        // upper bound of 4. Only systems within 1.5 SYSTEM_GALAXY_STEP count, so fewer links are
        // made when fewer systems are in range.
        galaxy.Systems.ForEach(system =>
        {
            //choose a number of systems to connect the current one to
            List<StellarSystemViewModel> closestSystems =
                galaxy.Systems.Where(closestSystem => closestSystem != system)
                .Where(closestSystem => Vector3.Distance(closestSystem.Location, system.Location) < Consts.SYSTEM_GALAXY_STEP * 1.5f)
                .OrderBy(closestSystem => Vector3.Distance(closestSystem.Location, system.Location))
                .Take(UnityEngine.Random.Range(2, 4)).ToList();

            closestSystems.ForEach(
                closestSystem =>
                {
                    //adding a direct wormhole between the current system and it
                    Wormhole newWormhole = new Wormhole(closestSystem, system);
                    // When two systems pick each other, both Wormhole(a, b) and Wormhole(b, a) are
                    // built; IsDuplicates decides whether the second one is kept.
                    if (!galaxy.Wormholes.Any(wormhole => wormhole.IsDuplicates(newWormhole)))
                    {
                        galaxy.Wormholes.Add(newWormhole);
                    }
                }
            );
        }
        );

        // Quests run PopulateGalaxyForQuest in plain Num order, without the free-roam shift used
        // above, and only after all systems and wormholes exist.
        galaxy.ParentGameRootManager.PlayerBase.Quests.Where(quest => quest.Num >= (galaxy.QuestBegin)
            && quest.Num <= (galaxy.QuestEnd))
            .OrderBy(quest => quest.Num)
            .ForEach(quest => quest.Controller.ExecuteCommand(quest.PopulateGalaxyForQuest, galaxy));

        // Forces a full garbage collection once generation ends.
        GC.Collect();
    }

    /// <summary>
    ///  Adds resources and potentially buildings to a planet depending on given quest, faction quests and random rarity
    /// </summary>
    /// <param name="planet"></param>
    /// <param name="quest"></param>
    /// <param name="otherFactions"></param>
    /// <param name="focredRarity"></param>
    public static void PopulatePlanetWithResources(PlanetViewModel planet, QuestViewModel quest, ICollection<FactionViewModel> otherFactions, PlanetaryBuildingController planetaryBuildingController, Rarity focredRarity = Rarity.COMMON)
    {
        {
            // Callers cast with as, so a body that is not a PlanetViewModel also arrives here as
            // null and is skipped.
            if (planet == null)
            {
                return;
            }

            // ProcessedVersion 1 marks an already populated planet, so repeated calls leave it
            // unchanged.
            if (planet.ProcessedVersion >= 1)
            {
                return;
            }

            // Determine if our planet is quality or rare
            if (focredRarity == Rarity.COMMON)
            {
                // With r in [0, 1], the split is: above 0.99 LEGENDARY (about 1%), above 0.95 RARE
                // (about 4%), below 0.7 COMMON (70%), and UNCOMMON for the remaining 0.7 to 0.95.
                float rareness = UnityEngine.Random.value;
                planet.Rareness = Rarity.UNCOMMON;

                if (rareness > 0.99)
                    planet.Rareness = Rarity.LEGENDARY;
                else if (rareness > 0.95)
                    planet.Rareness = Rarity.RARE;
                else if (rareness < 0.7) // < 0.7
                    planet.Rareness = Rarity.COMMON;
            }
            else
                planet.Rareness = focredRarity;

            // This default of 0.5 is kept for COMMON; the switch raises it to 2, 5 or 10 for
            // higher rarities.
            float mult = 0.5f;

            switch (planet.Rareness)
            {
                case Rarity.COMMON:
                    break;

                case Rarity.UNCOMMON:
                    mult = 2;
                    break;

                case Rarity.RARE:
                    mult = 5;
                    break;

                case Rarity.LEGENDARY:
                    mult = 10;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            //generate the main resource
            EffectType[] goodEffects = { EffectType.METAL, EffectType.CRYSTALS, EffectType.ARTIFACTS, EffectType.RESEARCH };
            // Random pick among the four effects, used only when the planet has none of them
            // already.
            EffectType effectType = goodEffects.OrderBy(_ => UnityEngine.Random.value).First();

            // When the planet already carries any of the four effects, its weakest one (lowest
            // Power) becomes the main resource type instead.
            if (planet.Resources.Where(otherEffect => goodEffects.Contains(otherEffect.Type.Name)).Any())
                effectType =
                    planet.Resources.Where(otherEffect => goodEffects.Contains(otherEffect.Type.Name))
                    .OrderBy(res => res.Power).First().Type.Name;

            // For example, ResLevel 2 on a RARE planet gives 2 * 5 * ResourceMult, which is 10
            // times that effect's ResourceMult.
            planet.MainResource = new ItemEffect(effectType, quest.ResLevel * mult * EffectDesc.Get(effectType).ResourceMult);

            //if its not common, generate buildings
            if (planet.Rareness != Rarity.COMMON && planet.Rareness != Rarity.UNCOMMON)
            {
                // Below 0.1 the building matches the main resource; from 0.1 to below 0.3 it is
                // one of three general buildings; from 0.3 up no building is installed.
                float randomValue = UnityEngine.Random.value;

                string buildingId = String.Empty;

                if (randomValue < 0.1)
                {
                    if (planet.MainResource.Type.Name == EffectType.METAL || planet.MainResource.Type.Name == EffectType.CRYSTALS)
                        buildingId = "BUILDING_MINE_STATIONS";
                    else if (planet.MainResource.Type.Name == EffectType.ARTIFACTS)
                        buildingId = "BUILDING_FABRICS";
                    else if (planet.MainResource.Type.Name == EffectType.RESEARCH)
                        buildingId = "BUILDING_SCIENCE_LAB";
                }
                else if (randomValue < 0.3)
                {
                    buildingId = new string[] {
                        "BUILDING_FUEL_ENRICHER",
                        "BUILDING_RECREATIONAL_ZONES",
                        "BUILDING_NAVIGATORS"
                    }.OrderBy(_ => UnityEngine.Random.value).First();
                }

                if (!string.IsNullOrEmpty(buildingId))
                    planet.Controller.ExecuteCommand<string>(planet.InstallBuilding, buildingId);
            }

            //if its rare or legendary planet, settle it with another faction and perhaps a building
            if (planet.Rareness == Rarity.LEGENDARY || planet.Rareness == Rarity.RARE)
                if (planet.Faction == null)
                {
                    // Picks a random non-player faction; First throws if otherFactions is empty.
                    // Planets that already have a faction keep it.
                    FactionViewModel settlerFaction = otherFactions.OrderBy(x => UnityEngine.Random.value).First();
                    planet.Faction = settlerFaction;
                    planet.RestorePlanetForces();

                    // If the planet has a building, a LEGENDARY planet raises it to level 4 and a
                    // RARE one to level 3.
                    if (planet.Building != null)
                        planet.Building.Level = planet.Rareness == Rarity.LEGENDARY ? 4 : 3;
                }

            planet.ProcessedVersion = 1;
        }
    }

    /// <summary>
    /// Each wormhole is checked against galaxy.Wormholes as that list grows, so duplicates inside
    /// the same input list are dropped too, not only ones already in the galaxy.
    /// </summary>
    private void AddWormHoles(GalaxyViewModel galaxy, List<Wormhole> wormholes)
    {
        wormholes.ForEach(
                        wormhole =>
                        {
                            //if a wormhole doesn't already exists
                            if (!galaxy.Wormholes.Any(otherWormhole => otherWormhole.IsDuplicates(wormhole)))
                            {
                                //add the new wormhole
                                galaxy.Wormholes.Add(wormhole);
                            }
                        });
    }

    /// <summary>
    /// Connects every system to the starting system, returns the list of wormholes
    /// making up the paths between them
    /// </summary>
    /// <param name="systems"></param>
    /// <param name="startingSystem"></param>
    private List<Wormhole> GenerateWormholesToPoint(ICollection<StellarSystemViewModel> systems,
                                                    StellarSystemViewModel startingSystem)
    {
        // For each target system, walks greedily from startingSystem until the target is reached;
        // each step moves to a system not yet visited on this walk. The target stays unvisited
        // until it is chosen, so every walk ends within the number of systems.
        List<Wormhole> wormholes = new List<Wormhole>();

        systems
            .ForEach(system =>
            {
                if (system != startingSystem)
                {
                    StellarSystemViewModel sysToConnectCurrent = startingSystem;
                    List<StellarSystemViewModel> traversedSystems = new List<StellarSystemViewModel>();
                    traversedSystems.Add(sysToConnectCurrent);

                    while (sysToConnectCurrent != system)
                    {
                        //find closest system, which isn't that one we just created another connection to
                        StellarSystemViewModel sysToConnect = systems
                            .Where(closestSystem => !traversedSystems.Contains(closestSystem))
                            .OrderBy(closestSystem =>
                            {
                                // The score is the candidate's distance to the target plus 1.5
                                // times its distance from the current system. For example, a
                                // candidate 10 away that is 20 from the target scores 35, while
                                // the target itself at 30 away scores 45, so the nearer candidate
                                // is chosen.
                                float currentSystemsDistance =
                                    Vector3.Distance(closestSystem.Location, sysToConnectCurrent.Location) * 1.5f;
                                float desiredSystemDistance = Vector3.Distance(closestSystem.Location, system.Location);

                                return desiredSystemDistance + currentSystemsDistance;
                            }).First();

                        // Consecutive steps form a chain of wormholes. Walks to different targets
                        // often share their opening steps, and the repeated wormholes this
                        // produces are filtered later by AddWormHoles.
                        Wormhole newWormhole = new Wormhole(sysToConnect, sysToConnectCurrent);
                        wormholes.Add(newWormhole);

                        sysToConnectCurrent = sysToConnect;
                        traversedSystems.Add(sysToConnectCurrent);
                    }
                }
            });

        return wormholes;
    }

    /// <summary>
    /// Settles each system in the galaxy with the faction provided from function params
    /// </summary>
    /// <param name="galaxy"></param>
    /// <param name="faction"></param>
    private void SettleFaction(GalaxyViewModel galaxy, FactionViewModel faction)
    {
        galaxy.Systems.ForEach(system => SettleSystem(system, faction));
    }

    /// <summary>
    /// Takes up to one raided planet in the system and sets it as owned by a given faction,
    /// then randomly guards the unguarded planets
    /// </summary>
    /// <param name="stellarSystem"></param>
    /// <param name="faction"></param>
    void SettleSystem(StellarSystemViewModel stellarSystem, FactionViewModel faction)
    {
        // Integer Random.Range(0, 2) yields 0 or 1, so each faction takes at most one raided
        // planet per system.
        stellarSystem.Planets.Where(x => x.Resources.HasStatFlag(EffectFlag.RAIDED)).OrderBy(x => UnityEngine.Random.value).Take(UnityEngine.Random.Range(0, 2))
            .ForEach(planet =>
        {
            planet.Faction = faction;
            planet.RestorePlanetForces();
        });

        // For r in [0, 1]: PIRATE from above 0.4 to below 0.7, SCOUT from above 0.2 up to 0.4,
        // TREASURE at 0.2 or below, and no change from 0.7 up. Planets still unguarded roll again
        // when the next faction settles the system.
        stellarSystem.Planets.Where(x => x.PlanetForces == PlanetForces.NO_GUARD && !x.Resources.HasStatFlag(EffectFlag.RAIDED))
            .ForEach(planet =>
            {
                float randomValue = UnityEngine.Random.value;

                if (randomValue < 0.7f)
                {
                    if (randomValue > 0.4)
                    {
                        planet.PlanetForces = PlanetForces.PIRATE;
                        planet.PatrolRadius = Consts.SYSTEM_ORBIT_STEP * 1.8f;
                    }
                    else if (randomValue > 0.2f)
                    {
                        planet.PlanetForces = PlanetForces.SCOUT;
                        planet.PatrolRadius = Consts.SYSTEM_ORBIT_STEP * 0.8f;
                    }
                    else
                        planet.PlanetForces = PlanetForces.TREASURE;
                }
            });
    }

    /// <summary>
    /// Takes galaxy, creates a new star system in it
    /// </summary>
    /// <param name="galaxy"></param>
    /// <param name="coordinates"></param>
    /// <param name="nameIndicies"></param>
    /// <param name="quest"></param>
    /// <returns></returns>
    StellarSystemViewModel GenerateSystem(GalaxyViewModel galaxy, Vector3 coordinates, List<int> nameIndicies, QuestViewModel quest)
    {
        {
            // The drawn index is removed so later systems get other names. Generate refills the
            // list when it empties, which keeps this index valid.
            int nameIndex = nameIndicies[UnityEngine.Random.Range(0, nameIndicies.Count)];
            nameIndicies.Remove(nameIndex);

            StellarSystemViewModel system = StellarSystemController.CreateStellarSystem();

            system.QuestCreator = quest;
            system.NameKey = "SYSTEM_NAME_" + nameIndex;
            system.Location = coordinates;

            // The star shares the system's name index, so both use the same SYSTEM_NAME key.
            system.Star = CreateRandomStar(galaxy, system, nameIndex);

            int nbPlanets = UnityEngine.Random.Range(5, 7);
            nbPlanets = 4;

            // Orbit numbers start at 1, so the innermost planet sits one SYSTEM_ORBIT_STEP from
            // the star.
            Enumerable.Range(1, nbPlanets).ForEach(
                index =>
                {
                    system.Planets.Add(CreateRandomPlanet(galaxy, index, system));
                }
            );

            return system;
        }
    }

    public StarViewModel CreateRandomStar(GalaxyViewModel galaxy, StellarSystemViewModel parent, int index)
    {
        // Picks a random star template; xmlContainer must already be loaded by Generate.
        XmlExplorableStar starXml = xmlContainer.stars[UnityEngine.Random.Range(0, xmlContainer.stars.Count)];
        StarViewModel star = StarXmlToVm(galaxy, starXml);

        star.ParentStellarSystem = parent;
        star.NameKey = "SYSTEM_NAME_" + index;

        return star;
    }

    public PlanetViewModel CreateRandomPlanet(GalaxyViewModel galaxy, int orbitNumber, StellarSystemViewModel parent)
    {
        XmlExplorablePlanet planetxml = xmlContainer.planets[UnityEngine.Random.Range(0, xmlContainer.planets.Count)];
        PlanetViewModel planet = PlanetXmlToVm(galaxy, planetxml);

        // Orbit radius grows linearly with the orbit number, and the start angle is random in
        // degrees from 0 to 360.
        planet.Orbit = Consts.SYSTEM_ORBIT_STEP * orbitNumber;
        planet.Angle = UnityEngine.Random.Range(0f, 360f);

        return planet;
    }

    public override void NextStep(GalaxyViewModel galaxy)
    {
        base.NextStep(galaxy);
        // Forwards the turn to each system through its own controller after the base step.
        galaxy.Systems.ForEach(system => system.Controller.ExecuteCommand(system.NextStep));
    }

    public class StarGraphItem
    {
        public StellarSystemViewModel system;
        public List<StarGraphItem> connections = new List<StarGraphItem>();
    }


    /// <summary>
    /// XML layout: an explorableBodies root holding a stars list and a planets list, each made of
    /// body elements.
    /// </summary>
    [XmlRoot("explorableBodies")]
    public class XmlExplorableBodiesContainer
    {
        [XmlArray("stars")]
        [XmlArrayItem("body")]
        public List<XmlExplorableStar> stars = new List<XmlExplorableStar>();

        [XmlArray("planets")]
        [XmlArrayItem("body")]
        public List<XmlExplorablePlanet> planets = new List<XmlExplorablePlanet>();

        public static XmlExplorableBodiesContainer Load(string fileName)
        {
            // Resources.Load looks the asset up by name under a Resources folder, and its whole
            // text is deserialized into a container.
            TextAsset text = Resources.Load(fileName) as TextAsset;
            XmlSerializer serializer = new XmlSerializer(typeof(XmlExplorableBodiesContainer));
            using (StringReader reader = new StringReader(text.text))
            {
                return serializer.Deserialize(reader) as XmlExplorableBodiesContainer;
            }
        }
    }

    public class XmlExplorableStar : XmlExplorableBody
    {
        public string stellarSystemStatusId;
    }

    public class XmlExplorablePlanet : XmlExplorableBody
    {
        public float maxPopulation;
    }

    /// <summary>
    /// Public fields without attributes map to child elements of the same name through
    /// XmlSerializer.
    /// </summary>
    public class XmlExplorableBody
    {
        public string nameKey;

        [XmlArray("prefabs")]
        [XmlArrayItem("prefab")]
        public List<string> prefabs = new List<string>();

        public string orbitStatusId;

        [XmlArray("resources")]
        [XmlArrayItem("resource")]
        public List<XmlStatusHolder.XmlItemEffect> resources = new List<XmlStatusHolder.XmlItemEffect>();
    }

    public StarViewModel StarXmlToVm(GalaxyViewModel galaxy, XmlExplorableStar starXml)
    {
        var star = starController.CreateStar();
        PopulateExplorableBodyPart(starXml, star);

        return star;
    }

    public PlanetViewModel PlanetXmlToVm(GalaxyViewModel galaxy, XmlExplorablePlanet planetxml)
    {
        var planet = planetController.CreatePlanet();
        PopulateExplorableBodyPart(planetxml, planet);

        return planet;
    }

    void PopulateExplorableBodyPart(XmlExplorableBody xmlBody, ExplorableBodyViewModel item)
    {
        // A random prefab is chosen, so each template needs at least one prefab entry; with none,
        // the index lookup throws.
        item.PrefabName = xmlBody.prefabs[UnityEngine.Random.Range(0, xmlBody.prefabs.Count)];
        item.NameKey = xmlBody.nameKey;
        // An orbit status is created only when the template names one.
        if (!String.IsNullOrEmpty(xmlBody.orbitStatusId))
            item.OrbitStatus = statusController.CreateStatusById(xmlBody.orbitStatusId);

        xmlBody.resources.ForEach(resource =>
        {
            // Template power varies by a random factor from 0.8 to 1.2. For example, power 10 with
            // factor 1.1 and ResourceMult 2 gives 22.
            var itemEffect = new ItemEffect(resource.type, resource.power * UnityEngine.Random.Range(0.8f, 1.2f) * EffectDesc.Get(resource.type).ResourceMult);
            item.Resources.Add(itemEffect);
        });
    }
}
