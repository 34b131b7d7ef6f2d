/*
 * Shows the fleet's ships as clickable info cards. While the fleet is below the maximum ship
 * count, it also shows an add card that opens ship crafting. The list is rebuilt from scratch
 * after binding and again whenever a ship is added to or removed from the fleet. Clicking a card
 * opens MainShipInfoView for that ship. Enabling and disabling this view also shows and hides the
 * back button.
 */
using UniRx;
using UnityEngine;


public class FleetShipsSelectionView : FleetShipsSelectionViewViewBase
{
	public GameObject ShipInfoPrefab;
	public GameObject ShipAddPrefab;

    
	public UITable ShipInfosTable;
	public GameObject BackButton;

	public ShipUpgradeUiView MainShipInfoView;
	public FleetShipsCraftingView ShipCraftingView;


	public override void AfterBind()
	{
		base.AfterBind();

		PopulateShips();
	}

	public override void OnEnable()
	{
		base.OnEnable();

		if (BackButton != null)
			BackButton.SetActive(true);

		ShipInfosTable.Reposition();
	}

	public override void OnDisable()
	{
		base.OnDisable();

		if (BackButton != null)
			BackButton.SetActive(false);
		
	}

	public override void ShipsAdded(ShipViewModel item)
	{
		base.ShipsAdded(item);

		PopulateShips();
	}

	public override void ShipsRemoved(ShipViewModel item)
	{
		base.ShipsRemoved(item);

		PopulateShips();
	}

	private void PopulateShips()
	{
		// Destroy only takes effect later in the frame, so old cards are deactivated first to drop
		// out of the table right away.
		ShipInfosTable.transform.ForEachChild(child =>
		{
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		});


		int totalCount = 0;
		Fleet.Ships.ForEach(ship =>
		{
			var shipDescriptor = InstantiateView(ShipInfoPrefab, ship) as ShipBaseInfoView;
			shipDescriptor.transform.AttachToNguiParent(ShipInfosTable.transform);
	
			// Cards in this list hide the faction name and icon.
			shipDescriptor.HideForPlayerList();

			var widget = shipDescriptor.GetComponent<UIWidget>();
			widget.autoResizeBoxCollider = true;
			widget.ResizeCollider();

			// All button colours are set to white, so the card keeps its look on hover and press.
			var button = shipDescriptor.gameObject.AddComponent<UIButton>();
			EventDelegate.Set(button.onClick, () => OpenShip(ship));

			button.defaultColor = Color.white;
			button.hover = Color.white;
			button.pressed = Color.white;

			totalCount++;
		});

		// The add card is built only when there is room left under Consts.MAX_FLEET_SHIPS_COUNT
		// and a prefab is assigned.
		if (totalCount < Consts.MAX_FLEET_SHIPS_COUNT && ShipAddPrefab != null)
		{
			var shipAdder = NGUITools.AddChild(ShipInfosTable.gameObject, ShipAddPrefab);

			var button = shipAdder.GetComponent<UIButton>();
			EventDelegate.Set(button.onClick, OpenShipCrafting);

		}

		ShipInfosTable.Reposition();
	}

	public void OpenShip(ShipViewModel ship)
	{
		MainShipInfoView.gameObject.SetActive(true);
		MainShipInfoView.Ship = ship;
	}

	public void OpenShipCrafting()
	{
		ShipCraftingView.gameObject.SetActive(true);
	}


}
