using System.Linq;

public class ItemController : ItemControllerBase
{
    public override void InitializeItem(ItemViewModel item)
    {
    }

    public override void Attach(ItemViewModel item, ShipSlotViewModel arg)
    {
        base.Attach(item, arg);
        item.SlotId = arg;
    }

    public override void Detach(ItemViewModel item, ShipSlotViewModel arg)
    {
        base.Detach(item, arg);
        item.SlotId = null;
    }

    /// <summary>
    /// Firing takes the item's POWER from the ship that holds it; the weapon views bound to
    /// Activate fire the shots.
    /// </summary>
    public override void Activate(ItemViewModel item)
    {
        base.Activate(item);
        item.GetContainingShip().ComputedStatuses.ChangeStatValue(EffectType.POWER, -item.Stats.GetStatValue(EffectType.POWER));
    }

    /// <summary>
    /// The fleet pays the current level's price, except for gear levelled while its hull is still
    /// being built (prebuilt ships), which comes with the ship.
    /// </summary>
    public override void LevelUp(ItemViewModel item)
    {
        base.LevelUp(item);

        var ship = item.GetContainingShip();
        var fleet = item.GetContainingFleet();
        bool equipped = ship == null || ship.Base == item.ParentShipSlot.ParentShipHull;
        if (equipped && fleet != null) fleet.Stats.SubstractStats(item.GetCraftingPrice());

        item.Level++;
        ImproveStats(item);

        if (equipped && ship != null) ship.Controller.ExecuteCommand(ship.ConfigurationChanged);
    }

    /// <summary>
    /// Makes a level 0 item from a blueprint (level -1, priced at the base price); the fleet pays
    /// and gets the item in its inventory.
    /// </summary>
    public override void ConstructItem(ItemViewModel item, FleetViewModel arg)
    {
        base.ConstructItem(item, arg);
        arg.Stats.SubstractStats(item.GetCraftingPrice());
        arg.Inventory.Add(InventoryManagerController.GenerateItem(item.NameKey));
    }

    /// <summary>
    /// Each rarity step above the current one improves the stats as much as a level-up, without
    /// touching the level or its price.
    /// </summary>
    public override void Rarify(ItemViewModel item, Rarity arg)
    {
        base.Rarify(item, arg);
        for (int step = (int)item.Rarity; step < (int)arg; step++) ImproveStats(item);
        item.Rarity = arg;
    }

    /// <summary>
    /// Raises stats and influences by their level-up power. Weapons keep their accuracy, as the
    /// item popup shows no level-up value for it.
    /// </summary>
    protected virtual void ImproveStats(ItemViewModel item)
    {
        item.Stats.Concat<ItemEffect>(item.Influence)
            .Where(effect => !(item is WeaponItemViewModel && effect.Type.Name == EffectType.ACCURACY))
            .ForEach(effect => effect.Power += effect.GetLevelUpPower());
    }
}
