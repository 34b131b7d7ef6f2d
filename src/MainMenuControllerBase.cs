/// <summary>
/// Base for the main menu controller. CreateEmpty makes a MainMenuViewModel bound to it,
/// CreateMainMenu casts Create's result, and Initialize passes the new view model to the abstract
/// InitializeMainMenu. The shared view models come in through Inject attributes. StartNewGame,
/// LoadGame and LoadTravelGame are the handlers the view model's commands call, and they are empty
/// here.
/// </summary>
public abstract class MainMenuControllerBase : Controller
{
    public abstract void InitializeMainMenu(MainMenuViewModel mainMenu);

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

    public override ViewModel CreateEmpty()
    {
        return new MainMenuViewModel(this);
    }

    public virtual MainMenuViewModel CreateMainMenu()
    {
        return (MainMenuViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeMainMenu((MainMenuViewModel)viewModel);
    }

    public virtual void StartNewGame(MainMenuViewModel mainMenu)
    {
    }

    public virtual void LoadGame(MainMenuViewModel mainMenu)
    {
    }

    public virtual void LoadTravelGame(MainMenuViewModel mainMenu)
    {
    }
}
