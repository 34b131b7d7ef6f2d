/// <summary>
/// Declares a ship slot's bindable name and installed item, created by name in Bind, with
/// InstallItem, DeinstallItem and Destroy command fields.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class ShipSlotViewModelBase: ViewModel
{
	public P<string> _NameProperty;
	public P<ItemViewModel> _ItemProperty;


	public ShipSlotViewModelBase(ShipSlotControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public ShipSlotViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_NameProperty = new P<string>(this, "Name");
		_ItemProperty = new P<ItemViewModel>(this, "Item");
	}

	protected CommandWithSenderAndArgument<ShipSlotViewModel, ItemViewModel> _InstallItem;
	
	protected CommandWithSender<ShipSlotViewModel> _DeinstallItem;
	
	protected CommandWithSender<ShipSlotViewModel> _Destroy;
	
}
