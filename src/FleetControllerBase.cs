/// <summary>
/// Base controller for fleets. It creates FleetViewModel instances tied to itself, casts models in
/// Initialize and passes them to the abstract InitializeFleet, and offers one empty virtual per
/// fleet command for a subclass to fill in. Besides the shared root view models, it receives
/// ShipController, ShipHullController, ResearchableTechController and ActiveStatusController by
/// injection for use in those overrides.
/// </summary>
public abstract class FleetControllerBase : Controller
{
    public abstract void InitializeFleet(FleetViewModel fleet);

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
    /// These child controllers are injected by type rather than by name, unlike the root view
    /// models above.
    /// </summary>
    [Inject]
    public ShipController ShipController { get; set; }

    [Inject]
    public ShipHullController ShipHullController { get; set; }

    [Inject]
    public ResearchableTechController ResearchableTechController { get; set; }

    [Inject]
    public ActiveStatusController ActiveStatusController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new FleetViewModel(this);
    }

    public virtual FleetViewModel CreateFleet()
    {
        return (FleetViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeFleet((FleetViewModel)viewModel);
    }

    public virtual void NextStep(FleetViewModel fleet)
    {
    }

    public virtual void Travel(FleetViewModel fleet, FleetPosition arg)
    {
    }

    public virtual void AddFleetStatus(FleetViewModel fleet, ActiveStatusViewModel arg)
    {
    }

    public virtual void Select(FleetViewModel fleet)
    {
    }

    public virtual void Deselect(FleetViewModel fleet)
    {
    }

    /// <summary>
    /// ExplorableBodyController executes a fleet's ConfigurationChanged command after installing or
    /// demolishing a building on a body that fleet owns, and then runs the same command on each of
    /// its ships.
    /// </summary>
    public virtual void ConfigurationChanged(FleetViewModel fleet)
    {
    }

    public virtual void EnterOrbit(FleetViewModel fleet, ExplorableBodyViewModel arg)
    {
    }

    public virtual void LeaveOrbit(FleetViewModel fleet, ExplorableBodyViewModel arg)
    {
    }

    public virtual void JumpToSystem(FleetViewModel fleet, StellarSystemViewModel arg)
    {
    }

    public virtual void Remove(FleetViewModel fleet)
    {
    }

    public virtual void UpdateResearches(FleetViewModel fleet)
    {
    }

    public virtual void ConstructShip(FleetViewModel fleet, ShipHullViewModel arg)
    {
    }

    public virtual void UpdateFleetVariables(FleetViewModel fleet)
    {
    }

    public virtual void ConsumeFleetVariable(FleetViewModel fleet, ItemEffect arg)
    {
    }

    public virtual void RemoveFleetStatus(FleetViewModel fleet, string arg)
    {
    }

    public virtual void RaidPlanet(FleetViewModel fleet, float arg)
    {
    }

    public virtual void ProbePlanet(FleetViewModel fleet, float arg)
    {
    }

    public virtual void DismantleItem(FleetViewModel fleet, ItemViewModel arg)
    {
    }

    public virtual void DismantleShip(FleetViewModel fleet, ShipViewModel arg)
    {
    }

    public virtual void CapturePlanet(FleetViewModel fleet)
    {
    }

    public virtual void AbandonPlanet(FleetViewModel fleet, ExplorableBodyViewModel arg)
    {
    }

    public virtual void TakePlanet(FleetViewModel fleet, ExplorableBodyViewModel arg)
    {
    }

    public virtual void LootByOtherFleet(FleetViewModel fleet, FleetViewModel arg)
    {
    }
}
