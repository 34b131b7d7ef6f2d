/// <summary>
/// Base controller for galaxy view models. It supplies the empty GalaxyViewModel and routes
/// Initialize to the abstract InitializeGalaxy, which a subclass must supply. Generate and NextStep
/// are empty hooks for a subclass to override, and the injected properties give it the shared root
/// view models and the stellar system controller.
/// </summary>
public abstract class GalaxyControllerBase : Controller
{
    public abstract void InitializeGalaxy(GalaxyViewModel galaxy);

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

    [Inject]
    public StellarSystemController StellarSystemController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new GalaxyViewModel(this);
    }

    public virtual GalaxyViewModel CreateGalaxy()
    {
        // The cast holds only while Create builds its view model through CreateEmpty, which
        // returns a GalaxyViewModel.
        return (GalaxyViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeGalaxy((GalaxyViewModel)viewModel);
    }

    public virtual void Generate(GalaxyViewModel galaxy)
    {
    }

    /// <summary>
    /// GameRootManagerController runs the galaxy's NextStep command once per day, after the
    /// fleet's, and only while a galaxy is set.
    /// </summary>
    public virtual void NextStep(GalaxyViewModel galaxy)
    {
    }
}
