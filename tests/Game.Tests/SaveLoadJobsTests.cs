/*
 * Checks that a game saved to a named slot comes back whole in a fresh host, lands in the right
 * scene and keeps playing. Each test builds a game through Play, saves it, dumps the root view
 * model to text with State, then starts a new host through LoadFromMainMenu and compares the two
 * dumps line for line. Save metadata is read back from PlayerPrefs keys built from the slot name
 * ("_SPACE", "_TITLE") and from "LAST_SLOT_ID". The space flag decides whether the base loader or
 * the travel loader runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UFrame;
using UnityEngine;
using Xunit;

public class SaveLoadJobsTests {
    /// <summary>A new run of the program on the same save folder, loading the slot as the main menu's load list does.</summary>
    static GameHost LoadFromMainMenu(string slot) {
        // A second GameHost on the same persistent data path, so whatever it shows has to come
        // from the files on disk and not from the earlier host's objects.
        var host = GameHost.Start(Application.persistentDataPath);
        var menu = host.Get<MainMenuViewModel>("MainMenu");
        ((MainMenuManager)host.Scene).LoadSlotName = slot;
        // A slot whose "_SPACE" preference is 1 goes through the travel loader. A missing key
        // reads as 0, which picks the base loader. LoadSlotName is set before the command runs so
        // the command can find it.
        host.Exec(PlayerPrefs.GetInt(slot + "_SPACE", 0) == 1 ? menu.LoadTravelGame : menu.LoadGame);
        // One run step lets the scene change started by the load finish before the host is
        // returned.
        host.Run(1);
        return host;
    }

    /// <summary>Every property, collection and nested object of the game, objects numbered by first visit (so shared references show).</summary>
    static string State(GameRootManagerViewModel root) {
        var text = new StringBuilder();
        // Reference equality gives two equal but distinct objects separate numbers. A load that
        // merges or splits shared references therefore changes the dump.
        var seen = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        void Walk(string path, object o) {
            // Nulls, strings and value types are printed as they are and get no number. Testing
            // for string first also keeps a string from being walked as a collection of
            // characters.
            if (o == null || o is string || o.GetType().IsValueType) { text.AppendLine(path + " = " + o); return; }
            // An object seen before prints "-> #n" and is not walked again, which also ends any
            // cycle.
            if (seen.TryGetValue(o, out var n)) { text.AppendLine(path + " -> #" + n); return; }
            // Numbers start at 0 and follow visit order: the root is #0 and the first new
            // reference below it is #1. The sorted member order below keeps this numbering the
            // same from run to run.
            seen[o] = seen.Count;
            text.AppendLine(path + " #" + seen[o] + " " + o.GetType().Name);
            // Collections are walked element by element under their index. Order matters, so a
            // reordered list compares as different.
            if (o is IEnumerable items) { var i = 0; foreach (var item in items) Walk(path + "[" + i++ + "]", item); }
            else if (o is ViewModel)
                foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                             .Where(f => f.Name.EndsWith("Property") && !f.Name.StartsWith("_Parent")).OrderBy(f => f.Name)) {
                    var p = f.GetValue(o);
                    // Collection fields are walked as they stand. Any other field is unwrapped
                    // through its Value property, and a null field is printed as null.
                    Walk(path + "." + f.Name, p is IEnumerable ? p : p?.GetType().GetProperty("Value").GetValue(p));
                }
            else if (o is IUFSerializable)
                foreach (var p in o.GetType().GetProperties().Where(p => p.Name != "Identifier" && p.GetIndexParameters().Length == 0).OrderBy(p => p.Name))
                    Walk(path + "." + p.Name, p.GetValue(o));
            else text.AppendLine(path + " = " + o);
        }
        Walk("", root);
        return text.ToString();
    }

    [Fact]
    public void ABaseGameSavedFromTheMenuLoadsBackWholeAndPlaysOn() {
        // Gives the saved game state of several kinds: two days passed, one research started, a
        // power mode on the first ship and a story flag. Two frames then let the computed values
        // settle before the save.
        var host = Play.NewGame(DifficultySetting.HardSetting);
        var root = host.Root();
        var fleet = root.PlayerFleet;
        host.Exec(root.NextStep);
        host.Exec(root.NextStep);
        // Starts the first tech that is neither researched nor locked.
        host.Exec(fleet.Techs.First(tech => !tech.IsResearched && !tech.IsLocked).Research);
        host.Exec(fleet.UpdateResearches);
        Play.SetFormation(fleet.Ships[0], PowerMode.WEAPONS);
        root.StoryFlags.Add("SAVED_FLAG");
        host.Frames(2);

        host.Save("SAVE_SLOT_1", false);
        Assert.Equal("SAVE_SLOT_1", PlayerPrefs.GetString("LAST_SLOT_ID"));
        Assert.Equal(root.GetSaveSlotTitle(), PlayerPrefs.GetString("SAVE_SLOT_1_TITLE"));
        // The dump is taken after the save, so anything the save itself changes is part of the
        // expected state.
        var saved = State(root);

        host = LoadFromMainMenu("SAVE_SLOT_1");
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        root = host.Root();
        Assert.Equal(saved, State(root));

        fleet = root.PlayerFleet;
        var ship = fleet.Ships[0];
        // Armor is read in the WEAPONS mode that was saved. Switching to DEFENSE must raise it,
        // which shows the loaded ship still recomputes its stats.
        var armor = ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_BASE);
        Play.SetFormation(ship, PowerMode.DEFENSE);
        host.Frames(2);
        Assert.True(ship.ComputedStatuses.GetStatValue(EffectType.ARMOR_BASE) > armor);
        var day = root.Date.Day;
        host.Exec(root.NextStep);
        Assert.Equal(day + 1, root.Date.Day);
        // Builds a hull from the first researched tech that offers one. CreateForFleet must add
        // exactly one ship.
        var hull = fleet.Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Hulls).First();
        var ships = fleet.Ships.Count;
        host.Exec(((FleetController)fleet.Controller).ShipController.ShipHullController.CreateShipHull(hull.hullId, hull.configurationId).CreateForFleet, fleet);
        Assert.Equal(ships + 1, fleet.Ships.Count);
    }

    [Fact]
    public void ATravelGameSavedFromTheMenuLoadsBackWholeAndTravelsOn() {
        var host = Play.NewGame().StartQuest("QUEST_FIRST_CONTACT");
        var root = host.Root();
        var fleet = root.PlayerFleet;
        // Planets of the starting system with a resource that can be probed. The first is flown to
        // and probed, the second becomes the course that is held at save time.
        var planets = fleet.CurrentPosition.StellarSystem.Planets.Where(body => body.Resources.Any(res => res.Type.Flags.Contains(EffectFlag.PROBED))).ToList();
        host.Exec(fleet.Travel, new FleetPosition(planets[0]));
        // The 50-day cap ends the loop even if the fleet never arrives.
        for (var turn = 0; turn < 50 && fleet.TargetPosition != null; turn++) host.Exec(root.NextStep);
        host.Exec(fleet.ProbePlanet, 0f);
        var target = planets[1];
        host.Exec(fleet.Travel, new FleetPosition(target));
        // One day into the second flight, so the save is made while TargetPosition is still set.
        host.Exec(root.NextStep);
        host.Save("SAVE_SLOT_2", true);
        var saved = State(root);

        host = LoadFromMainMenu("SAVE_SLOT_2");
        Assert.IsType<TravelSceneManager>(host.Scene);
        root = host.Root();
        Assert.Equal(saved, State(root));

        fleet = root.PlayerFleet;
        // After loading, the restored target still has to bring the fleet to planets[1] within 50
        // days.
        for (var turn = 0; turn < 50 && fleet.TargetPosition != null; turn++) host.Exec(root.NextStep);
        Assert.Null(fleet.TargetPosition);
        Assert.Equal(target.NameKey, fleet.CurrentPosition.ExplorableBody.NameKey);
    }

    [Fact]
    public void AQuestStartSavesThePreMissionBaseAndTheArrivalInSpaceAndEachLoadsWhereItWasMade() {
        var host = Play.NewGame();
        var baseTitle = host.Root().GetSaveSlotTitle();
        host.StartQuest("QUEST_FIRST_CONTACT");
        var root = host.Root();
        // Starting a quest writes two autosaves. PRE_MISSION_AUTOSAVE keeps the base title with
        // space 0, and AUTOSAVE keeps the travel title with space 1 and becomes LAST_SLOT_ID. The
        // -1 default makes a missing key fail the check.
        Assert.Equal((0, baseTitle), (PlayerPrefs.GetInt("PRE_MISSION_AUTOSAVE_SPACE", -1), PlayerPrefs.GetString("PRE_MISSION_AUTOSAVE_TITLE")));
        Assert.Equal((1, root.GetSaveSlotTitle(), "AUTOSAVE"),
            (PlayerPrefs.GetInt("AUTOSAVE_SPACE", -1), PlayerPrefs.GetString("AUTOSAVE_TITLE"), PlayerPrefs.GetString("LAST_SLOT_ID")));
        Play.Saved("PRE_MISSION_AUTOSAVE");
        Play.Saved("AUTOSAVE");
        var system = root.PlayerFleet.CurrentPosition.StellarSystem.NameKey;

        host = LoadFromMainMenu("PRE_MISSION_AUTOSAVE");
        Assert.IsType<PlayerBaseSceneManager>(host.Scene);
        // The pre-mission save loads at the base with no quest and no galaxy, under the title the
        // base had before the quest.
        Assert.Equal((null, null, baseTitle), (host.Root().CurrentQuest, host.Root().Galaxy, host.Root().GetSaveSlotTitle()));

        host = LoadFromMainMenu(PlayerPrefs.GetString("LAST_SLOT_ID"));
        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Equal(("QUEST_FIRST_CONTACT", system), (host.Root().CurrentQuest.NameKey, host.Root().PlayerFleet.CurrentPosition.StellarSystem.NameKey));
    }

    [Fact]
    public void LoadingASlotWithNoSaveFileCreatesItEmptyAndLeavesTheGameAsItWas() {
        var host = Play.NewGame();
        var root = host.Root();
        var state = State(root);
        // Loading a slot that has no file leaves every value of the running game as it was. It
        // also leaves a zero-length file at s/SAVE_SLOT_3.g under the data path.
        PlayerPrefsSerializer.Load("SAVE_SLOT_3", root);
        Assert.Equal(state, State(root));
        Assert.Equal(0, new FileInfo(Path.Combine(Application.persistentDataPath, "s", "SAVE_SLOT_3.g")).Length);
    }
}
