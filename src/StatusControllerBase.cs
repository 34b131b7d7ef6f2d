/*
 * Base controller for statuses. CreateEmpty supplies a new StatusViewModel bound to this
 * controller, and CreateStatus returns Create's result cast to that type. Initialize casts any
 * view model to StatusViewModel before passing it to the abstract InitializeStatus that a subclass
 * implements. Root view models and the stellar system, explorable body, fleet and active status
 * controllers come in through [Inject] properties.
 */
using UniRx;

public abstract class StatusControllerBase : Controller
{
    #region Initialization

    public abstract void InitializeStatus(StatusViewModel status);
    
    protected StatusControllerBase() { }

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
    public StellarSystemController StellarSystemController { get; set; }
    [Inject]
    public ExplorableBodyController ExplorableBodyController { get; set; }
    [Inject]
    public FleetController FleetController { get; set; }
    [Inject]
    public ActiveStatusController ActiveStatusController { get; set; }
    #endregion

    #region Implementations
    
    //Create binders.
    public override ViewModel CreateEmpty()
    {
        return new StatusViewModel(this);
    }

    
    //Shorthand creator. Analogue to "new StatusViewModel(this).Initialize()".
    public virtual StatusViewModel CreateStatus()
    {
        // Throws InvalidCastException if Create returns something other than a StatusViewModel.
        return (StatusViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // A view model of another type throws InvalidCastException here, before InitializeStatus
        // runs.
        InitializeStatus((StatusViewModel)viewModel);
    }
    #endregion
}
