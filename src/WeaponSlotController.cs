/// <summary>
/// Concrete weapon slot controller with an empty InitializeWeaponSlot, so only the inherited ship
/// slot setup applies.
/// </summary>
public class WeaponSlotController : WeaponSlotControllerBase
{
    public WeaponSlotController()
    {
    }

    public override void InitializeWeaponSlot(WeaponSlotViewModel weaponSlot)
    {
    }
}
