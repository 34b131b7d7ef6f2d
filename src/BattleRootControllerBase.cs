/// <summary>
/// Abstract base of the battle scene's controller. It receives the scene's root view models by
/// injected name, creates BattleRootViewModel instances bound to itself, and on Initialize hands
/// the cast view model to InitializeBattleRoot. Begin, NextTurn and Finish do nothing here:
/// BattleRootViewModel wires its commands of the same names to them, and a subclass overrides them.
/// </summary>
public abstract class BattleRootControllerBase : Controller
{
    public abstract void InitializeBattleRoot(BattleRootViewModel battleRoot);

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
        return new BattleRootViewModel(this);
    }

    public virtual BattleRootViewModel CreateBattleRoot()
    {
        return (BattleRootViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeBattleRoot((BattleRootViewModel)viewModel);
    }

    public virtual void Begin(BattleRootViewModel battleRoot)
    {
    }

    public virtual void NextTurn(BattleRootViewModel battleRoot)
    {
    }

    public virtual void Finish(BattleRootViewModel battleRoot)
    {
    }
}
