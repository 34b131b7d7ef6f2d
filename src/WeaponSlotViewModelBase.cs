/*
 * Extends ShipSlotViewModel with a weapon size, a Vector3 direction and a Vector2 of angles, each
 * created by name in Bind after the base slot properties.
 */
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public class WeaponSlotViewModelBase: ShipSlotViewModel
{
	public P<WeaponSize> _WeaponSizeProperty;
	public P<Vector3> _DirectionProperty;
	public P<Vector2> _AnglesProperty;


	public WeaponSlotViewModelBase(WeaponSlotControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public WeaponSlotViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_WeaponSizeProperty = new P<WeaponSize>(this, "WeaponSize");
		_DirectionProperty = new P<Vector3>(this, "Direction");
		_AnglesProperty = new P<Vector2>(this, "Angles");
	}

}
