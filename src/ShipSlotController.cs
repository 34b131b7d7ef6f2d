/*
 * Keeps a ship slot's item, the fleet inventory and the ship's configuration in step. InstallItem
 * empties an occupied slot through the DeinstallItem command, attaches the new item and removes it
 * from the fleet inventory. DeinstallItem detaches the item and returns it to the inventory. Both
 * then run the ship's ConfigurationChanged command and MaximizePropertiesWithFlag. A throttled
 * subscription also raises ConfigurationChanged one frame after the slot's Item changes.
 */
using UniRx;
using System.Collections.Generic;
using System;

public class ShipSlotController : ShipSlotControllerBase
{
    public ShipSlotController()
    {
    }
    
    public override void InitializeShipSlot(ShipSlotViewModel shipSlot)
    {
        // ThrottleFrame(1) turns several Item changes in the same frame, such as a deinstall
        // followed by an install, into one deferred ConfigurationChanged; the subscription is
        // registered on the slot through AddBinding.
        shipSlot.AddBinding(shipSlot.ItemProperty
            .ThrottleFrame(1)
            .Subscribe(x => CallConfigurationChanged(shipSlot)));
    }
    
    public override void InstallItem(ShipSlotViewModel shipSlot, ItemViewModel arg)
    {
        base.InstallItem(shipSlot, arg);
        if (shipSlot.Item != null) ExecuteCommand(shipSlot.DeinstallItem);
        shipSlot.Item = arg;
        arg.ParentShipSlot = shipSlot;
        ItemController.ExecuteCommand(arg.Attach, shipSlot);
        // The hull, the ship and the fleet must all be set here, otherwise this line throws
        // NullReferenceException.
        var coll = shipSlot.ParentShipHull.ParentShip.ParentFleet.Inventory;
        // Item already equals arg at this point, so it is the newly installed item that leaves the
        // inventory.
        coll.Remove(shipSlot.Item);
        ShipViewModel ship = shipSlot.ParentShipHull.ParentShip;
        if (ship != null)
        {
            ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
            ShipController.MaximizePropertiesWithFlag(ship, EffectFlag.QUEST_START_TO_MAX);
        }
    }

    public override void DeinstallItem(ShipSlotViewModel shipSlot)
    {
        base.DeinstallItem(shipSlot);
        if (shipSlot.Item != null)
        {
            // The item is kept in a local because shipSlot.Item is cleared before Detach runs.
            var item = shipSlot.Item;
            if (shipSlot.ParentShipHull != null && shipSlot.ParentShipHull.ParentShip != null)
            {
                var coll = shipSlot.ParentShipHull.ParentShip.ParentFleet.Inventory;
                coll.Add(item);
            }
            shipSlot.Item.ParentShipSlot = null;
            shipSlot.Item = null;
            ItemController.ExecuteCommand(item.Detach, shipSlot);
        }
        if (shipSlot.ParentShipHull != null)
        {
            ShipViewModel parent = shipSlot.ParentShipHull.ParentShip;
            if (parent != null)
            {
                parent.Controller.ExecuteCommand(parent.ConfigurationChanged);
                ShipController.MaximizePropertiesWithFlag(parent, EffectFlag.QUEST_START_TO_MAX);
            }
        }
    }

    public override void Destroy(ShipSlotViewModel shipSlot)
    {
        base.Destroy(shipSlot);
        // Unlike DeinstallItem, this does not return the item to the fleet inventory, and the item
        // keeps its ParentShipSlot.
        if (shipSlot.Item != null)
        {
            ItemController.ExecuteCommand(shipSlot.Item.Detach, shipSlot);
            shipSlot.Item = null;
        }        
    }

    private void CallConfigurationChanged(ShipSlotViewModel shipSlot)
    {
        if (shipSlot.ParentShipHull == null) return;
        var ship = shipSlot.ParentShipHull.ParentShip;
        if (ship == null)
        {
            return;
        }
        ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
    }
}
