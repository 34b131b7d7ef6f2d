/*
 * Base controller for ship hull view models. CreateEmpty builds them, and Initialize casts any
 * view model it receives and passes it to the abstract InitializeShipHull that a subclass must
 * supply. Select, Deselect and CreateForFleet are empty virtual hooks. Root view models and the
 * fleet, ship and slot controllers arrive through [Inject] properties, so they can be used only
 * after injection has set them.
 */
using UniRx;

public abstract class ShipHullControllerBase : Controller
{

    #region Initialization

    public abstract void InitializeShipHull(ShipHullViewModel shipHull);

    protected ShipHullControllerBase() { }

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
    public FleetController FleetController { get; set; }
    [Inject]
    public ShipController ShipController { get; set; }
    [Inject]
    public ShipSlotController ShipSlotController { get; set; }
    #endregion


    #region Implementations

    public override ViewModel CreateEmpty()
    {
        return new ShipHullViewModel(this);
    }


    public virtual ShipHullViewModel CreateShipHull()
    {
        // The cast throws InvalidCastException if Create returns anything other than a
        // ShipHullViewModel.
        return (ShipHullViewModel)Create();
    }
    
    public override void Initialize(ViewModel viewModel)
    {
        // A view model of another type throws InvalidCastException here, before InitializeShipHull
        // runs.
        InitializeShipHull((ShipHullViewModel)viewModel);
    }
    

    public virtual void Select(ShipHullViewModel shipHull)
    {
    }


    public virtual void Deselect(ShipHullViewModel shipHull)
    {
    }


    public virtual void CreateForFleet(ShipHullViewModel shipHull, FleetViewModel arg)
    {
    }
    #endregion
}
