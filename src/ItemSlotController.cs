/// <summary>
/// Support slots install and remove items through ShipSlotController.
/// </summary>
public class ItemSlotController : ItemSlotControllerBase
{
    public override void InitializeItemSlot(ItemSlotViewModel itemSlot)
    {
    }
}
