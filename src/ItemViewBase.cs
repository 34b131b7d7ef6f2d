/*
 * Base Unity view for an item. It creates its ItemViewModel through the ItemController resolved
 * from the game container and seeds that model from hidden inspector fields. Each Execute method
 * forwards to Item's matching command, so Item must be bound before any of them run. The Item
 * property is a cast over ViewModelObject, so assigning it replaces the whole bound model.
 */
using System;
using UnityEngine;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class ItemViewBase : ViewBase {
	protected ItemViewBase() { }

	public override Type ViewModelType { get { return typeof(ItemViewModel); } }

	public ItemViewModel Item
	{
		get { return (ItemViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<ItemController>());
	}

	/* view model properties */
	
	[UnityEngine.HideInInspector]
	[UFGroup("View Model Properties")]
	public string _PrefabName;
	[UFGroup("View Model Properties")]
	[UnityEngine.HideInInspector]
	public ViewBase _SlotId;
	[UFGroup("View Model Properties")]
	[UnityEngine.HideInInspector]
	public string _NameKey;
	[UnityEngine.HideInInspector]
	[UFGroup("View Model Properties")]
	public int _Level;
	[UFGroup("View Model Properties")]
	[UnityEngine.HideInInspector]
	public Rarity _Rarity;

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		var typedViewModel = (ItemViewModel)viewModel;
		typedViewModel.PrefabName = _PrefabName;
		// The slot is picked in the inspector as a view, and its model is used only if it is a
		// ShipSlotViewModel; any other model, or no view, leaves SlotId null.
		typedViewModel.SlotId = _SlotId != null ? _SlotId.ViewModelObject as ShipSlotViewModel : null;
		typedViewModel.NameKey = _NameKey;
		typedViewModel.Level = _Level;
		typedViewModel.Rarity = _Rarity;

	}

	/* commands declaration */

	public virtual void ExecuteAttach(ShipSlotViewModel shipSlot)
	{
		ExecuteCommand(Item.Attach, shipSlot);
	}

	public virtual void ExecuteDetach(ShipSlotViewModel shipSlot)
	{
		ExecuteCommand(Item.Detach, shipSlot);
	}

	public virtual void ExecuteLevelUp()
	{
		ExecuteCommand(Item.LevelUp);
	}

	public virtual void ExecuteActivate()
	{
		ExecuteCommand(Item.Activate);
	}

	public virtual void ExecuteConstructItem(FleetViewModel fleet)
	{
		ExecuteCommand(Item.ConstructItem, fleet);
	}

	public virtual void ExecuteRarify(Rarity arg)
	{
		ExecuteCommand(Item.Rarify, arg);
	}
}
