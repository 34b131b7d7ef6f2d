/// <summary>
/// Base controller for story events. It supplies StoryEventViewModel instances and casts view
/// models passed to Initialize before handing them to the abstract InitializeStoryEvent.
/// EventIsFinished, BattleEventIsFinished and ApplyOption are empty virtual hooks. Root view models
/// and the explorable body, story event manager and story event controllers are injected as
/// properties.
/// </summary>
public abstract class StoryEventControllerBase : Controller
{
    #region Initialization

    public abstract void InitializeStoryEvent(StoryEventViewModel storyEvent);

    protected StoryEventControllerBase() { }

    #endregion

    #region Injections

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

    #region Routes

    [Inject]
    public ExplorableBodyController ExplorableBodyController { get; set; }
    [Inject]
    public StoryEventManagerController StoryEventManagerController { get; set; }
    [Inject]
    public StoryEventController StoryEventController { get; set; }

    #endregion

    #region Implementations
    //Create binders.
    public override ViewModel CreateEmpty()
    {
        return new StoryEventViewModel(this);
    }


    //Shorthand creator. Analogue to "new StoryEventViewModel(this).Initialize()".
    public virtual StoryEventViewModel CreateStoryEvent()
    {
        // Throws InvalidCastException if Create yields anything other than a StoryEventViewModel.
        return (StoryEventViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // A view model of another type throws InvalidCastException here, before
        // InitializeStoryEvent runs.
        InitializeStoryEvent((StoryEventViewModel)viewModel);
    }

    /// <summary>
    /// Empty here; StoryEventController overrides it to remove the event from its origin's list.
    /// </summary>
    public virtual void EventIsFinished(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
    }

    /// <summary>
    /// Empty here; StoryEventController's override chains into the EventIsFinished command.
    /// </summary>
    public virtual void BattleEventIsFinished(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
    }

    /// <summary>
    /// Empty here, and StoryEventController's override only calls this.
    /// </summary>
    public virtual void ApplyOption(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
    }
    #endregion
}
