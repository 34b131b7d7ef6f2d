/*
 * Base controller for ship slots. Initialize casts the incoming view model to ShipSlotViewModel
 * and forwards it to the abstract InitializeShipSlot. InstallItem, DeinstallItem and Destroy are
 * empty virtual hooks that ShipSlotController overrides. Root view models and the item and hull
 * controllers are supplied through [Inject] properties.
 */
using UniRx;

public abstract class ShipSlotControllerBase : Controller
{
    #region Initialization

    public abstract void InitializeShipSlot(ShipSlotViewModel shipSlot);

    protected ShipSlotControllerBase() { }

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
    public ItemController ItemController { get; set; }
    [Inject]
    public ShipHullController ShipHullController { get; set; }
    #endregion


    #region Implementations
    
    public virtual ShipSlotViewModel CreateShipSlot()
    {
        // A result that is not a ShipSlotViewModel throws InvalidCastException.
        return (ShipSlotViewModel)Create();
    }
    
    public override void Initialize(ViewModel viewModel)
    {
        // WeaponSlotControllerBase reaches this through base.Initialize, so its view models run
        // InitializeShipSlot before InitializeWeaponSlot.
        InitializeShipSlot((ShipSlotViewModel)viewModel);
    }

    public virtual void InstallItem(ShipSlotViewModel shipSlot, ItemViewModel arg)
    {
    }

    public virtual void DeinstallItem(ShipSlotViewModel shipSlot)
    {
    }

    public virtual void Destroy(ShipSlotViewModel shipSlot)
    {
    }
    #endregion
}
