/// <summary>
/// Abstract base of the story event manager controller. It declares the injected view models and
/// controllers, and a creation path in which CreateStoryEventManager casts what Create returns and
/// Initialize casts its argument before passing it to the abstract InitializeStoryEventManager. It
/// also declares the command handlers, whose bodies are all empty.
/// </summary>
public abstract class StoryEventManagerControllerBase : Controller {
    public abstract void InitializeStoryEventManager(StoryEventManagerViewModel storyEventManager);

    #region Model injections

    [Inject("TravelRoot")]
    public TravelRootViewModel TravelRoot { get; set; }

    [Inject("BattleRoot")]
    public BattleRootViewModel BattleRoot { get; set; }

    [Inject("InventoryManager")]
    public InventoryManagerViewModel InventoryManager { get; set; }

    [Inject("SelectionSystem")]
    public SelectionSystemViewModel SelectionSystem { get; set; }

    [Inject("GameRootManager")]
    public GameRootManagerViewModel GameRootManager { get; set; }

    [Inject("MainMenu")]
    public MainMenuViewModel MainMenu { get; set; }

    #endregion

    #region Controller injections

    [Inject]
    public GameRootManagerController GameRootManagerController { get; set; }

    /// <summary>
    /// Creates the StoryEventViewModel that each generated event is filled into.
    /// </summary>
    [Inject]
    public StoryEventController StoryEventController { get; set; }

    [Inject]
    public ExplorableBodyController ExplorableBodyController { get; set; }

    #endregion

    #region Initialization and clean up

    public override ViewModel CreateEmpty() {
        return new StoryEventManagerViewModel(this);
    }

    /// <summary>
    /// The cast fails unless Create yields a StoryEventManagerViewModel.
    /// </summary>
    public virtual StoryEventManagerViewModel CreateStoryEventManager() {
        return (StoryEventManagerViewModel) Create();
    }

    /// <summary>
    /// A view model of any other type makes the cast throw InvalidCastException before the subclass
    /// sees it.
    /// </summary>
    public override void Initialize(ViewModel viewModel) {
        InitializeStoryEventManager((StoryEventManagerViewModel) viewModel);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Because these bodies are empty, a base call from an override does nothing, and a command the
    /// subclass does not override has no effect when executed.
    /// </summary>
    public virtual void GenerateRandomEvent(StoryEventManagerViewModel storyEventManager) {}

    public virtual void AddEvent(StoryEventManagerViewModel storyEventManager, string arg) {}

    public virtual void RemoveCurrentEvent(StoryEventManagerViewModel storyEventManager, StoryEventOption arg) {}

    public virtual void ApplyFleetStatus(StoryEventManagerViewModel storyEventManager, StoryEventOption arg) {}

    public virtual void ContinueEvent(StoryEventManagerViewModel storyEventManager, string arg) {}

    public virtual void AddCreatedEvent(StoryEventManagerViewModel storyEventManager, StoryEventViewModel arg) {}

    public virtual void GeneratePlanetBattle(StoryEventManagerViewModel storyEventManager, ExplorableBodyViewModel arg) {}

    public virtual void ApplySelectedOption(StoryEventManagerViewModel storyEventManager, StoryEventOption arg) {}

    public virtual void GeneratePlanetCaptureBattle(StoryEventManagerViewModel storyEventManager, ExplorableBodyViewModel arg) {}

    #endregion
}
