/// <summary>
/// Abstract base controller for the player base view model, with injected view models and the
/// GameRootManager, Fleet and Quest controllers. CreatePlayerBase casts whatever Create returns,
/// and CreateEmpty supplies a PlayerBaseViewModel tied to this controller.
/// </summary>
public abstract class PlayerBaseControllerBase : Controller {
    public abstract void InitializePlayerBase(PlayerBaseViewModel playerBase);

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

    #region Controller injections

    [Inject]
    public GameRootManagerController GameRootManagerController { get; set; }

    [Inject]
    public FleetController FleetController { get; set; }

    /// <summary>
    /// Supplies the quest list that PlayerBaseController copies into each player base.
    /// </summary>
    [Inject]
    public QuestController QuestController { get; set; }

    #endregion

    #region Initialization and clean up

    public override ViewModel CreateEmpty() {
        return new PlayerBaseViewModel(this);
    }

    public virtual PlayerBaseViewModel CreatePlayerBase() {
        return (PlayerBaseViewModel) Create();
    }

    /// <summary>
    /// The cast throws InvalidCastException for a view model of any other type, so
    /// InitializePlayerBase only ever receives a PlayerBaseViewModel.
    /// </summary>
    public override void Initialize(ViewModel viewModel) {
        InitializePlayerBase((PlayerBaseViewModel) viewModel);
    }

    #endregion
}
