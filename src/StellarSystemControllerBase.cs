/// <summary>
/// Creates and initializes stellar system view models: CreateEmpty builds one bound to this
/// controller, CreateStellarSystem casts the result of Create, and Initialize passes the view model
/// to InitializeStellarSystem. The roots and managers are injected by name. NextStep, Select and
/// Deselect are empty hooks reached through the view model's commands, which pass that view model
/// as the argument.
/// </summary>
public abstract class StellarSystemControllerBase : Controller
{
    public abstract void InitializeStellarSystem(StellarSystemViewModel stellarSystem);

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
        return new StellarSystemViewModel(this);
    }

    public virtual StellarSystemViewModel CreateStellarSystem()
    {
        return (StellarSystemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeStellarSystem((StellarSystemViewModel)viewModel);
    }

    public virtual void NextStep(StellarSystemViewModel stellarSystem)
    {
    }

    public virtual void Select(StellarSystemViewModel stellarSystem)
    {
    }

    public virtual void Deselect(StellarSystemViewModel stellarSystem)
    {
    }
}
