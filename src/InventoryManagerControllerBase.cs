/// <summary>
/// Abstract base controller for the inventory manager view model. CreateEmpty makes an
/// InventoryManagerViewModel tied to this controller, CreateInventoryManager casts the result of
/// Create to that type, and Initialize casts the view model it receives and passes it to the
/// abstract InitializeInventoryManager, which a subclass must supply.
/// </summary>
public abstract class InventoryManagerControllerBase : Controller {
    public abstract void InitializeInventoryManager(InventoryManagerViewModel inventoryManager);

    #region Model injections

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

    #region Initialization and clean up

    public override ViewModel CreateEmpty() {
        return new InventoryManagerViewModel(this);
    }

    public virtual InventoryManagerViewModel CreateInventoryManager() {
        return (InventoryManagerViewModel) Create();
    }

    public override void Initialize(ViewModel viewModel) {
        InitializeInventoryManager((InventoryManagerViewModel) viewModel);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Empty by default, so this command does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void InitializeFromXml(InventoryManagerViewModel inventoryManager) {}

    #endregion
}
