// Stand-in for uFrame's SceneManager and GameManager: one container per scene, and level transitions on the engine's frames.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>Reports loading progress: a status text and a fraction from 0 to 1.</summary>
public delegate void UpdateProgressDelegate(string message, float progress);

/// <summary>The root of a scene: it creates and registers the scene's controllers and view models in its own container.</summary>
public class SceneManager : MonoBehaviour
{
    IGameContainer container;

    public IGameContainer Container => container ?? (container = new GameContainer());

    public virtual void Setup() { }
    public virtual void Initialize() { }
    public virtual IEnumerator Load(UpdateProgressDelegate progress) { yield break; }
    public virtual void OnLoading() { }
    public virtual void OnLoaded() { }
    public virtual void Unload() { }

    /// <summary>A new view model named <paramref name="identifier"/>, wired to <paramref name="controller"/> (not initialized).</summary>
    protected TViewModel CreateInstanceViewModel<TViewModel>(Controller controller, string identifier) where TViewModel : ViewModel
    {
        var viewModel = (TViewModel)Activator.CreateInstance(typeof(TViewModel), true);
        viewModel.Identifier = identifier;
        viewModel.Attach(controller);
        return viewModel;
    }
}

/// <summary>
/// Runs the scene transitions. TransitionLevel unloads the active scene manager and asks the engine for a
/// level load, which at the end of the frame destroys the scene's objects (GameManager itself survives);
/// then T is made on a new GameObject, given the settings callback, and run through
/// Setup, Initialize, OnLoading, Load (a coroutine) and OnLoaded. Several calls in one frame make one
/// transition, to the last one asked for. Everything lives on the GameManager object, so the engine's
/// Reset clears it.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager instance;
    SceneManager active, loaded;
    Func<SceneManager> pending;
    LevelLoadViewModel progress;

    public static GameManager Instance
    {
        get
        {
            if (instance == null) new GameObject("GameManager").AddComponent<GameManager>();
            return instance;
        }
    }

    /// <summary>The active scene's container.</summary>
    public static IGameContainer Container => ActiveSceneManager.Container;

    public static SceneManager ActiveSceneManager => instance == null || instance.active == null ? null : instance.active;

    public static LevelLoadViewModel Progress => Instance.progress ?? (Instance.progress = new LevelLoadViewModel());

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void TransitionLevel<T>(Action<T> setup, params string[] scenes) where T : SceneManager
    {
        var gm = Instance;
        if (gm.pending == null && gm.active != null) gm.active.Unload();
        gm.pending = () =>
        {
            var sceneManager = new GameObject(typeof(T).Name).AddComponent<T>();
            setup?.Invoke(sceneManager);
            return sceneManager;
        };
        Application.LoadLevel(scenes.FirstOrDefault() ?? typeof(T).Name);
    }

    void OnLevelWasLoaded(int level)
    {
        if (pending == null) return;
        var make = pending;
        pending = null;
        active = make();
        active.Setup();
        active.Initialize();
        active.OnLoading();
        StartCoroutine(Load());
    }

    /// <summary>Runs the active scene manager's Load once, reporting to Progress, then its OnLoaded.</summary>
    public static IEnumerator Load()
    {
        var gm = Instance;
        var sceneManager = gm.active;
        if (sceneManager == null || gm.loaded == sceneManager) yield break;
        gm.loaded = sceneManager;
        var p = Progress;
        p.Progress = 0f;
        var routine = sceneManager.Load((message, fraction) => { p.Status = message; p.Progress = fraction; });
        while (routine.MoveNext()) yield return routine.Current;
        p.Progress = 1f;
        sceneManager.OnLoaded();
    }
}
