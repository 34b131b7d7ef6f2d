/*
 * Shows one ship hull as a crafting list entry: after binding, it sets the localized hull name and
 * an icon taken from the hull's prefab in the "Hulls" pool. ShowHull passes the hull to a linked
 * hull view.
 */
using PathologicalGames;
using UnityEngine;

public class CraftUiListItemHulllView : CraftUiListItemHulllViewViewBase
{
	public UILabel ShipNameLabel;

	public UI2DSprite HullIcon;

	public UI2DSprite ShipIconBattle;

	public UI2DSprite ShipIconSupport;

	public CraftUiHullView HullView;

	public override void AfterBind()
	{
		base.AfterBind();
		ShipNameLabel.text = ShipHull.GetNameLocalized();
		SpawnPool pool = PoolManager.Pools["Hulls"];
		HullIcon.sprite2D = pool.prefabs[ShipHull.PrefabName].GetComponent<ShipMeta>().ShipSmallIcon;
	}

	public void ShowHull()
	{
		// With no HullView linked, the call does nothing.
		if (HullView != null)
		{
			HullView.ShipHull = ShipHull;
		}
	}
}
