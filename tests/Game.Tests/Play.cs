using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts the game through the host, as the program does, and walks it to where a job begins.</summary>
public static class Play {
    static int runs;

    /// <summary>The main menu of a fresh run, with its own save folder and a seeded Random.</summary>
    public static GameHost Start(int seed = 1) {
        var saves = Path.Combine(Path.GetTempPath(), "game-tests", System.Environment.ProcessId + "-" + runs++);
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
        var host = GameHost.Start(saves);
        UnityEngine.Random.InitState(seed);
        return host;
    }

    /// <summary>A new game at the difficulty, in the player base.</summary>
    public static GameHost NewGame(DifficultySetting difficulty = null, int seed = 1) {
        var host = Start(seed);
        GameRootManagerController.StaticDifficulty = difficulty ?? DifficultySetting.NormalSetting;
        host.Exec(host.Get<MainMenuViewModel>("MainMenu").StartNewGame);
        host.Run(1);
        return host;
    }

    public static GameRootManagerViewModel Root(this GameHost host) {
        return host.Get<GameRootManagerViewModel>("GameRootManager");
    }

    /// <summary>Chooses a chapter at the base and starts its quest, as the chapter screen does: into travel.</summary>
    public static GameHost StartQuest(this GameHost host, string questNameKey) {
        var root = host.Root();
        host.Exec(root.PreMissionSave);
        root.CurrentQuest = root.PlayerBase.Quests.First(quest => quest.NameKey == questNameKey);
        host.Exec(root.StartSelectedQuest);
        host.Run(1);
        return host;
    }

    /// <summary>The in-game menu's save button for a slot (GameMenuView.DoSave), waiting for the file its save thread writes.</summary>
    public static GameMenuView Save(this GameHost host, string slot, bool inQuest) {
        var menu = new GameObject("GameMenu").AddComponent<GameMenuView>();
        menu.ViewModelObject = host.Root();
        menu.IsInQuest = inQuest;
        menu.DoSave(slot);
        Saved(slot);
        return menu;
    }

    public static void Saved(string slot) {
        var file = Path.Combine(Application.persistentDataPath, "s", slot + ".g");
        Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(file) && new FileInfo(file).Length > 0, 5000));
    }

    /// <summary>A formation button of the ship screen (ShipUpgradeUiView.SetFormation*).</summary>
    public static void SetFormation(ShipViewModel ship, PowerMode mode) {
        ship.PowerMode = mode;
        ((ShipController)ship.Controller).ForceChangePowerMode(ship);
    }
}
