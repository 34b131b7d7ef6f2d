/// <summary>
/// Base for the item controller. CreateEmpty makes a bare ItemViewModel bound to this controller,
/// CreateItem casts the result of Create, and Initialize hands the new view model to the abstract
/// InitializeItem. The travel, battle, inventory, selection, root and menu view models and the
/// inventory controller arrive through Inject attributes. Attach, Detach, LevelUp, Activate,
/// ConstructItem and Rarify do nothing here, so a subclass overrides only the ones it needs.
/// </summary>
public abstract class ItemControllerBase : Controller
{
    public abstract void InitializeItem(ItemViewModel item);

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
    public InventoryManagerController InventoryManagerController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new ItemViewModel(this);
    }

    public virtual ItemViewModel CreateItem()
    {
        return (ItemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeItem((ItemViewModel)viewModel);
    }

    public virtual void Attach(ItemViewModel item, ShipSlotViewModel arg)
    {
    }

    public virtual void Detach(ItemViewModel item, ShipSlotViewModel arg)
    {
    }

    public virtual void LevelUp(ItemViewModel item)
    {
    }

    public virtual void Activate(ItemViewModel item)
    {
    }

    public virtual void ConstructItem(ItemViewModel item, FleetViewModel arg)
    {
    }

    public virtual void Rarify(ItemViewModel item, Rarity arg)
    {
    }
}
