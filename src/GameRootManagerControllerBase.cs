/// <summary>
/// Base controller for the game root. It supplies the empty GameRootManagerViewModel, sends
/// Initialize to the abstract InitializeGameRootManager, and declares each root command as an empty
/// virtual hook. GameRootManagerViewModel.WireCommands binds every one of these hooks to the
/// command of the same name, so a subclass changes behaviour by overriding them; the shown subclass
/// calls base first. The injected controllers create the factions, the fleet, the base and the
/// story manager for a new game.
/// </summary>
public abstract class GameRootManagerControllerBase : Controller
{
    public abstract void InitializeGameRootManager(GameRootManagerViewModel gameRootManager);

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
    public PlayerBaseController PlayerBaseController { get; set; }

    [Inject]
    public FleetController FleetController { get; set; }

    [Inject]
    public FactionController FactionController { get; set; }

    [Inject]
    public StoryEventManagerController StoryEventManagerController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new GameRootManagerViewModel(this);
    }

    public virtual GameRootManagerViewModel CreateGameRootManager()
    {
        return (GameRootManagerViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeGameRootManager((GameRootManagerViewModel)viewModel);
    }

    public virtual void NextStep(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void GeneratetNewGame(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void StartDetailedBattle(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void StartSelectedQuest(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void ReturnToHomeBase(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void NextBattle(GameRootManagerViewModel gameRootManager)
    {
    }

    public virtual void FinishCurrentQuest(GameRootManagerViewModel gameRootManager)
    {
    }

    /// <summary>
    /// The fleet is the attacker. The subclass queues it in Attackers and starts a battle against
    /// it only when no unfinished battle is current.
    /// </summary>
    public virtual void LaunchAttack(GameRootManagerViewModel gameRootManager, FleetViewModel arg)
    {
    }

    public virtual void GoLoading(GameRootManagerViewModel gameRootManager)
    {
    }

    /// <summary>
    /// The subclass stores the flag under the slot's _SPACE key, so true makes the slot load into
    /// travel instead of the base.
    /// </summary>
    public virtual void AutoSave(GameRootManagerViewModel gameRootManager, bool arg)
    {
    }

    public virtual void PreMissionSave(GameRootManagerViewModel gameRootManager)
    {
    }
}
