/// <summary>
/// Declares the observable state of a ship hull: string keys, a selection flag and four
/// collections, each created by name in Bind. It also declares command fields for selecting,
/// deselecting and creating for a fleet.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class ShipHullViewModelBase: ViewModel
{
	public P<string> _NameKeyProperty;
	public P<string> _PrefabNameProperty;
	public P<bool> _SelectedProperty;
	public P<string> _ConfigurationNameKeyProperty;
	public P<string> _BuildNameKeyProperty;
	public ModelCollection<ShipSlotViewModel> _SlotsProperty;
	public ModelCollection<ItemEffect> _StatsProperty;
	public ModelCollection<ItemEffectModifier> _ModifiersProperty;
	public ModelCollection<ItemEffect> _CraftingPriceProperty;


	/// <summary>
	/// Passes the controller and the initialize flag through to the base ViewModel constructor.
	/// </summary>
	public ShipHullViewModelBase(ShipHullControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public ShipHullViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_NameKeyProperty = new P<string>(this, "NameKey");
		_PrefabNameProperty = new P<string>(this, "PrefabName");
		_SelectedProperty = new P<bool>(this, "Selected");
		_ConfigurationNameKeyProperty = new P<string>(this, "ConfigurationNameKey");
		_BuildNameKeyProperty = new P<string>(this, "BuildNameKey");
		_SlotsProperty = new ModelCollection<ShipSlotViewModel>(this, "Slots");
		// Slots is the only collection in this class whose changes are forwarded, to the virtual
		// SlotsCollectionChanged hook.
		_SlotsProperty.CollectionChanged += SlotsCollectionChanged;
		_StatsProperty = new ModelCollection<ItemEffect>(this, "Stats");
		_ModifiersProperty = new ModelCollection<ItemEffectModifier>(this, "Modifiers");
		_CraftingPriceProperty = new ModelCollection<ItemEffect>(this, "CraftingPrice");
	}

	protected CommandWithSender<ShipHullViewModel> _Select;
	
	protected CommandWithSender<ShipHullViewModel> _Deselect;
	
	protected CommandWithSenderAndArgument<ShipHullViewModel, FleetViewModel> _CreateForFleet;
	

	/// <summary>
	/// Empty by default; override it to react to changes in Slots.
	/// </summary>
	protected virtual void SlotsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
	}
}
