/// <summary>
/// Abstract controller for ship view models: it receives shared root view models and sibling
/// controllers as injected properties, builds empty view models as ShipViewModel instances, and
/// routes Initialize through a cast into the abstract InitializeShip. Every other ship operation is
/// an empty virtual hook, so a subclass overrides only the events it handles. Calling base from
/// such an override costs nothing, because each base body is empty.
/// </summary>
public abstract class ShipControllerBase : Controller
{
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
	public BattleRootController BattleRootController { get; set; }

	[Inject]
	public FleetController FleetController { get; set; }

	[Inject]
	public WeaponItemController WeaponItemController { get; set; }

	[Inject]
	public SelectionSystemController SelectionSystemController { get; set; }

	[Inject]
	public ShipHullController ShipHullController { get; set; }

	[Inject]
	public ActiveStatusController ActiveStatusController { get; set; }

	/// <summary>
	/// The true argument and this controller are handed straight to the ShipViewModel constructor.
	/// The meaning of the flag depends on that constructor.
	/// </summary>
	public override ViewModel CreateEmpty()
	{
		return new ShipViewModel(this, true);
	}

	/// <summary>
	/// The cast throws InvalidCastException if Create returns anything other than a ShipViewModel.
	/// </summary>
	public virtual ShipViewModel CreateShip()
	{
		return (ShipViewModel)Create();
	}

	/// <summary>
	/// Initialize has the same cast, so passing a view model of another type throws before
	/// InitializeShip runs.
	/// </summary>
	public override void Initialize(ViewModel viewModel)
	{
		InitializeShip((ShipViewModel)viewModel);
	}

	/// <summary>
	/// Each concrete subclass must supply this. It is the only ship-specific setup step this class
	/// forces.
	/// </summary>
	public abstract void InitializeShip(ShipViewModel ship);

	public virtual void ApplyProjectileEffect(ShipViewModel ship, DamageEffect arg)
	{
	}

	public virtual void Dismantle(ShipViewModel ship)
	{
	}

	public virtual void Select(ShipViewModel ship)
	{
	}

	public virtual void Deselect(ShipViewModel ship)
	{
	}

	public virtual void ConfigurationChanged(ShipViewModel ship)
	{
	}

	public virtual void NextStep(ShipViewModel ship)
	{
	}

	public virtual void NextBattleStep(ShipViewModel ship)
	{
	}

	public virtual void DoAttackTargets(ShipViewModel ship)
	{
	}

	public virtual void BattleStart(ShipViewModel ship)
	{
	}

	public virtual void TargetingAiStep(ShipViewModel ship, FleetViewModel arg)
	{
	}

	public virtual void ResetBattle(ShipViewModel ship)
	{
	}

	public virtual void VariablesChanged(ShipViewModel ship)
	{
	}

	public virtual void DoDefense(ShipViewModel ship)
	{
	}

	public virtual void QuestStart(ShipViewModel ship)
	{
	}

	public virtual void BattleFinish(ShipViewModel ship)
	{
	}

	public virtual void QuestFinish(ShipViewModel ship)
	{
	}

	public virtual void Escape(ShipViewModel ship)
	{
	}

	public virtual void OverrideMilitaryPower(ShipViewModel ship, float arg)
	{
	}

	public virtual void OverrideDefensePower(ShipViewModel ship, float arg)
	{
	}
}
