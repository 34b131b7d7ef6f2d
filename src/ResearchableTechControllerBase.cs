/// <summary>
/// Base controller for researchable techs: it creates ResearchableTechViewModel instances, passes
/// each model given to Initialize to the abstract InitializeResearchableTech hook with a cast that
/// throws for other view model types, and leaves Research as an empty virtual handler for
/// subclasses.
/// </summary>
public abstract class ResearchableTechControllerBase : Controller
{
    public abstract void InitializeResearchableTech(ResearchableTechViewModel researchableTech);

    /// <summary>
    /// Each Inject key selects the registered model that injection puts in the property.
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
        return new ResearchableTechViewModel(this);
    }

    public virtual ResearchableTechViewModel CreateResearchableTech()
    {
        return (ResearchableTechViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeResearchableTech((ResearchableTechViewModel)viewModel);
    }

    public virtual void Research(ResearchableTechViewModel researchableTech)
    {
    }
}
