// The start: plays the engine's part and no more. It sets the data and save folders, loads the main-menu
// scene through the uFrame GameManager, turns frames, and runs each line read from standard input as C#
// against the running game (see GameHost for what a line has at hand), printing what a line returns.
using System;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        var saves = args.FirstOrDefault() ?? Path.Combine(Path.GetTempPath(), "game-saves");
        return GameHost.Run(Console.In, Console.Out, saves);
    }
}

/// <summary>What a line has at hand: the running scene, its view models and controllers, and time.</summary>
public class GameHost {
    public TextWriter Out;

    /// <summary>The active scene manager (MainMenuManager, PlayerBaseSceneManager, TravelSceneManager, BattleSceneManager).</summary>
    public SceneManager Scene { get { return GameManager.ActiveSceneManager; } }

    /// <summary>A view model or controller registered in the scene's container, by type and name.</summary>
    public T Get<T>(string name = null) where T : class { return GameManager.Container.Resolve<T>(name); }

    /// <summary>Executes a view model's command, as a click does, and turns a frame.</summary>
    public void Exec(ICommand command) { command.Execute(null); Frames(1); }

    public void Exec<T>(ICommandWith<T> command, T argument) { command.Execute(argument); Frames(1); }

    /// <summary>Turns frames until this much game time has passed.</summary>
    public void Run(float seconds) { EngineHost.Run(seconds); }

    public void Frames(int count) { for (var i = 0; i < count; i++) EngineHost.Frame(); }

    public void Print(object value) { Out.WriteLine(value); }

    /// <summary>
    /// Delivers the rounds of the ship's aimed weapons (after DoAttackTargets) as each weapon's view does on a hit
    /// (WeaponHullItemManagerView: the weapon's effect modified by the ship's statuses and sub-stats, each round
    /// aimed at the weapon's subsystem, a frame apart); headless nothing collides. As in the view, a weapon stops
    /// once its target is dead and then lets go of it.
    /// </summary>
    public void Hit(ShipViewModel ship) {
        foreach (var weapon in ship.GetAllInstalledWeapons().Where(weapon => weapon.Target != null)) {
            var effect = weapon.ProjectileEffects.Modify(ship.GetAllStatusModifiers());
            effect.SetSubStats(ship.ComputedStatuses, weapon.Stats);
            for (var round = 0; round < weapon.GetRoundsPerTurn() && weapon.Target.IsAlive; round++) {
                var hit = effect.CloneEffect();
                hit.TargetSubsystem = weapon.SubsystemTarget;
                Exec(weapon.Target.ApplyProjectileEffect, hit);
            }
            weapon.Target = null;
        }
    }

    /// <summary>
    /// Starts the game as the engine would: a fresh engine, the data folder (the first Resources folder up from the
    /// host's own location), the save folder, the GameManager loading the main menu.
    /// </summary>
    public static GameHost Start(string saveFolder, TextWriter output = null) {
        EngineHost.Reset();
        var home = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(home.FullName, "Resources"))) home = home.Parent;
        EngineHost.ResourcesPath = Path.Combine(home.FullName, "Resources");
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        var host = new GameHost { Out = output ?? TextWriter.Null };
        GameManager.TransitionLevel<MainMenuManager>(null);
        host.Frames(2);
        return host;
    }

    public static int Run(TextReader input, TextWriter output, string saveFolder) {
        var host = Start(saveFolder, output);
        var options = ScriptOptions.Default.AddReferences(typeof(GameHost).Assembly, typeof(GameManager).Assembly)
            .AddImports("System", "System.Linq", "UnityEngine", "UFrame");
        ScriptState<object> state = null;
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null) {
            if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("//")) continue;
            try {
                state = state == null
                    ? CSharpScript.RunAsync(line, options, host).Result
                    : state.ContinueWithAsync(line, options).Result;
                if (state.ReturnValue != null) output.WriteLine(state.ReturnValue);
            } catch (AggregateException e) {
                output.WriteLine("error: " + e.InnerException.Message);
            } catch (CompilationErrorException e) {
                output.WriteLine("error: " + string.Join("; ", e.Diagnostics));
            }
            host.Frames(1);
        }
        return 0;
    }
}
