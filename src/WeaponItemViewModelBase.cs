/// <summary>
/// Extends ItemViewModel with a weapon's size, target ship, TargetsAllyOnly flag, Shots and
/// ShotsDelta, projectile effect, RowDeepness and subsystem target. Each is created by name in Bind
/// after the base item properties.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class WeaponItemViewModelBase: ItemViewModel
{
	public P<WeaponSize> _sizeProperty;
	public P<ShipViewModel> _TargetProperty;
	public P<bool> _TargetsAllyOnlyProperty;
	public P<float> _ShotsDeltaProperty;
	public P<DamageEffect> _ProjectileEffectsProperty;
	public P<int> _ShotsProperty;
	public P<int> _RowDeepnessProperty;
	public P<EffectType> _SubsystemTargetProperty;


	public WeaponItemViewModelBase(WeaponItemControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public WeaponItemViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		// The size property is registered under the lowercase name "size", unlike the other names
		// here.
		_sizeProperty = new P<WeaponSize>(this, "size");
		_TargetProperty = new P<ShipViewModel>(this, "Target");
		_TargetsAllyOnlyProperty = new P<bool>(this, "TargetsAllyOnly");
		_ShotsDeltaProperty = new P<float>(this, "ShotsDelta");
		_ProjectileEffectsProperty = new P<DamageEffect>(this, "ProjectileEffects");
		_ShotsProperty = new P<int>(this, "Shots");
		_RowDeepnessProperty = new P<int>(this, "RowDeepness");
		_SubsystemTargetProperty = new P<EffectType>(this, "SubsystemTarget");
	}

}
