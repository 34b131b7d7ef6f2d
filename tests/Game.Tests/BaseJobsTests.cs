/*
 * Plays the main menu and player-base jobs end to end through a GameHost, starting each test from
 * Play.Start or Play.NewGame with a fresh save folder and a seeded Random. Helpers build what the
 * menu scene or a save button would. Colony walks a free-roam quest to a captured planet and back
 * to the base, so later steps work on a real colony. Each test reads a stat or state, performs one
 * job through host.Exec, then asserts the exact change. The order of reads and calls therefore
 * matters: a price or refund read after the action would measure the changed state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's and the player base's jobs, played from the host's start as the menus and base screens do.</summary>
public class BaseJobsTests {
    /// <summary>The main menu's panel as the menu scene holds it; it binds to the scene's MainMenu on its first frame.</summary>
    static MainMenuUiView MainMenu(GameHost host) {
        // The four button objects are assigned before the binding frame runs; the tests read
        // ContinueButton.activeSelf afterwards to see which state the menu set.
        var menu = new GameObject("MainMenuUi").AddComponent<MainMenuUiView>();
        menu.ContinueButton = new GameObject("Continue");
        menu.LoadButton = new GameObject("Load");
        menu.DemoVersionLabels = new GameObject("Demo");
        menu.QuitButton = new GameObject("Quit");
        host.Frames(1);
        return menu;
    }

    /// <summary>The in-game menu's save button for a slot, then its "exit to menu".</summary>
    static void SaveAndExit(GameHost host, string slot, bool inQuest) {
        // Play.Save waits, for up to five seconds, until the slot file exists and is non-empty, so
        // ExitToMenu runs only after the save is on disk. Run(1) then comes before callers check
        // host.Scene.
        host.Save(slot, inQuest).ExitToMenu();
        host.Run(1);
    }

    /// <summary>
    /// Reads one of the fleet's stats, such as METAL or RESEARCH, which the tests use as resource
    /// counters.
    /// </summary>
    static float Stat(FleetViewModel fleet, EffectType type) { return fleet.Stats.GetStatValue(type); }

    /// <summary>A planet colonized on a free-roam quest, the fleet back at the base: the colony as the base screens see it.</summary>
    static PlanetViewModel Colony(GameHost host) {
        host.StartQuest("QUEST_FREE_ROAM_TRIANGULUM");
        var root = host.Root();
        var fleet = root.PlayerFleet;
        // Takes the first planet in the system where the fleet stands that has no faction, is not
        // marked non-colonizable and has no planet forces. First throws if the seeded start offers
        // none, which fails every test that uses Colony.
        var planet = fleet.CurrentPosition.StellarSystem.Planets.OfType<PlanetViewModel>()
            .First(body => body.Faction == null && !body.NonColonizable && body.PlanetForces == PlanetForces.NONE);
        host.Exec(fleet.Travel, new FleetPosition(planet));
        // Calls NextStep once per day until the fleet's position reaches the planet, stopping
        // after at most 30 steps.
        for (var day = 0; day < 30 && fleet.CurrentPosition.ExplorableBody != planet; day++) host.Exec(root.NextStep);
        // The planet is captured while the quest is still running; FinishCurrentQuest and
        // ReturnToHomeBase then end it, and Run(1) precedes the check for the base scene.
        host.Exec(fleet.CapturePlanet);
        host.Exec(root.FinishCurrentQuest);
        host.Exec(root.ReturnToHomeBase);
        host.Run(1);
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        // The root view model must be the same instance after the scene change, because callers
        // keep using planet and fleet references taken before it.
        Assert.Same(root, host.Root());
        return planet;
    }

    [Fact]
    public void ANewGameFromTheDifficultyMenuStartsAtTheBaseWithTheStartingFleet() {
        // Play.Start deletes this run's save folder, so no save exists and the Continue button
        // starts inactive.
        var host = Play.Start();
        var menu = MainMenu(host);
        Assert.False(menu.ContinueButton.activeSelf);
        menu.StartNewGameHard();
        host.Run(1);

        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        // Both hold at once: the host's scene is already the base manager while the loaded level
        // name is the intro slideshow.
        Assert.Equal("IntroSlideshowScene", Application.loadedLevelName);
        var root = host.Root();
        Assert.Same(DifficultySetting.HardSetting, root.Difficulty);
        var fleet = root.PlayerFleet;
        // The starting fleet is two ships of the same prebuilt build.
        Assert.Equal(new[] { "PREBUILT_SHIP_PLAYER_PRE", "PREBUILT_SHIP_PLAYER_PRE" }, fleet.Ships.Select(ship => ship.Base.BuildNameKey));
        // Starting stocks, in order: METAL 750, CRYSTALS 500, ARTIFACTS 100, RESEARCH 500.
        Assert.Equal(new[] { 750f, 500f, 100f, 500f },
            new[] { EffectType.METAL, EffectType.CRYSTALS, EffectType.ARTIFACTS, EffectType.RESEARCH }.Select(type => Stat(fleet, type)));
        // The base offers exactly the quests from the QuestController's container, in the same
        // order.
        Assert.Equal(host.Get<QuestController>().QuestsContainer.quests.Select(quest => quest.nameKey), root.PlayerBase.Quests.Select(quest => quest.NameKey));
        // A tech is researched exactly when its level is 0.
        Assert.All(fleet.Techs, tech => Assert.Equal(tech.Level == 0, tech.IsResearched));
        // A negative level is how these tests recognise a blueprint in the inventory; the research
        // test uses the same check for blueprints that research unlocks.
        Assert.Contains(fleet.Inventory, item => item.NameKey == "WEAPON_MG_GATLING" && item.Level < 0);
    }

    [Fact]
    public void ContinueLoadsTheLastSlotIntoTheBaseOrIntoSpaceAsItsFlagSays() {
        var host = Play.NewGame();
        // One NextStep moves the date off the new-game start, so a matching date after Continue
        // shows the save was loaded rather than a new game started.
        host.Exec(host.Root().NextStep);
        var date = host.Root().Date.ToString();
        // Saved with inQuest false, so Continue is expected to land in the base.
        SaveAndExit(host, "SAVE_SLOT_1", false);
        Assert.IsType<MainMenuManager>(host.Scene);

        var menu = MainMenu(host);
        // With a slot on disk the menu now shows Continue.
        Assert.True(menu.ContinueButton.activeSelf);
        menu.ContinueGame();
        host.Run(1);
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        Assert.Equal(date, host.Root().Date.ToString());

        host.StartQuest("QUEST_FIRST_CONTACT");
        // A second save, made during a quest with inQuest true, becomes the last slot; Continue
        // must now open travel with that quest current instead of the base.
        SaveAndExit(host, "SAVE_SLOT_2", true);
        MainMenu(host).ContinueGame();
        host.Run(1);
        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Equal("QUEST_FIRST_CONTACT", host.Root().CurrentQuest.NameKey);
    }

    [Fact]
    public void QuitFromTheMainMenuEndsTheProgram() {
        var output = new StringWriter();
        // The script prints 1, calls DoQuit on a fresh menu view, and would then print 2. Output
        // of only 1 shows evaluation stops at the quit call. The save folder name includes the
        // process id, so separate test processes do not share it.
        GameHost.Run(new StringReader("1\nnew GameObject().AddComponent<MainMenuUiView>().DoQuit();\n2"), output,
            Path.Combine(Path.GetTempPath(), "game-tests", System.Environment.ProcessId + "-quit"));
        Assert.Equal("1", output.ToString().Trim());
    }

    [Fact]
    public void AColonyIsBuiltUpYieldsEachBaseDayAndIsDemolished() {
        var host = Play.NewGame();
        var planet = Colony(host);
        var root = host.Root();
        var fleet = root.PlayerFleet;
        var resource = planet.MainResource.Type.Name;
        // Picks the first available building whose NeededResource lists the colony's main
        // resource, the same resource whose stock is checked after a day passes.
        var building = fleet.AvailableBuildings.First(available => available.NeededResource.Contains(resource));
        var metal = Stat(fleet, EffectType.METAL);

        host.Exec(planet.InstallBuilding, building.NameKey);
        // Installing places the building at level 0 and charges its METAL price.
        Assert.Equal((building.NameKey, 0), (planet.Building.NameKey, planet.Building.Level));
        Assert.Equal(metal - building.Price.GetStatValue(EffectType.METAL), Stat(fleet, EffectType.METAL));

        var day = root.Date.Day;
        var danger = planet.DangerLevel;
        var stock = Stat(fleet, resource);
        var gain = planet.Building.GetGainPerDay().Power;
        // One day passes. The date's Day advances by one, danger rises, and the resource stock
        // grows by exactly the per-day gain read before the step, to 3 decimals.
        host.Exec(root.NextStep);
        Assert.Equal(day + 1, root.Date.Day);
        Assert.True(planet.DangerLevel > danger);
        Assert.True(gain > 0 && Stat(fleet, resource) > stock);
        Assert.Equal(stock + gain, Stat(fleet, resource), 3);

        // Metal is set to 5000 so the upgrade is affordable whatever the stock. Upgrading to level
        // 1 costs three times the build price; for example, a price of 200 leaves 5000 - 600 =
        // 4400.
        fleet.Stats.SetStatValue(EffectType.METAL, 5000);
        host.Exec(planet.Building.UpgradeBuilding);
        Assert.Equal(1, planet.Building.Level);
        Assert.Equal(5000 - 3 * building.Price.GetStatValue(EffectType.METAL), Stat(fleet, EffectType.METAL));
        Assert.True(planet.Building.GetGainPerDay().Power > gain);

        // The refund is read before demolishing, since the building is null afterwards; metal then
        // rises by exactly that amount.
        var refund = planet.Building.GetDismantlePrice().GetStatValue(EffectType.METAL);
        metal = Stat(fleet, EffectType.METAL);
        host.Exec(planet.DemolishBuilding);
        Assert.Null(planet.Building);
        Assert.Equal(metal + refund, Stat(fleet, EffectType.METAL));
    }

    [Fact]
    public void AColonyUnderBlockadeIsProtectedOnAQuestFromItsOrbitThenAbandoned() {
        var host = Play.NewGame();
        var planet = Colony(host);
        var root = host.Root();
        // The colony's danger is set to the blockade level, and one NextStep lets a day pass with
        // it before the quest starts.
        planet.DangerLevel = Consts.PLANET_BLOCKADE_LEVEL;
        host.Exec(root.NextStep);
        // Follows the same save, select and start sequence as Play.StartQuest, but uses the
        // galaxy's free-roam quest creator and places the fleet at the colony. The quest must then
        // queue a DEFEND_PLANET event.
        var freeRoam = planet.ParentStellarSystem.ParentGalaxy.Systems.First(system => system.QuestCreator.FreeRoam).QuestCreator;
        host.Exec(root.PreMissionSave);
        root.CurrentQuest = freeRoam;
        root.PlayerFleet.CurrentPosition = new FleetPosition(planet);
        host.Exec(root.StartSelectedQuest);
        host.Run(1);
        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Contains(root.StoryEventManager.PendingEvents, pending => pending.Id == "DEFEND_PLANET");

        host.Exec(root.ReturnToHomeBase);
        host.Run(1);
        // Abandoning the only colony leaves no owned planets and clears both the planet's faction
        // and its fleet owner.
        host.Exec(root.PlayerFleet.AbandonPlanet, planet);
        Assert.Empty(root.PlayerFleet.OwnedPlanets);
        Assert.Null(planet.Faction);
        Assert.Null(planet.FleetOwner);
    }

    [Fact]
    public void AShipIsCraftedFromAResearchedHullAndDismantledBackIntoTheStores() {
        var host = Play.NewGame();
        var fleet = host.Root().PlayerFleet;
        // Takes the first hull of the first researched tech and builds it through the fleet's
        // controller chain. CreateForFleet then adds it as the third ship, after the two starting
        // ones, and charges its METAL crafting price.
        var researched = fleet.Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Hulls).First();
        var hull = ((FleetController)fleet.Controller).ShipController.ShipHullController.CreateShipHull(researched.hullId, researched.configurationId);
        var metal = Stat(fleet, EffectType.METAL);
        host.Exec(hull.CreateForFleet, fleet);
        Assert.Equal(3, fleet.Ships.Count);
        Assert.Equal((hull.NameKey, hull.ConfigurationNameKey), (fleet.Ships[2].Base.NameKey, fleet.Ships[2].Base.ConfigurationNameKey));
        Assert.Equal(metal - hull.CraftingPrice.GetStatValue(EffectType.METAL), Stat(fleet, EffectType.METAL));

        var ship = fleet.Ships[0];
        // The fitted items and the dismantle refund are captured before dismantling, because the
        // ship then leaves the fleet. NotEmpty keeps the All check below from passing on an empty
        // list.
        var fitted = ship.Base.Slots.Select(slot => slot.Item).Where(item => item != null).ToList();
        var refund = ship.Base.GetDismantlePrice().GetStatValue(EffectType.METAL);
        metal = Stat(fleet, EffectType.METAL);
        host.Exec(fleet.DismantleShip, ship);
        Assert.DoesNotContain(ship, fleet.Ships);
        Assert.NotEmpty(fitted);
        Assert.All(fitted, item => Assert.Contains(item, fleet.Inventory));
        Assert.Equal(metal + refund, Stat(fleet, EffectType.METAL));
    }

    [Fact]
    public void AnItemIsMadeFromItsBlueprintFittedUpgradedRemovedAndDismantled() {
        var host = Play.NewGame();
        var fleet = host.Root().PlayerFleet;
        // The starting autocannon blueprint. ConstructItem appends a new level-0 item to the end
        // of the inventory and charges the blueprint's METAL crafting price.
        var blueprint = fleet.Inventory.First(item => item.NameKey == "WEAPON_TURRET_AUTOCANNON");
        var metal = Stat(fleet, EffectType.METAL);
        host.Exec(blueprint.ConstructItem, fleet);
        var gun = fleet.Inventory.Last();
        Assert.Equal(("WEAPON_TURRET_AUTOCANNON", 0), (gun.NameKey, gun.Level));
        Assert.Equal(metal - blueprint.CraftingPrice.GetStatValue(EffectType.METAL), Stat(fleet, EffectType.METAL));

        var ship = fleet.Ships[0];
        // The first empty weapon slot on the first ship. Installing moves the gun out of the
        // inventory and adds its MASS to the ship's computed mass, to 3 decimals.
        var slot = ship.Base.Slots.OfType<WeaponSlotViewModel>().First(weaponSlot => weaponSlot.Item == null);
        var mass = ship.ComputedStatuses.GetStatValue(EffectType.MASS);
        host.Exec(slot.InstallItem, gun);
        Assert.Same(gun, slot.Item);
        Assert.DoesNotContain(gun, fleet.Inventory);
        Assert.Equal(mass + gun.Stats.GetStatValue(EffectType.MASS), ship.ComputedStatuses.GetStatValue(EffectType.MASS), 3);

        metal = Stat(fleet, EffectType.METAL);
        // Price and mass are read before LevelUp: the level-up costs the crafting price the gun
        // reports at level 0, and its mass must be higher afterwards.
        var price = gun.GetCraftingPrice().GetStatValue(EffectType.METAL);
        var gunMass = gun.Stats.GetStatValue(EffectType.MASS);
        host.Exec(gun.LevelUp);
        Assert.Equal(1, gun.Level);
        Assert.Equal(metal - price, Stat(fleet, EffectType.METAL));
        Assert.True(gun.Stats.GetStatValue(EffectType.MASS) > gunMass);

        // Removing the gun puts it back in the inventory and returns the ship to the mass read
        // before it was installed, even though the gun's own mass grew with its level.
        host.Exec(slot.DeinstallItem);
        Assert.Null(slot.Item);
        Assert.Contains(gun, fleet.Inventory);
        Assert.Equal(mass, ship.ComputedStatuses.GetStatValue(EffectType.MASS), 3);

        // The refund is read before dismantling, while the gun is still in the inventory.
        var refund = gun.GetDismantlePrice().GetStatValue(EffectType.METAL);
        metal = Stat(fleet, EffectType.METAL);
        host.Exec(fleet.DismantleItem, gun);
        Assert.DoesNotContain(gun, fleet.Inventory);
        Assert.Equal(metal + refund, Stat(fleet, EffectType.METAL));
    }

    /// <summary>While an item is dragged, the ship screen offers only the slots whose view can receive it.</summary>
    [Fact]
    public void ASlotReceivesOnlyTheItemsThatFitIt() {
        var host = Play.NewGame();
        // Each case pairs an item id with a slot kind and whether the slot view should accept it.
        // A WeaponSize stands for a weapon slot and a SupportItemType for a support slot; for
        // example, a gatling fits a TURRET slot but not a ROCKET or SHIELD one.
        var cases = new (string item, object slot, bool fits)[] {
            ("WEAPON_MG_GATLING", WeaponSize.TURRET, true), ("WEAPON_CANNON_RAILGUN", WeaponSize.TURRET, false),
            ("WEAPON_ROCKET_LAUNCHER", WeaponSize.TORPEDO, true), ("WEAPON_MG_GATLING", WeaponSize.ROCKET, false),
            ("WEAPON_MG_GATLING", SupportItemType.SHIELD, false), ("ITEM_SHIELD_GENERATOR", SupportItemType.SHIELD, true),
            ("ITEM_SHIELD_GENERATOR", SupportItemType.ENGINE, false), ("ITEM_SHIELD_GENERATOR", WeaponSize.CANNON, false) };
        foreach (var (itemId, slotKind, fits) in cases) {
            var item = host.Get<InventoryManagerController>().GenerateItem(itemId);
            // The item view class follows the generated view model, weapon or support item. The
            // slot view and its view model follow the type of slotKind, so each case uses the view
            // pair the ship screen would.
            SlotItemView itemView = item is WeaponItemViewModel
                ? new GameObject("Item").AddComponent<WeaponItemSlotView>()
                : new GameObject("Item").AddComponent<SupportItemSlotView>();
            itemView.ViewModelObject = item;
            ShipSlotUiView slotView = slotKind is WeaponSize
                ? new GameObject("W_Slot").AddComponent<WeaponSlotView>()
                : new GameObject("S_Slot").AddComponent<SupportSlotView>();
            slotView.ViewModelObject = slotKind is WeaponSize size
                ? new WeaponSlotViewModel { WeaponSize = size }
                : new ItemSlotViewModel { Type = (SupportItemType)slotKind };
            // The message names the item and the slot, so a failing case can be told apart from
            // the other seven.
            Assert.True(fits == slotView.CanReceive(itemView), itemId + " into " + slotKind);
        }
    }

    [Fact]
    public void AFormationGivesTheShipThatStrategysStatusAndStats() {
        var host = Play.NewGame();
        var ship = host.Root().PlayerFleet.Ships[0];
        // Armour is read once, before any change, so each factor is measured against the same
        // baseline: 0.8 for WEAPONS, 1.3 for DEFENSE, then exactly 1 for BALANCED. Returning to
        // the baseline after DEFENSE also shows the modes do not stack.
        var armor = ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_BASE);
        foreach (var (mode, factor) in new[] { (PowerMode.WEAPONS, 0.8f), (PowerMode.DEFENSE, 1.3f), (PowerMode.BALANCED, 1f) }) {
            Play.SetFormation(ship, mode);
            // Two frames pass before checking. The ship must then carry exactly one STRATEGY
            // status, and its Id must be the mode's name.
            host.Frames(2);
            Assert.Equal(new[] { mode.ToString() }, ship.ShipStatuses.Where(status => status.Status.Trigger == StatusTrigger.STRATEGY).Select(status => status.Status.Id));
            Assert.Equal(armor * factor, ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_BASE), 3);
        }
    }

    [Fact]
    public void ResearchPaysRisingPricesUnlocksBlueprintsAndBuildingsAndOpensTheNextLevel() {
        var host = Play.NewGame();
        var fleet = host.Root().PlayerFleet;
        ResearchableTechViewModel Tech(string key) { return fleet.Techs.First(tech => tech.NameKey == key); }
        // Research is set to 1000 and three techs are bought in turn, each followed by
        // UpdateResearches. Their prices, 200, 200 and 300 in this order, leave 1000 - 700 = 300.
        fleet.Stats.SetStatValue(EffectType.RESEARCH, 1000);
        foreach (var key in new[] { "RESEARCH_LOGISTICS", "RESEARCH_PLASMA", "RESEARCH_LASERS" }) {
            host.Exec(Tech(key).Research);
            host.Exec(fleet.UpdateResearches);
            // A researched tech is also reported as locked.
            Assert.True(Tech(key).IsResearched && Tech(key).IsLocked);
        }
        Assert.Equal(1000 - 200 - 200 - 300, Stat(fleet, EffectType.RESEARCH));
        // Research adds the fuel tank and the laser turret as blueprints (negative level) and
        // makes the fuel enricher buildable. Orbital industry and torpedoes open, while destroyers
        // and cruisers stay locked.
        Assert.Contains(fleet.Inventory, item => item.NameKey == "ITEM_FUEL_TANK" && item.Level < 0);
        Assert.Contains(fleet.Inventory, item => item.NameKey == "WEAPON_TURRET_LASER" && item.Level < 0);
        Assert.Contains(fleet.AvailableBuildings, building => building.NameKey == "BUILDING_FUEL_ENRICHER");
        Assert.False(Tech("RESEARCH_ORBITAL_INDUSTRY").IsLocked || Tech("RESEARCH_TORPEDOES").IsLocked);
        Assert.True(Tech("RESEARCH_DESTROYERS").IsLocked && Tech("RESEARCH_CRUISERS").IsLocked);
    }

    [Fact]
    public void ReturningToTheBaseWithEveryStoryMissionDonePlaysTheOutroOnce() {
        var host = Play.NewGame();
        var root = host.Root();
        // The story quests are the ones that are not free-roam, in Num order, and their count must
        // equal MISSIONS_ENTERED.
        var story = root.PlayerBase.Quests.Where(quest => !quest.FreeRoam).OrderBy(quest => quest.Num).ToList();
        Assert.Equal(StoryEventManagerViewModel.MISSIONS_ENTERED, story.Count);
        // Every story quest but the last is marked completed, and every unlock key but the first
        // is added to the story flags, so only the last mission is left to play.
        story.Take(story.Count - 1).ToList().ForEach(quest => quest.Completed = true);
        root.StoryFlags.AddRange(story.Skip(1).Select(quest => quest.UnlockKey));

        host.StartQuest(story.Last().NameKey);
        var events = root.StoryEventManager;
        // The last mission's single pending event must have exactly one option that finishes the
        // quest; applying it logs QUEST_COMPLETED.
        host.Exec(events.ApplySelectedOption, events.PendingEvents.Single().Options.Single(option => option.FinishesQuest));
        Assert.Equal("QUEST_COMPLETED", root.PlayerFleet.Journal.Last().Name);
        host.Exec(root.ReturnToHomeBase);
        host.Run(1);
        // Returning home after that loads the outro and sets PlayedEnding.
        Assert.Equal("OutroSlideshowScene", Application.loadedLevelName);
        Assert.True(root.PlayedEnding);

        // A later return home, after a free-roam quest, must stay in the base, so the outro plays
        // only once.
        host.StartQuest("QUEST_FREE_ROAM_TRIANGULUM");
        host.Exec(root.ReturnToHomeBase);
        host.Run(1);
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        Assert.NotEqual("OutroSlideshowScene", Application.loadedLevelName);
    }
}
