/*
 * Lays out a bound fleet's ships as a battle formation. CreateShips walks the weapons, balanced
 * and defense ships in turn, giving each one a row and an index within its group. GetPosition
 * turns those into a randomly jittered position near this transform, and CreateShip spawns a
 * CommonShipView there as a child. The query methods then read that child hierarchy back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleFleetView : BattleFleetViewViewBase
{
	/// <summary>
	/// Flips the sign of the per-row X shift in GetPosition, which mirrors the formation.
	/// </summary>
	public bool InverseRowOffset = false;

	public override void AfterBind()
	{
		base.AfterBind();

		CreateShips();
	}
	
	public void CreateShips()
	{
		int totalW = Fleet.Ships.Count(ship => ship.PowerMode == PowerMode.WEAPONS);
		int totalB = Fleet.Ships.Count(ship => ship.PowerMode == PowerMode.BALANCED);
		int totalD = Fleet.Ships.Count(ship => ship.PowerMode == PowerMode.DEFENSE);
		// Shared row counter. A group's fourth ship (index 3) starts a second row, and every later
		// ship in that group stays on it. After each group the row advances once any ship has been
		// placed, so 2 weapons, 0 balanced and 1 defense ship put the defense ship on row 2.
		int row = 0;
		int shipsPresent = 0;

		Fleet.Ships
			.Where(ship => ship.PowerMode == PowerMode.WEAPONS)
			.Each((x, index) => {
				if (index == 3) row++;
				CreateShip(x, row, index, totalW);
				shipsPresent++;
			});
		if (shipsPresent > 0) row++;

		Fleet.Ships
			.Where(ship => ship.PowerMode == PowerMode.BALANCED)
			.Each((x, index) => {
				if (index == 3) row++;
				CreateShip(x, row, index, totalB);
				shipsPresent++;
			});
		if (shipsPresent > 0) row++;

		Fleet.Ships
			.Where(ship => ship.PowerMode == PowerMode.DEFENSE)
			.Each((x, index) => {
				if (index == 3) row++;
				CreateShip(x, row, index, totalD);
				shipsPresent++;
			});
	}
	
	public void CreateShip(ShipViewModel ship, int row, int index, int total)
	{
		CommonShipView view = CreateView<CommonShipView>(ship, GetPosition(index, total, row, ship));
		// Setting parent keeps the world position from GetPosition; the 90 degree yaw is then
		// relative to the fleet.
		view.transform.parent = transform;
		view.transform.localRotation = Quaternion.Euler(0,90,0);
	}
	
	public CommonShipView GetShipView(ShipViewModel ship)
	{
		CommonShipView foundData = null;
		transform.ForEachChild(shipView => {
			CommonShipView shipViewData = shipView.GetComponent<CommonShipView>();
			// There is no break, so the last matching child wins; the result is null when none
			// match.
			if (shipViewData != null && shipViewData.Ship == ship) foundData = shipViewData;
		});
		return foundData;
	}
	
	public List<CommonShipView> GetAllShipViews()
	{
		List<CommonShipView> ships = new List<CommonShipView>();
		transform.ForEachChild(shipView => {
			CommonShipView shipViewData = shipView.GetComponent<CommonShipView>();
			if (shipViewData != null) ships.Add(shipViewData);
		});
		return ships;
	}
	
	public Vector3 GetFleetCenter()
	{
		Vector3 vectorSum = Vector3.zero;
		transform.ForEachChild(shipView =>
		{
			vectorSum += shipView.position;
		});
		// Divides by the count of all children, not only ship views; with no children, 0/0 gives
		// NaN components.
		return vectorSum / transform.childCount;
	}
	
	private Vector3 GetPosition(int index, int total, int row, ShipViewModel ship)
	{
		float SHIP_DISTANCE_Z = 50f;
		float SHIP_ROW_OFFSET = InverseRowOffset ? -25f : 25f;
		float SHIP_DISTANCE_Y = 20f;
		float deltaY = SHIP_DISTANCE_Y * row;
		float deltaX = SHIP_ROW_OFFSET * row * UnityEngine.Random.Range(0.9f, 1.1f);
		bool fitHeightGroup = index % 2 == 0;
		int numInColumn = index % 3;
		// Ships sharing this row: 3 for indexes 0-2, total-3 beyond that, or total when under 3.
		// With integer division, total 3 gives Z of 50*(-1+0..2), which is -50, 0 and 50.
		int totalInColumn = total >= 3 ? (index >= 3) ? total-3 : 3 : total;
		Vector3 shipCoords = VectorExtensions.RandomInXZPlane(new Vector3(-deltaX, deltaY + (!fitHeightGroup ? 0f : SHIP_DISTANCE_Y*0.2f), SHIP_DISTANCE_Z * (-totalInColumn/2 + numInColumn)), SHIP_DISTANCE_Z/10f);
		return transform.position + shipCoords;
	}
	
	private float GetRanomOffset()
	{
		return UnityEngine.Random.value * 10f;
	}
}
