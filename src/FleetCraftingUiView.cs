/*
 * Shows the fleet's weapon or support items in an ordered grid, one tab at a time, with a details
 * popup for the chosen item. PopulateInventorySlots does the main work: it destroys earlier slots,
 * gathers unequipped and equipped items (or just one ship's equipped items when ShipFilter is
 * set), keeps the current tab's type, sorts, builds slots and picks an item to display. It reruns
 * on each tab switch, and on inventory changes only while the view is active and AfterBind has
 * finished. The base class binds the fleet inventory collection to the add and remove callbacks
 * when _BindInventory is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FleetCraftingUiView : FleetCraftingUiViewViewBase
{
	public enum EquipmentMode
	{
		WEAPONS,
		SUPPORT
	}
	
	public ShipViewModel ShipFilter;

	public GameObject WeaponSlotPrefab;
	public GameObject SupportSlotPrefab;
	public GameObject WeaponInventorySlotPrefab;
	public GameObject SupportInventorySlotPrefab;

	public UIScrollView ScrollView;
	public UIScrollView ScrollViewItem;
	public UITable InventoryGrid;


	public UIButton WeaponButton;
	public UIButton SupportButton;
	
	public WeaponPopupView WeaponPopupView;
	public SupportPopupView SupportPopupView;
	
	public GameObject CraftItemDetailsHolder;
	
	/// <summary>
	/// Slot objects created by the last population, kept so the next rebuild or OnDisable can
	/// destroy them.
	/// </summary>
	private List<GameObject> inventoryItems = new List<GameObject>();
	
	private EquipmentMode equipmentMode;

	/// <summary>
	/// Stays false until AfterBind has populated once, so inventory callbacks arriving during
	/// binding do not rebuild.
	/// </summary>
	private bool initialized = false;
	
	public override void AfterBind()
	{
		base.AfterBind();
		
		PopulateInventorySlots();

		initialized = true;
	}
	
	public override void InventoryAdded(ItemViewModel item)
	{
		base.InventoryAdded(item);
		
		if (gameObject.activeInHierarchy && initialized)
			PopulateInventorySlots();
	}
	
	public override void InventoryRemoved(ItemViewModel item)
	{
		base.InventoryRemoved(item);
		
		if (gameObject.activeInHierarchy && initialized)
			PopulateInventorySlots();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		GoEquipmentWeaponMode();
	}
	
	/// <summary>
	/// ShipFilter is cleared so the next enable shows the whole fleet.
	/// </summary>
	public override void OnDisable()
	{
		inventoryItems.DestroyGameOjects();
		inventoryItems.Clear();
		ShipFilter = null;
	}
	
	/// <summary>
	/// The active tab's button is disabled with its children hidden, while the other tab's button
	/// is enabled with its children shown.
	/// </summary>
	public void GoEquipmentWeaponMode()
	{
		equipmentMode = EquipmentMode.WEAPONS;
	
		WeaponButton.isEnabled = false;
		SupportButton.isEnabled = true;

		WeaponButton.transform.ForEachChild(
			child => 
			child.gameObject.SetActive(false));

		SupportButton.transform.ForEachChild(
			child => 
			child.gameObject.SetActive(true));

		PopulateInventorySlots();
	}
	
	public void GoEquipmentSupportMode()
	{
		equipmentMode = EquipmentMode.SUPPORT;
	
		SupportButton.isEnabled = false;
		WeaponButton.isEnabled = true;
		
		WeaponButton.transform.ForEachChild(
			child => 
			child.gameObject.SetActive(true));
		
		SupportButton.transform.ForEachChild(
			child => 
			child.gameObject.SetActive(false));

		PopulateInventorySlots();
	}

	private void PopulateInventorySlots()
	{
		inventoryItems.DestroyGameOjects();
		inventoryItems.Clear();

		// With a filter, only that ship's equipped items appear; without one, every ship's
		// equipped items are added to the fleet inventory. E.g. 2 stored weapons and 1 equipped
		// weapon give 3 weapon slots.
		var currentSlots = 
			(ShipFilter != null) ?
			(ShipFilter.Base.Slots) :
			(Fleet.Ships.SelectMany(ship => ship.Base.Slots));

		var equippedItems = 
			currentSlots.Select(slot => slot.Item).
				Where(item => item != null);

		var allItems = 
			ShipFilter == null ?
				Fleet.Inventory.Concat(equippedItems).ToArray() :
				equippedItems.ToArray();

		ItemViewModel firstItem = null;

		var ordered = allItems.Where(
				item => 
					equipmentMode == EquipmentMode.WEAPONS && item is WeaponItemViewModel ||
					equipmentMode == EquipmentMode.SUPPORT && item is SupportItemViewModel
			).OrderBy(item => item.GetOrderNumber()).ToList();

		foreach (var item in ordered)
		{
			if (firstItem == null)
				firstItem = item;

			var view = (InventoryItemView)InstantiateView(GetInventorySlotPrefab(item), item);
			// The order number is zero-padded to 15 digits so names sort alphabetically in the
			// same order as the numbers, e.g. 42 becomes "000000000000042_…".
			view.name = item.GetOrderNumber().ToString("D15") + "_" + item.NameKey + "_Item";
			view.transform.AttachToNguiParent(InventoryGrid.transform);
			view.ClearDrag();
			
			if (equipmentMode == EquipmentMode.WEAPONS)
				view.SelectedItemView = WeaponPopupView;
			else
				view.SelectedItemView = SupportPopupView;

			var button = view.gameObject.AddComponent<UIButton>();
			// The shared handler finds the clicked item through UIButton.current.
			EventDelegate.Add(button.onClick, ItemSelected);

			inventoryItems.Add(view.gameObject);
		}
		
		InventoryGrid.Reposition();
		
		StartCoroutine(ResetInventoryPosition());

		// The last produced item takes priority and is shown once before being cleared; otherwise
		// the first ordered item is shown, and with no items the details holder is hidden.
		if (Fleet.LastProducedItem != null)
		{
			ShowItem(Fleet.LastProducedItem);
			Fleet.LastProducedItem = null;
		}
		else if (firstItem != null)
		{
			ShowItem(firstItem);
		}
		else
		{
			CraftItemDetailsHolder.SetActive(false);
		}
	}

	/// <summary>
	/// Waits two frames so the grid layout has been applied before both scroll views are reset.
	/// </summary>
	public IEnumerator ResetInventoryPosition()
	{
		yield return null;
		yield return null;
		
		ScrollView.ResetPosition();
		
		ScrollViewItem.ResetPosition();
	}
	
	private void ItemSelected()
	{
		var item = 
			UIButton.current.GetComponent<InventoryItemView>().Item;
		
		ShowItem(item);
	}
	
	/// <summary>
	/// Both popups are hidden first, then only the one matching the item's type is shown and given
	/// the item.
	/// </summary>
	private void ShowItem(ItemViewModel item)
	{
		CraftItemDetailsHolder.SetActive(true);
		
		WeaponPopupView.gameObject.SetActive(false);
		SupportPopupView.gameObject.SetActive(false);
		
		if (item is WeaponItemViewModel)
		{
			WeaponPopupView.gameObject.SetActive(true);
			WeaponPopupView.Item = item;
		}
		else if (item is SupportItemViewModel)
		{
			SupportPopupView.gameObject.SetActive(true);
			SupportPopupView.Item = item;
		}
	}
	
	private GameObject GetInventorySlotPrefab(ItemViewModel item)
	{
		if (item is WeaponItemViewModel)
			return WeaponInventorySlotPrefab;
		if (item is SupportItemViewModel)
			return SupportInventorySlotPrefab;
		
		// Only weapon and support items have slot prefabs; any other item type throws.
		throw new System.Exception(
			"Unknown item type " + item);
	}
}
public class FleetCraftingUiViewViewBase : FleetViewBase
{
	#region Properties
	
	[UFToggleGroup("Inventory")]
	[UnityEngine.HideInInspector]
	public bool _BindInventory = true;
	
	#endregion //Properties
	
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}
	
	public virtual void InventoryAdded(ItemViewModel item)
	{
	}
	
	public virtual void InventoryRemoved(ItemViewModel item)
	{
	}
	
	public override void Bind()
	{
		base.Bind();
		
		// When enabled, additions to and removals from the fleet inventory are routed to
		// InventoryAdded and InventoryRemoved.
		if (_BindInventory)
			ViewBindings.BindCollection(this, Fleet._InventoryProperty, InventoryAdded, InventoryRemoved);
	}
}
