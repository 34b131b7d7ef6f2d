/*
 * Weapon item model that adds firing rules and weapon fields to the item model. GetRoundsPerTurn
 * and HasEnoughEnergyForFire limit shots and power use on the owning ship. CanHitEnemyShip decides
 * reach by comparing RowDeepness with the enemy ship's power mode and the modes of the living
 * ships in its fleet. The generated half serializes the weapon properties after the base item
 * fields, with Target and ProjectileEffects included only in deep serialization.
 */
using System.Collections.Generic;
using System.Linq;


public partial class WeaponItemViewModel : WeaponItemViewModelBase {

	public WeaponItemViewModel(WeaponItemControllerBase controller, bool initialize = true) 
		: base(controller, initialize){}

	public WeaponItemViewModel() {}

	/// <summary>
	/// A projectile effect with a Status limits the weapon to one round per turn; otherwise it
	/// fires Shots rounds.
	/// </summary>
	public int GetRoundsPerTurn() {
		if(ProjectileEffects.Status != null) return 1;
		return Shots;
	}

	/// <summary>
	/// A weapon that already has a target may keep firing. Otherwise the POWER of every other
	/// targeting weapon on the ship, plus this weapon's own, must fit within the ship's computed
	/// POWER. With ship power 10, other targeting weapons at 3 and 4, and this weapon at 3, the sum
	/// is 3 + 4 + 3 = 10 ≤ 10, so it may fire. The slot, hull and ship links must all be set.
	/// </summary>
	public bool HasEnoughEnergyForFire() {
		ShipViewModel myShip = ParentShipSlot.ParentShipHull.ParentShip;
		float ShipPower = myShip.ComputedStatuses.GetStatValue (EffectType.POWER);

		if(Target != null) return true;

		var sumOfWeaponsPower = myShip.GetAllInstalledWeapons().Where(weapon => weapon.Target != null && weapon != this).Sum(weapon => weapon.Stats.GetStatValue(EffectType.POWER));
		return (sumOfWeaponsPower + Stats.GetStatValue(EffectType.POWER) <= ShipPower);
	}


	/// <summary>
	/// Ally-only weapons always pass. Otherwise the required RowDeepness grows with each forward
	/// power mode still held by a living enemy ship. A DEFENSE target needs 1, 2 or 3 depending on
	/// whether none, one or both of WEAPONS and BALANCED are present. A BALANCED target needs 2
	/// when a WEAPONS ship lives, and 1 otherwise. WEAPONS and BALANCED_DISTRIBUTION targets need
	/// 1.
	/// </summary>
	public bool CanHitEnemyShip(ShipViewModel enemyShip) {
		if(TargetsAllyOnly) 
			return true;

		if(enemyShip.PowerMode == PowerMode.BALANCED_DISTRIBUTION)
			return RowDeepness >= 1;

		FleetViewModel enemyFleet = enemyShip.ParentFleet;
		if(enemyShip.PowerMode == PowerMode.BALANCED) {
			bool atLeastOneShipInWeapons = enemyFleet.Ships.Where(ship => ship.IsAlive).Any(ship => ship.PowerMode == PowerMode.WEAPONS);

			if(atLeastOneShipInWeapons)
				return RowDeepness >= 2;
			else
				return RowDeepness >= 1;
		}
		else if(enemyShip.PowerMode == PowerMode.DEFENSE) {
			bool atLeastOneShipInWeapons = enemyFleet.Ships.Where(ship => ship.IsAlive).Any(ship => ship.PowerMode == PowerMode.WEAPONS);
			bool atLeastOneShipInBalanced = enemyFleet.Ships.Where(ship => ship.IsAlive).Any(ship => ship.PowerMode == PowerMode.BALANCED);

			if(atLeastOneShipInWeapons && atLeastOneShipInBalanced)
				return RowDeepness >= 3;
			else if(atLeastOneShipInWeapons || atLeastOneShipInBalanced)
				return RowDeepness >= 2;
			else
				return RowDeepness >= 1;
			
		}

		if(enemyShip.PowerMode == PowerMode.WEAPONS)
			return RowDeepness >= 1;

		// Any other enemy power mode returns false here.
		return false;
	}

	/// <summary>
	/// ProjectileEffects is written only in deep serialization, after the base class's collections.
	/// </summary>
	public override void AdditionalWrite(ISerializerStream stream)
	{
		base.AdditionalWrite (stream);
		
		if (stream.DeepSerialize)
		{
			stream.SerializeObject("ProjectileEffects", ProjectileEffects);
		}
	}
	
	public override void AdditionalRead(ISerializerStream stream)
	{
		base.AdditionalRead(stream);
		
		
		if (stream.DeepSerialize)
		{
			ProjectileEffects = stream.DeserializeObject<DamageEffect>("ProjectileEffects");
		}
		
	}
	
