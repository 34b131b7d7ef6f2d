/*
 * Runs a text script through GameHost.Run, from the main menu to a new game in the player base,
 * and checks what the script printed.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests {
    [Fact]
    public void AScriptFromTheMainMenuReachesThePlayerBaseWithANewGamesFleet() {
        var output = new StringWriter();
        var script = new StringReader(string.Join("\n",
            "Scene",
            "GameRootManagerController.StaticDifficulty = DifficultySetting.NormalSetting;",
            "Exec(Get<MainMenuViewModel>(\"MainMenu\").StartNewGame)",
            "Run(1)",
            "Scene",
            "Get<GameRootManagerViewModel>(\"GameRootManager\").PlayerFleet.Ships.Count"));
        GameHost.Run(script, output, Path.Combine(Path.GetTempPath(), "game-tests", "host"));
        var lines = output.ToString().Trim().Split('\n');
        // The first three output lines must be the two scene reports and a ship count of 2, so the
        // assignment, Exec and Run lines print nothing.
        Assert.Equal(new[] { "MainMenuManager (MainMenuManager)", "PlayerBaseSceneManager (PlayerBaseSceneManager)", "2" },
            new[] { lines[0].Trim(), lines[1].Trim(), lines[2].Trim() });
    }
}
