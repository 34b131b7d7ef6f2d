/*
 * Builds ShipHullViewModel objects from two XML resources, hull definitions and prebuilt ship
 * presets. Both are loaded on first use and then cached. Each public creation method first calls
 * initContainers, then looks up an entry by key. FromXmlToVm copies that entry's stats, modifiers,
 * active slots and crafting price onto a fresh hull. CreateHullForPoints picks a faction preset
 * near a point budget, and CreatePrebuiltShipHull then installs and levels the preset's equipment
 * through the inventory manager's controller. The nested classes are the XmlSerializer shapes of
 * the two resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class ShipHullController : ShipHullControllerBase
{
	[Inject]
	public WeaponSlotController WeaponSlotController;

	[Inject]
	public ItemSlotController ItemSlotController;

	[Inject]
	public ActiveStatusController ActiveStatusController;

	/// <summary>
	/// Null until the first initContainers call, then reused for the life of this controller.
	/// </summary>
	private ShipHullController.XmlShipHullsContainer xmlHullsContainer;

	private ShipHullController.XmlPrebuiltShipsContainer xmlPrebuiltShips;

	/// <summary>
	/// Loads each resource only while its field is null, so repeated calls cost nothing after the
	/// first load.
	/// </summary>
	private void initContainers()
	{
		if (xmlHullsContainer == null)
			xmlHullsContainer = XmlShipHullsContainer.Load("ShipsInfo");
		if (xmlPrebuiltShips == null)
			xmlPrebuiltShips = XmlPrebuiltShipsContainer.Load("PrebuiltShips");
	}

	/// <summary>
	/// Takes the row of the first configuration whose namePostfix equals the hull's
	/// ConfigurationNameKey, among hulls with the same prefab name. First throws
	/// InvalidOperationException when nothing matches.
	/// </summary>
	public PowerMode GetPreferredModeForHull(ShipHullViewModel hull)
	{
		initContainers();

		return xmlHullsContainer.ships
			.Where(ship => ship.prefabName == hull.PrefabName)
			.SelectMany(ship => ship.configurations)
			.Where(configuration => configuration.namePostfix == hull.ConfigurationNameKey)
			.First().row;
	}

	public ShipHullViewModel CreateShipHull(string id, string configurationName, ShipViewModel parent = null)
	{
		initContainers();

		// First throws InvalidOperationException when no hull definition has this nameKey.
		XmlShipHull xmlHull = xmlHullsContainer.ships.First(x => x.nameKey == id);

		return FromXmlToVm(xmlHull, parent, configurationName);
	}

	/// <summary>
	/// Keeps faction presets with the tag and at most limit points, takes the two nearest to limit,
	/// and picks one of them at random. Example: with limit 10 and presets costing 4, 9 and 12, the
	/// 12 is dropped and either 9 or 4 is chosen.
	/// </summary>
	public ShipHullViewModel CreateHullForPoints(ref int points, string tag, FleetViewModel fleet, ShipViewModel parent, int limit)
	{
		initContainers();

		// Only logs; with no ids every filter below matches nothing.
		if (fleet.Faction.UsedShipsIds.Count == 0)
			Debug.LogError("No predefined ship builds for faction: " + fleet.Faction.NameKey);

		XmlPrebuiltShip preset = xmlPrebuiltShips.ships
			.Where(prebuilt => prebuilt.points <= limit)
			.Where(prebuilt => fleet.Faction.UsedShipsIds.Contains(prebuilt.id))
			.Where(prebuilt => prebuilt.tags.Contains(tag))
			.OrderBy(prebuilt => Mathf.Abs(limit - prebuilt.points))
			.Take(2)
			.OrderBy(hull => UnityEngine.Random.value)
			.FirstOrDefault();

		// The fallback ignores limit and runs only for a fleet with no ships yet, so a first ship
		// can exceed the budget. A preset of 12 against points 10 leaves points at -2.
		if (preset == null && fleet.Ships.Count == 0)
			preset = xmlPrebuiltShips.ships
				.Where(prebuilt => fleet.Faction.UsedShipsIds.Contains(prebuilt.id))
				.Where(prebuilt => prebuilt.tags.Contains(tag))
				.OrderBy(prebuilt => Mathf.Abs(limit - prebuilt.points))
				.FirstOrDefault();
		else if (preset == null)
			return null;

		if (preset == null && fleet.Ships.Count == 0)
		{
			Debug.LogError("Failed to find a ship: " + tag + " with points " + points);
            return null;
		}
		
		// Points are reduced only here, after a preset has been chosen.
		points -= preset.points;
		return CreatePrebuiltShipHull(preset.id, parent);
	}

	public ShipHullViewModel CreatePrebuiltShipHull(string prebuiltId, ShipViewModel parent)
	{
		initContainers();

		// Both lookups throw InvalidOperationException if the preset id, or the hull it names, is
		// absent.
		XmlPrebuiltShip prebuiltConf = xmlPrebuiltShips.ships.First(x => x.id == prebuiltId);
		XmlShipHull xmlHull = xmlHullsContainer.ships.First(x => x.nameKey == prebuiltConf.hull);
		ShipHullViewModel result = FromXmlToVm(xmlHull, parent, prebuiltConf.configuration);
		// This must follow FromXmlToVm, because equipment is matched against the slots that method
		// creates.
		PopulateShipHullFromPrebuiltConfiguration(result, prebuiltConf);

		return result;
	}

	public override void InitializeShipHull(ShipHullViewModel shipHull)
	{
	}

	public override void Select(ShipHullViewModel shipHull)
	{
		base.Select(shipHull);

		shipHull.Selected = true;
	}

	public override void Deselect(ShipHullViewModel shipHull)
	{
		base.Deselect(shipHull);

		shipHull.Selected = false;
	}

	/// <summary>
	/// Once the base logic has run, the fleet's controller executes its ConstructShip command with
	/// this hull.
	/// </summary>
	public override void CreateForFleet(ShipHullViewModel shipHull, FleetViewModel arg)
	{
		base.CreateForFleet(shipHull, arg);

		arg.Controller.ExecuteCommand(arg.ConstructShip, shipHull);
	}

	/// <summary>
	/// Sets the build key and requested mode, then installs each equipment entry into the slot with
	/// the same name. A weapon slot gets a generated weapon item and a support slot gets a
	/// generated support item. The cast of InventoryManager.Controller throws InvalidCastException
	/// if it is not an InventoryManagerController.
	/// </summary>
	public void PopulateShipHullFromPrebuiltConfiguration(ShipHullViewModel hull, XmlPrebuiltShip prebuilt)
	{
		hull.BuildNameKey = "PREBUILT_SHIP_" + prebuilt.id;
		hull.RequestedPowerMode = prebuilt.role;
		prebuilt.equipment.ForEach(equipment =>
		{
			string slotName = equipment.name;
			ShipSlotViewModel slot = hull.Slots.FirstOrDefault(slot2 => slot2.Name == slotName);

			// The return leaves only this lambda call, so one missing slot skips one entry. Slots
			// listed as inactive in the configuration are never created, so equipment naming them
			// also lands here.
			if (slot == null)
			{
				Debug.LogError("NO SLOT FOR " + hull.BuildNameKey + " NAME: " + slotName);
				return;
			}

			if (slot is WeaponSlotViewModel)
				slot.Controller.ExecuteCommand(slot.InstallItem, (ItemViewModel)((InventoryManagerController)InventoryManager.Controller).GenerateWeaponItem(equipment.item));
			else if (slot is ItemSlotViewModel)
				slot.Controller.ExecuteCommand(slot.InstallItem, (ItemViewModel)((InventoryManagerController)InventoryManager.Controller).GenerateSupportItem(equipment.item));

			// An item starts at level 1, so level 3 runs Range(0, 2), which is two LevelUp
			// commands. Levels 0 and 1 add none.
			if (slot.Item != null && equipment.level > 1)
				Enumerable.Range(0, equipment.level - 1).ForEach(level => slot.Item.Controller.ExecuteCommand(slot.Item.LevelUp));
		});
	}

	public ShipHullViewModel FromXmlToVm(XmlShipHull xmlHull, ShipViewModel parent, string configurationName)
	{
		ShipHullViewModel hull = CreateShipHull();
		hull.ParentShip = parent;
		hull.NameKey = xmlHull.nameKey;
		hull.PrefabName = xmlHull.prefabName;

		// An unknown or null configurationName falls back to a random configuration. If the hull
		// has no configurations, First throws InvalidOperationException.
		XmlShipConfiguration configuration = xmlHull.configurations.FirstOrDefault(conf => conf.namePostfix == configurationName);
		if (configuration == null)
			configuration = xmlHull.configurations.OrderBy(_ => UnityEngine.Random.value).First();

		hull.ConfigurationNameKey = configuration.namePostfix;

		xmlHull.stats.ForEach(stat =>
		{
			ItemEffect effect = new ItemEffect(stat.type, stat.power);
			hull.Stats.Add(effect);
		});

		// Hull-wide influences are added first, followed by the chosen configuration's own.
		xmlHull.influences.Concat(configuration.influences).ForEach(stat =>
		{
			ItemEffectModifier effect = new ItemEffectModifier(stat.type, stat.power, stat.influenceType);
			hull.Modifiers.Add(effect);
		});

		// Slots in the configuration's inactiveSlots are not created. Type matching is
		// case-sensitive, and any type other than WEAPON or SUPPORT is silently skipped.
		xmlHull.slots.ForEach(x =>
			{
				if (configuration.inactiveSlots.Contains(x.name))
					return;

				switch (x.type)
				{
				case "WEAPON":
					{
						WeaponSlotViewModel slot = WeaponSlotController.CreateWeaponSlot();
						slot.Name = x.name;
						slot.WeaponSize = x.size;
						slot.ParentShipHull = hull;

						hull.Slots.Add(slot);
					}
					break;

				case "SUPPORT":
					{
						ItemSlotViewModel slot = ItemSlotController.CreateItemSlot();
						slot.Name = x.name;
						slot.Type = x.itemType;
						slot.ParentShipHull = hull;

						hull.Slots.Add(slot);
					}
					break;
				}
			});

		// The crafting price comes only from the configuration, not from the hull.
		configuration.price.Select(price => new ItemEffect(price.type, price.power)).ForEach(priceItem => hull.CraftingPrice.Add(priceItem));

		return hull;
	}

	[XmlRoot("shipsRoot")]
	public class XmlShipHullsContainer
	{
		[XmlArray("ships")]
		[XmlArrayItem("ship")]
		public List<XmlShipHull> ships = new List<XmlShipHull>();

		public static XmlShipHullsContainer Load(string fileName)
		{
			// A missing resource, or one that is not a TextAsset, leaves xml null, so xml.text
			// throws NullReferenceException.
			TextAsset xml = Resources.Load(fileName) as TextAsset;
			XmlSerializer serializer = new XmlSerializer(typeof(XmlShipHullsContainer));

			using (System.IO.StringReader stream = new System.IO.StringReader(xml.text))
				return serializer.Deserialize(stream) as XmlShipHullsContainer;
		}
	}

	/// <summary>
	/// Fields without attributes are read by XmlSerializer as child elements with the field's name.
	/// </summary>
	public class XmlShipHull
	{
		public string nameKey;
		public string prefabName;

		[XmlArray("tags")]
		[XmlArrayItem("tag")]
		public List<string> tags = new List<string>();

		[XmlArray("stats")]
		[XmlArrayItem("stat")]
		public List<XmlStatusHolder.XmlItemEffect> stats;

		[XmlArray("influences")]
		[XmlArrayItem("influence")]
		public List<XmlStatusHolder.XmlItemEffectModifier> influences;

		[XmlArray("configurations")]
		[XmlArrayItem("configuration")]
		public List<XmlShipConfiguration> configurations;

		[XmlArray("statuses")]
		[XmlArrayItem("status")]
		public List<string> statusIds;

		[XmlArray("slots")]
		[XmlArrayItem("slot")]
		public List<XmlShipSlot> slots;
	}

	[XmlRoot("prebuiltShipsRoot")]
	public class XmlPrebuiltShipsContainer
	{
		[XmlArray("prebuiltShips")]
		[XmlArrayItem("ship")]
		public List<XmlPrebuiltShip> ships = new List<XmlPrebuiltShip>();

		public static XmlPrebuiltShipsContainer Load(string fileName)
		{
			TextAsset xml = Resources.Load(fileName) as TextAsset;
			XmlSerializer serializer = new XmlSerializer(typeof(XmlPrebuiltShipsContainer));

			using (System.IO.StringReader stream = new System.IO.StringReader(xml.text))
				return serializer.Deserialize(stream) as XmlPrebuiltShipsContainer;
		}
	}

	/// <summary>
	/// hull must match an XmlShipHull nameKey, configuration a namePostfix, and each equipment name
	/// a slot name. points is what CreateHullForPoints compares with its limit.
	/// </summary>
	public class XmlPrebuiltShip
	{
		public string id;
		public string hull;
		public string configuration;
		public PowerMode role;
		public int points;

		[XmlArray("tags")]
		[XmlArrayItem("tag")]
		public List<string> tags = new List<string>();

		[XmlArray("equipment")]
		[XmlArrayItem("slot")]
		public List<XmlPrebuiltShipSlot> equipment = new List<XmlPrebuiltShipSlot>();
	}

	public class XmlShipConfiguration
	{
		public string namePostfix;
		/// <summary>
		/// GetPreferredModeForHull returns this value.
		/// </summary>
		public PowerMode row;

		[XmlArray("influences")]
		[XmlArrayItem("influence")]
		public List<XmlStatusHolder.XmlItemEffectModifier> influences = new List<XmlStatusHolder.XmlItemEffectModifier>();

		[XmlArray("craftingPrice")]
		[XmlArrayItem("res")]
		public List<XmlStatusHolder.XmlItemEffect> price = new List<XmlStatusHolder.XmlItemEffect>();

		[XmlArray("inactiveSlots")]
		[XmlArrayItem("slot")]
		public List<string> inactiveSlots = new List<string>();
	}

	/// <summary>
	/// itemType is read only for SUPPORT slots and size only for WEAPON slots.
	/// </summary>
	public class XmlShipSlot
	{
		public string name;
		public string type;
		public SupportItemType itemType;
		public WeaponSize size;
	}

	public class XmlPrebuiltShipSlot
	{
		public string name;
		public string item;
		public int level;
	}
}
