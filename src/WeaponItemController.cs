public class WeaponItemController : WeaponItemControllerBase
{
    public override void InitializeWeaponItem(WeaponItemViewModel weaponItem)
    {
    }

    /// <summary>
    /// Projectile damage grows along with the weapon's stats.
    /// </summary>
    protected override void ImproveStats(ItemViewModel item)
    {
        base.ImproveStats(item);
        ((WeaponItemViewModel)item).ProjectileEffects.Damage.ForEach(effect => effect.Power += effect.GetLevelUpPower());
    }
}
