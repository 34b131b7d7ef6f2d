/// <summary>
/// Base controller for quests: it creates QuestViewModel instances, passes each model given to
/// Initialize to the abstract InitializeQuest hook, and supplies the empty virtual handlers that
/// QuestViewModel.WireCommands binds to its five commands, so a subclass gives a command its
/// behaviour by overriding the handler of the same name.
/// </summary>
public abstract class QuestControllerBase : Controller
{
    public abstract void InitializeQuest(QuestViewModel quest);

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

    /// <summary>
    /// Injected by type, with no key, unlike the named models above.
    /// </summary>
    [Inject]
    public FleetController FleetController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new QuestViewModel(this);
    }

    public virtual QuestViewModel CreateQuest()
    {
        return (QuestViewModel)Create();
    }

    /// <summary>
    /// Only the subclass hook runs here; a view model of another type makes the cast throw.
    /// </summary>
    public override void Initialize(ViewModel viewModel)
    {
        InitializeQuest((QuestViewModel)viewModel);
    }

    public virtual void StartQuest(QuestViewModel quest, GalaxyViewModel arg)
    {
    }

    public virtual void PopulateGalaxyForQuest(QuestViewModel quest, GalaxyViewModel arg)
    {
    }

    public virtual void FinishQuest(QuestViewModel quest, FleetViewModel arg)
    {
    }

    public virtual void PopulateFleetForBattle(QuestViewModel quest, BattleDescription arg)
    {
    }

    public virtual void AddNextQuestEvent(QuestViewModel quest, string arg)
    {
    }
}
