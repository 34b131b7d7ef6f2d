/*
 * Lists the hulls the fleet can build in a shipyard table, rebuilding the list each time the view
 * is enabled. OnEnable hides the previous elements and clears the table. It then collects the
 * hulls of every researched tech, keeping one entry for each hull and configuration id pair. For
 * each entry it creates a hull through the fleet controller's hull controller and instantiates a
 * list item linked to the shared HullView. After laying out the table, it resets the scroll view
 * now and again at the end of each of the next two frames. OnDisable shows the previous elements
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class FleetShipsCraftingView : FleetShipsCraftingViewViewBase
{
	public UITable ShipyardTable;
	public UIScrollView ScrollView;

	public CraftUiHullView HullView;

	public GameObject ShipHullViewPrefab;
	

	public GameObject CraftItemDetailsHolder;

	public List<GameObject> PreviousElements;

	public override void AfterBind()
	{
		base.AfterBind();
		
		ShipyardTable.Reposition();
	}
	

	public override void OnEnable()
	{
		base.OnEnable();

		// The shared detail view gets the current fleet and starts hidden until a list item opens
		// it.
		HullView.HoldingFleet = Fleet;
		HullView.gameObject.SetActive(false);
		

		if (PreviousElements != null && PreviousElements.Count>0)
			PreviousElements.ForEach(element => element.gameObject.SetActive(false));
		

		(ShipyardTable).gameObject.RemoveEachChild();
		
		Fleet.Techs
			.Where((tech) => tech.IsResearched)
			.SelectMany((tech) => tech.Hulls)
			.Distinct(new HullsComparer())
			.ForEach((hullId) =>
		{
			// The hull is created from the ids stored on the researched entry, so its
			// configuration matches what the tech unlocked.
			var hull = ((FleetController)Fleet.Controller).ShipController.ShipHullController.CreateShipHull(hullId.hullId, hullId.configurationId);
			

			var view = InstantiateView(ShipHullViewPrefab, hull);
			view.transform.AttachToNguiParent(ShipyardTable.transform);

			((CraftUiListItemHulllView) view).HullView = HullView;


		});

		ShipyardTable.Reposition();

		GetComponentInParent<UIPanel>().Update();
		
		ScrollView.ResetPosition();

		StartCoroutine(UpdateList());
	}

	private IEnumerator UpdateList()
	{
		// The resets are repeated at frame ends so the scroll position follows the table layout
		// once it has settled.
		yield return new WaitForEndOfFrame();
		
		
		ScrollView.ResetPosition();

		yield return new WaitForEndOfFrame();

		ScrollView.ResetPosition();

	}

	public override void OnDisable()
	{
		base.OnDisable();

		if (PreviousElements != null && PreviousElements.Count > 0)
			PreviousElements.ForEach(element => element.gameObject.SetActive(true));
		

		
	}

	public void OnBackClicked()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Two entries count as equal when both hullId and configurationId match. The hash adds the
	/// hashes of both parts, so equal entries always hash alike.
	/// </summary>
	private class HullsComparer : IEqualityComparer<ResearchedHull>
	{
		bool IEqualityComparer<ResearchedHull>.Equals(ResearchedHull x, ResearchedHull y)
		{
			if (x == y)
				return true;
			if (x == null || y == null)
				return false;

			return x.hullId == y.hullId && x.configurationId == y.configurationId;
		}

		int IEqualityComparer<ResearchedHull>.GetHashCode(ResearchedHull obj)
		{
			return obj.hullId.GetHashCode() + obj.configurationId.GetHashCode();
		}
	}
}