	public override string ToString ()
	{

		var str = base.ToString();

		str += " - ProjectileEffect=" + ProjectileEffects.ToString ();

		return str;
	}
}

//properties
partial class WeaponItemViewModel
{
	public virtual P<WeaponSize> sizeProperty
	{
		get { return _sizeProperty; }
	}
	public virtual WeaponSize size
	{
		get { return _sizeProperty.Value; }
		set { _sizeProperty.Value = value; }
	}
	public virtual P<ShipViewModel> TargetProperty
	{
		get { return _TargetProperty; }
	}
	public virtual ShipViewModel Target
	{
		get { return _TargetProperty.Value; }
		// Assigning a non-null target also sets that ship's ParentWeaponItem to this weapon, and
		// this happens during Read as well.
		set { _TargetProperty.Value = value; if( value != null) value.ParentWeaponItem = this; }
	}
	public virtual P<bool> TargetsAllyOnlyProperty
	{
		get { return _TargetsAllyOnlyProperty; }
	}
	public virtual bool TargetsAllyOnly
	{
		get { return _TargetsAllyOnlyProperty.Value; }
		set { _TargetsAllyOnlyProperty.Value = value; }
	}
	public virtual P<float> ShotsDeltaProperty
	{
		get { return _ShotsDeltaProperty; }
	}
	public virtual float ShotsDelta
	{
		get { return _ShotsDeltaProperty.Value; }
		set { _ShotsDeltaProperty.Value = value; }
	}
	public virtual P<DamageEffect> ProjectileEffectsProperty
	{
		get { return _ProjectileEffectsProperty; }
	}
	public virtual DamageEffect ProjectileEffects
	{
		get { return _ProjectileEffectsProperty.Value; }
		set { _ProjectileEffectsProperty.Value = value; }
	}
	public virtual P<int> ShotsProperty
	{
		get { return _ShotsProperty; }
	}
	public virtual int Shots
	{
		get { return _ShotsProperty.Value; }
		set { _ShotsProperty.Value = value; }
	}
	public virtual P<int> RowDeepnessProperty
	{
		get { return _RowDeepnessProperty; }
	}
	public virtual int RowDeepness
	{
		get { return _RowDeepnessProperty.Value; }
		set { _RowDeepnessProperty.Value = value; }
	}
	public virtual P<EffectType> SubsystemTargetProperty
	{
		get { return _SubsystemTargetProperty; }
	}
	public virtual EffectType SubsystemTarget
	{
		get { return _SubsystemTargetProperty.Value; }
		set { _SubsystemTargetProperty.Value = value; }
	}
}
partial class WeaponItemViewModel {
	
	
	protected override void WireCommands(Controller controller)
	{
		base.WireCommands(controller);
		
	}
	/// <summary>
	/// Field order matches Read. size and SubsystemTarget are stored as integers, and Target is
	/// included only in deep serialization.
	/// </summary>
	public override void Write(ISerializerStream stream)
	{
		base.Write(stream);
		stream.SerializeInt("size", (int)size);
		if (stream.DeepSerialize)
		stream.SerializeObject("Target", Target);
		stream.SerializeBool("TargetsAllyOnly", TargetsAllyOnly);
		stream.SerializeFloat("ShotsDelta", ShotsDelta);
		stream.SerializeInt("Shots", Shots);
		stream.SerializeInt("RowDeepness", RowDeepness);
		stream.SerializeInt ("SubsystemTarget", (int)SubsystemTarget);
	}
	public override void Read(ISerializerStream stream)
	{
		base.Read(stream);
		size = (WeaponSize)stream.DeserializeInt("size");
		if (stream.DeepSerialize)
		Target = stream.DeserializeObject<ShipViewModel>("Target");
		TargetsAllyOnly = stream.DeserializeBool("TargetsAllyOnly");
		ShotsDelta = stream.DeserializeFloat("ShotsDelta");
		Shots = stream.DeserializeInt("Shots");
		RowDeepness = stream.DeserializeInt("RowDeepness");
		SubsystemTarget = (EffectType)stream.DeserializeInt ("SubsystemTarget");
	}
	
	public override void Unbind()
	{
		base.Unbind();
		
		
	}

	protected override void FillProperties(List<ViewModelPropertyInfo> list)
	{
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_sizeProperty, false, false, true, false));
		list.Add(new ViewModelPropertyInfo(_TargetProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_TargetsAllyOnlyProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_ShotsDeltaProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_ProjectileEffectsProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_ShotsProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_RowDeepnessProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_SubsystemTargetProperty, false, false, true, false));
		
	}

	protected override void FillCommands (List<ViewModelCommandInfo> list)
	{
		base.FillCommands (list);
	}
}
