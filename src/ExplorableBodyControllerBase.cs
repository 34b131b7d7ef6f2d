/// <summary>
/// Base controller for explorable bodies. CreateEmpty and CreateExplorableBody produce
/// ExplorableBodyViewModel instances tied to this controller, and Initialize casts the model and
/// hands it to the abstract InitializeExplorableBody. Each command handler is an empty virtual for
/// a subclass to override. ExplorableBodyViewModel.WireCommands binds its six commands to these
/// methods with the model as sender, so an override runs whenever the matching command executes.
/// </summary>
public abstract class ExplorableBodyControllerBase : Controller
{
    public abstract void InitializeExplorableBody(ExplorableBodyViewModel explorableBody);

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

    /// <summary>
    /// Injected by type rather than by name, unlike the root view models above, so a subclass can
    /// create building view models while handling InstallBuilding.
    /// </summary>
    [Inject]
    public PlanetaryBuildingController PlanetaryBuildingController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new ExplorableBodyViewModel(this);
    }

    public virtual ExplorableBodyViewModel CreateExplorableBody()
    {
        return (ExplorableBodyViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeExplorableBody((ExplorableBodyViewModel)viewModel);
    }

    public virtual void NextStep(ExplorableBodyViewModel explorableBody)
    {
    }

    public virtual void Select(ExplorableBodyViewModel explorableBody)
    {
    }

    public virtual void Deselect(ExplorableBodyViewModel explorableBody)
    {
    }

    public virtual void InstallBuilding(ExplorableBodyViewModel explorableBody, string arg)
    {
    }

    public virtual void AbandonPlanet(ExplorableBodyViewModel explorableBody)
    {
    }

    public virtual void DemolishBuilding(ExplorableBodyViewModel explorableBody)
    {
    }
}
