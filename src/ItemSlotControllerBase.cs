/// <summary>
/// Derives from the concrete ShipSlotController, so support slots share its install and remove
/// logic.
/// </summary>
public abstract class ItemSlotControllerBase : ShipSlotController
{
    public abstract void InitializeItemSlot(ItemSlotViewModel itemSlot);

    public override ViewModel CreateEmpty()
    {
        return new ItemSlotViewModel(this);
    }

    public virtual ItemSlotViewModel CreateItemSlot()
    {
        return (ItemSlotViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeItemSlot((ItemSlotViewModel)viewModel);
    }
}
