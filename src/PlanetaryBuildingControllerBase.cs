/// <summary>
/// Base controller for planetary buildings: it creates PlanetaryBuildingViewModel instances, passes
/// each model given to Initialize to the abstract InitializePlanetaryBuilding hook, and leaves
/// UpgradeBuilding and FinishMonth empty for subclasses.
/// </summary>
public abstract class PlanetaryBuildingControllerBase : Controller
{
    public abstract void InitializePlanetaryBuilding(PlanetaryBuildingViewModel planetaryBuilding);

    /// <summary>
    /// Each Inject key names the registered model put in the property, which stays null until
    /// injection has run.
    /// </summary>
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
        return new PlanetaryBuildingViewModel(this);
    }

    public virtual PlanetaryBuildingViewModel CreatePlanetaryBuilding()
    {
        return (PlanetaryBuildingViewModel)Create();
    }

    /// <summary>
    /// Only the subclass hook runs here, and a view model of another type makes the cast throw.
    /// </summary>
    public override void Initialize(ViewModel viewModel)
    {
        InitializePlanetaryBuilding((PlanetaryBuildingViewModel)viewModel);
    }

    /// <summary>
    /// PlanetaryBuildingController's override calls this first, then charges the owning fleet and
    /// raises the level.
    /// </summary>
    public virtual void UpgradeBuilding(PlanetaryBuildingViewModel planetaryBuilding)
    {
    }

    public virtual void FinishMonth(PlanetaryBuildingViewModel planetaryBuilding)
    {
    }
}
