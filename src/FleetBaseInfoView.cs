/*
 * Builds a fleet info panel each time a fleet is bound. It sets the faction icon and localized
 * name, replaces the ship icons with one new icon view per ship, and shows fleet power rounded up.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class FleetBaseInfoView : FleetBaseInfoViewViewBase
{
	public GameObject SingleShipInfoPrefab;

	public UI2DSprite FactionIcon;

	public UILabel FleetName;

	public UIGrid FleetShipsHolder;

	public UILabel MilitaryPower;

	public ButtonMessageCallback ButtonAttack;

	public bool NoAttackCommand;

	public override void AfterBind()
	{
		base.AfterBind();
		// The attack button shows only for fleets the player does not control, and never when
		// NoAttackCommand is set.
		ButtonAttack.gameObject.SetActive(!NoAttackCommand && !Fleet.PlayerControlled);
		FactionIcon.sprite2D = GlobalColorsHolder.Instance.FactionIcons[Fleet.Faction.SkinId];
		FleetName.text = Localization.Get(Fleet.Name);
		GameObjectExtensions.ForEachChild(FleetShipsHolder.transform, delegate(Transform child)
		{
			// Destroy is deferred to the end of the frame, so old icons are deactivated first to
			// take them out of view at once.
			child.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(child.gameObject);
		});
		// Holds the largest MAX_HULL value in the fleet, or 0 for an empty fleet, so every icon
		// gets the same maximum.
		float maxHull = Enumerable.Max(Enumerable.DefaultIfEmpty(Enumerable.Select(Fleet.Ships, (ShipViewModel ship) => ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL)), 0f));
		EnumerableExtensions.ForEach(Fleet.Ships, delegate(ShipViewModel ship)
		{
			ShipIconUiView shipIconUiView = InstantiateView(SingleShipInfoPrefab, ship) as ShipIconUiView;
			shipIconUiView.LocalHullMax = maxHull;
			shipIconUiView.transform.AttachToNguiParent(FleetShipsHolder.transform);
			shipIconUiView.Populate();
		});
		FleetShipsHolder.Reposition();
		// Calls Reposition a second time, on the first update sample after 0.02 seconds; Take(1)
		// then ends the subscription.
		ObservableExtensions.Subscribe(Observable.Take(Observable.Sample(UpdateAsObservable(), TimeSpan.FromSeconds(0.02f)), 1), delegate
		{
			FleetShipsHolder.Reposition();
		});
		// For example, power 12.1 shows as 13.
		MilitaryPower.text = string.Empty + Mathf.CeilToInt(Fleet.FleetPower);
	}
}
