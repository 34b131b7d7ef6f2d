public partial class WeaponItemViewModel
{
    /// <summary>
    /// Clears a target this weapon may not fire at (out of the battle, or out of its row reach) and
    /// falls back to the hull when the aimed subsystem is already down.
    /// </summary>
    public void CheckTargetWeaponIntegrity()
    {
        if (Target != null && (!Target.IsActiveInBattle() || !CanHitEnemyShip(Target)))
            Target = null;

        if (Target == null || Target.ComputedStatuses.GetStatValue(SubsystemTarget) <= 0)
            SubsystemTarget = EffectType.HULL;
    }
}
