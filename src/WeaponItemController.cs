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
        var projectile = ((WeaponItemViewModel)item).ProjectileEffects;
        if (projectile != null) projectile.Damage.ForEach(effect => effect.Power += effect.GetLevelUpPower());
    }
}
