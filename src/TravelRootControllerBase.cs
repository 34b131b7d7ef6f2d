/*
 * Base controller for the travel root. CreateEmpty supplies a TravelRootViewModel, and Initialize
 * casts incoming view models and passes them to the abstract InitializeTravelRoot. Exit, Battle
 * and FinishQuest are empty virtual hooks. TravelRootController overrides Battle, and the root and
 * manager view models are injected by name.
 */
using UniRx;

public abstract class TravelRootControllerBase : Controller
{
    
    #region Initialization

    public abstract void InitializeTravelRoot(TravelRootViewModel travelRoot);

    protected TravelRootControllerBase() { }
    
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
    
    #region Implementations
    
    //Create binders.
    public override ViewModel CreateEmpty()
    {
        return new TravelRootViewModel(this);
    }

    
    //Shorthand creator. Analogue to "new TravelRootViewModel(this).Initialize()".
    public virtual TravelRootViewModel CreateTravelRoot()
    {
        // Throws InvalidCastException if Create returns any other type.
        return (TravelRootViewModel)Create();
    }
    
    public override void Initialize(ViewModel viewModel)
    {
        InitializeTravelRoot((TravelRootViewModel)viewModel);
    }

    public virtual void Exit(TravelRootViewModel travelRoot)
    {
    }


    /// <summary>
    /// Empty here; TravelRootController's override despawns pooled objects and then calls this.
    /// </summary>
    public virtual void Battle(TravelRootViewModel travelRoot)
    {
    }


    public virtual void FinishQuest(TravelRootViewModel travelRoot)
    {
    }
    #endregion
}
