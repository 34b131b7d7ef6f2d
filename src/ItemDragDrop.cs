/*
 * Lets the player drag an item between ship slots, the inventory and a dismantle zone. It forwards
 * drag events to its SlotItemView and to the ShipUpgradeUiView two levels up the view chain. On
 * release, the name of the drop surface's GameObject picks the action: uninstall, move to another
 * slot, or dismantle after a confirmation dialog. A release over no surface puts the item back
 * under the parent saved at drag start. If the view chain is gone at start or release, the dragged
 * object destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ItemDragDrop : UIDragDropItem 
{
	/// <summary>
	/// Both cached from the same GameObject in Awake; every drag handler relies on them being
	/// present.
	/// </summary>
	private SlotItemView slotItemView;
	private UI2DSprite sprite;
	public Sprite DismantleSprite;

	/// <summary>
	/// Captured before base.OnDragDropStart runs, then restored only when the item is released over
	/// no surface.
	/// </summary>
	private Transform previousParent;
	
	protected override void Awake()
	{
		base.Awake();
		slotItemView = GetComponent<SlotItemView>();
		sprite = GetComponent<UI2DSprite>();
	}

	protected override void OnDragDropStart()
	{
		// Without both view levels there is no ShipUpgradeUiView to notify, so the object is
		// removed and the base drag start is skipped.
		if (slotItemView.ParentView == null || slotItemView.ParentView.ParentView == null)
		{
			Destroy(gameObject);
			return;
		}
		
		(slotItemView.ParentView.ParentView as ShipUpgradeUiView).OnDragStarted(slotItemView);

		previousParent = transform.parent;
		
		base.OnDragDropStart();
	}

	protected override void OnDragDropMove(Vector2 delta)
	{
		base.OnDragDropMove(delta);
		// Marks the sprite and its children changed, so it is redrawn at each new drag position.
		sprite.Invalidate(true);
	}

	protected override void OnDragStart()
	{
		base.OnDragStart();
		slotItemView.OnDragStart();
	}

	protected override void OnDragEnd()
	{
		base.OnDragEnd();
		slotItemView.OnDragFinish();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		if (surface != null)
		{
			// Drop targets are matched by GameObject name: an exact name for the inventory and
			// dismantle zone, and any name containing "_Slot" for ship slots.
			if (surface.name == "InventoryContainer")
			{
				// Only an item sitting in a ship slot needs uninstalling; an item dragged from the
				// inventory back to it just plays the sound.
				if (slotItemView.ParentView is ShipSlotUiView)
				{
					var ssvm = (slotItemView.ParentView as ShipSlotUiView).ShipSlot;
					ssvm.Controller.ExecuteCommand(ssvm.DeinstallItem);
				}
				
				MasterAudio.PlaySoundAndForget("ItemInstalled");
			} 
			else if (surface.name.Contains("_Slot"))
			{
				// The item is read before the source slot runs DeinstallItem, so this same item is
				// then passed to the target's InstallItem.
				var item = slotItemView.Item;
				
				if (slotItemView.ParentView is ShipSlotUiView)
				{
					var ssvm = (slotItemView.ParentView as ShipSlotUiView).ShipSlot;
					ssvm.Controller.ExecuteCommand(ssvm.DeinstallItem);
				}
				
				// Any surface whose name contains "_Slot" must carry a ShipSlotUiView.
				var vm = surface.GetComponent<ShipSlotUiView>().ShipSlot;
				vm.Controller.ExecuteCommand(vm.InstallItem, item);
				
				MasterAudio.PlaySoundAndForget("ItemInstalled");
			}
			else if (surface.name == "DismantleZone")
			{
				var item = slotItemView.Item;

				// The dialog shows only the metal, crystal and artifact entries of the dismantle
				// price.
				List<ItemEffect> effects = item.GetDismantlePrice();
				DialogWindowManager.Instance.ShowDialog()
					.PopulateTitle(Localization.Get("TITLE_ITEM_DISMANTLE"))
					.PopulateSubTitle(Localization.Get("SUBTITLE_ITEM_DISMANTLE"))
					.PopulateIcon(DismantleSprite)
					.AddItem(item)
					.AddEffect(effects.GetStat(EffectType.METAL))
					.AddEffect(effects.GetStat(EffectType.CRYSTALS))
					.AddEffect(effects.GetStat(EffectType.ARTIFACTS))
					.SetPositiveAction("BUTTON_DISMANTLE", () =>
					{
						// Runs only when the player confirms. The item is uninstalled from its
						// slot first, then dismantled through the fleet that owns it.
						if (slotItemView.ParentView is ShipSlotUiView)
						{
							var ssvm = (slotItemView.ParentView as ShipSlotUiView).ShipSlot;
							ssvm.Controller.ExecuteCommand(ssvm.DeinstallItem);
						}
						if (item.ParentFleet != null)
						{
							item.ParentFleet.Controller.ExecuteCommand(item.ParentFleet.DismantleItem, item);
						}
						else
						{
							// With no ParentFleet, the fleet is reached through the slot, hull and
							// ship chain.
							var fvm = item.ParentShipSlot.ParentShipHull.ParentShip.ParentFleet;
							fvm.Controller.ExecuteCommand(fvm.DismantleItem, item);
						}
						
						MasterAudio.PlaySoundAndForget("ItemDestroyed");
					})
					.FinalizeLayout();
			}
		}
		else
		{
			// Dropped over nothing: the item returns to its starting parent, and any exception is
			// only logged.
			try
			{
				transform.parent = this.previousParent;
			}
			catch (Exception e)
			{
				Debug.LogError("Caught: " + e.Message);
			}
		}

		// Re-enabled on every release, before the view-chain check, so the item can be grabbed
		// again.
		GetComponent<Collider>().enabled = true;

		// Same guard as at drag start: with no upgrade view to tell, the object is destroyed and
		// the base release is skipped.
		if (slotItemView.ParentView == null || slotItemView.ParentView.ParentView == null)
		{
			Destroy(gameObject);
			return;
		}

		(slotItemView.ParentView.ParentView as ShipUpgradeUiView).OnDragFinished(slotItemView);
		
		base.OnDragDropRelease(surface);

		// Centres the item in whatever parent it now has and redraws it.
		transform.localPosition = Vector3.zero;
		sprite.Invalidate(true);
	}
}
