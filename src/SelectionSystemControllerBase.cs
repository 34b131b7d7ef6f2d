/// <summary>
/// Connects the selection system view model to its controller: CreateEmpty builds a
/// SelectionSystemViewModel bound to this controller, CreateSelectionSystem casts the result of
/// Create to that type, and Initialize passes the new view model to InitializeSelectionSystem. The
/// roots and managers are injected by the names given in their Inject attributes. Reset and the
/// four Select methods are empty hooks, reached through the view model's commands with that view
/// model as the first argument, for subclasses to fill.
/// </summary>
public abstract class SelectionSystemControllerBase : Controller
{
    public abstract void InitializeSelectionSystem(SelectionSystemViewModel selectionSystem);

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
        return new SelectionSystemViewModel(this);
    }

    public virtual SelectionSystemViewModel CreateSelectionSystem()
    {
        return (SelectionSystemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeSelectionSystem((SelectionSystemViewModel)viewModel);
    }

    public virtual void Reset(SelectionSystemViewModel selectionSystem)
    {
    }

    public virtual void SelectStellarSystem(SelectionSystemViewModel selectionSystem, StellarSystemViewModel arg)
    {
    }

    public virtual void SelectFleet(SelectionSystemViewModel selectionSystem, FleetViewModel arg)
    {
    }

    public virtual void SelectShip(SelectionSystemViewModel selectionSystem, ShipViewModel arg)
    {
    }

    public virtual void SelectExplorableBody(SelectionSystemViewModel selectionSystem, ExplorableBodyViewModel arg)
    {
    }
}
