/// <summary>
/// Base controller that creates FactionViewModel instances tied to itself and, in Initialize, casts
/// the model and passes it to the abstract InitializeFaction. Unlike the body and fleet
/// controllers, it declares no command handlers, which matches FactionViewModel's empty
/// WireCommands. The injected root view models are available to subclasses.
/// </summary>
public abstract class FactionControllerBase : Controller
{
    public abstract void InitializeFaction(FactionViewModel faction);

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
        return new FactionViewModel(this);
    }

    public virtual FactionViewModel CreateFaction()
    {
        return (FactionViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeFaction((FactionViewModel)viewModel);
    }
}
