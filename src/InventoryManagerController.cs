/*
 * Builds item view models from an XML item database stored as a Resources text asset. The XML is
 * parsed once, the first time ItemsContainer is read, and every later call reuses it. GenerateItem
 * sends the id to the weapon path if a weapon has that nameKey, and to the support path otherwise.
 * Both paths look up to three specs by id and ask an injected controller for an empty view model.
 * PopulateItemPart then merges the item's and the specs' stats, influences, relative modifiers and
 * prices into that model. The weapon path also sets shots, ally targeting, row depth and a
 * DamageEffect from populateProjectileEffects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Analytics;

public class InventoryManagerController : InventoryManagerControllerBase {

    /// <summary>
    /// Parsed cache behind ItemsContainer; it stays null until the first successful load.
    /// </summary>
    private XmlItemsContainer _itemsContainer;

    [Inject]
    public StatusController statusController;
    [Inject]
    public WeaponItemController WeaponItemController;
    [Inject]
    public SupportItemController SupportItemController;

    /// <summary>
    /// The field is assigned only after Load returns, so a Load that throws leaves it null and the
    /// next read tries again.
    /// </summary>
    public XmlItemsContainer ItemsContainer {
        get {
            if (_itemsContainer == null)
                _itemsContainer = XmlItemsContainer.Load("ItemsInfo");
            return _itemsContainer;
        }
    }

    /// <summary>
    /// Weapons and supports both use the element name "item"; only their wrapper elements
    /// ("weapons" and "items") tell them apart.
    /// </summary>
    [XmlRoot("itemsRoot")]
    public class XmlItemsContainer {
        [XmlArray("specs")]
        [XmlArrayItem("spec")]
        public List<XmlSpec> specs = new List<XmlSpec>();

        [XmlArray("weapons")]
        [XmlArrayItem("item")]
        public List<XmlItemWeapon> weapons = new List<XmlItemWeapon>();

        [XmlArray("items")]
        [XmlArrayItem("item")]
        public List<XmlItemSupport> supports = new List<XmlItemSupport>();

        /// <summary>
        /// Reads the named TextAsset from Resources and deserializes its whole text as one
        /// XmlItemsContainer.
        /// </summary>
        public static XmlItemsContainer Load(string fileName) {
            TextAsset baseText = Resources.Load(fileName) as TextAsset;
            XmlSerializer serializer = new XmlSerializer(typeof(XmlItemsContainer));
            using (StringReader reader = new StringReader(baseText.text)) {
                return serializer.Deserialize(reader) as XmlItemsContainer;
            }
        }
    }

    /// <summary>
    /// A spec is a shared block that items reference by id. Its stat, influence, modifier and price
    /// lists are merged into the item, and its remaining fields feed weapon and projectile
    /// settings.
    /// </summary>
    public class XmlSpec {
        public string id;

        [XmlArray("stats")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> stats;

        [XmlArray("influences")]
        [XmlArrayItem("influence")]
        public List<XmlStatusHolder.XmlItemEffectModifier> influences;

        [XmlArray("relativeModifiers")]
        [XmlArrayItem("modifier")]
        public List<XmlStatusHolder.XmlItemEffect> relativeModifiers;

        [XmlArray("price")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> price;

        [XmlArray("priceMult")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> priceMult;

        /// <summary>
        /// Only the secondary spec's ally flag is read, to set TargetsAllyOnly.
        /// </summary>
        public bool ally;
        /// <summary>
        /// shots and shotsDelta are read only from a weapon's primary spec.
        /// </summary>
        public int shots;
        public float shotsDelta;

        /// <summary>
        /// damageType, damage and rowDeepness are combined across a weapon's specs: damage and
        /// rowDeepness take the maximum, and damageType takes the first value that is not NONE.
        /// </summary>
        public EffectType damageType;
        public float damage;
        public int rowDeepness;

        /// <summary>
        /// status is read only from the weapon's specStatus; time and chance take the maximum
        /// across specs.
        /// </summary>
        public string status;
        public int time;
        public float chance;
    }

    public class XmlItemWeapon : XmlItem {
        public WeaponSize size;
    }

    public class XmlItemSupport : XmlItem {
        public SupportItemType type;
        public bool global;
    }

    /// <summary>
    /// nameKey is the id that GenerateItem and the Generate methods match against.
    /// </summary>
    public class XmlItem {
        public string nameKey;
        public string prefabName;

        [XmlArray("stats")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> stats;

        [XmlArray("influences")]
        [XmlArrayItem("influence")]
        public List<XmlStatusHolder.XmlItemEffectModifier> influences;

        [XmlArray("relativeModifiers")]
        [XmlArrayItem("modifier")]
        public List<XmlStatusHolder.XmlItemEffect> relativeModifiers;

        [XmlArray("price")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> price;

        [XmlArray("priceMult")]
        [XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> priceMult;


        /// <summary>
        /// These three values are matched against XmlSpec.id. An id that is absent or matches
        /// nothing gives a null spec, which the merge skips.
        /// </summary>
        public string spec;
        public string specSecondary;
        public string specStatus;
    }

    /// <summary>
    /// Serialization shape pairing a list of effects with a list of status ids.
    /// </summary>
    public class XmlItemEffects {
        [XmlArray("effects")]
        [XmlArrayItem("effect")]
        public List<XmlStatusHolder.XmlItemEffect> effects;

        [XmlArray("statuses")]
        [XmlArrayItem("status")]
        public List<string> statusIds;
    }



    public override void InitializeInventoryManager(InventoryManagerViewModel inventoryManager) {
    }

    /// <summary>
    /// The analytics event is sent before lookup, so it fires even for an id that matches neither
    /// list. An unknown id falls through to GenerateSupportItem, which logs it and returns null.
    /// </summary>
    public ItemViewModel GenerateItem(string id) {
        bool isWeapon = ItemsContainer.weapons.Any(x => x.nameKey == id);
        Analytics.CustomEvent("ITEM_CREATED", new Dictionary<string, object>{{"ITEM_ID", id}});
        return isWeapon ? GenerateWeaponItem(id) : (ItemViewModel) GenerateSupportItem(id);
    }

    public WeaponItemViewModel GenerateWeaponItem(string id) {
        XmlItemWeapon item = ItemsContainer.weapons.Where(x => x.nameKey == id).FirstOrDefault();
        if (item == null) {
            Debug.LogError("NO SUCH ITEM ID: " + id);
            return null;
        }

        // FirstOrDefault keeps the first spec when ids are duplicated and gives null when none
        // match.
        XmlSpec spec = ItemsContainer.specs.Where(x => x.id == item.spec).FirstOrDefault();
        XmlSpec specSecondary = ItemsContainer.specs.Where(x => x.id == item.specSecondary).FirstOrDefault();
        XmlSpec specStatus = ItemsContainer.specs.Where(x => x.id == item.specStatus).FirstOrDefault();

        WeaponItemViewModel weaponItemViewModel = WeaponItemController.CreateWeaponItem();

        // specStatus is passed as the third merge source, after the item, primary and secondary.
        PopulateItemPart(item, spec, specSecondary, specStatus, weaponItemViewModel);

        // When there is no secondary spec, TargetsAllyOnly keeps the value CreateWeaponItem gave
        // it.
        weaponItemViewModel.size = item.size;
        // When there is no primary spec, ShotsDelta and Shots keep whatever value CreateWeaponItem
        // gave them.
        if (spec != null)
            weaponItemViewModel.ShotsDelta = spec.shotsDelta;

        if (specSecondary != null)
            weaponItemViewModel.TargetsAllyOnly = specSecondary.ally;

        weaponItemViewModel.ProjectileEffects = populateProjectileEffects(spec, specSecondary, specStatus);

        if (spec != null)
            weaponItemViewModel.Shots = spec.shots;
        // Missing specs count as 0. For example, rowDeepness 1, 0 and 2 gives 2, and a lone
        // primary with -2 still gives 0.
        weaponItemViewModel.RowDeepness = Mathf.Max(new int[] { !(spec == null) ? spec.rowDeepness : 0, !(specSecondary == null) ? specSecondary.rowDeepness : 0, !(specStatus == null) ? specStatus.rowDeepness : 0 });


        return weaponItemViewModel;
    }

    /// <summary>
    /// Support items always use the spec with id "ITEM" as their third merge source, in place of a
    /// status spec.
    /// </summary>
    public SupportItemViewModel GenerateSupportItem(string id) {
        XmlItemSupport item = ItemsContainer.supports.Where(x => x.nameKey == id).FirstOrDefault();
        if (item == null) {
            Debug.LogError("NO SUCH ITEM ID: " + id);
            return null;
        }

        XmlSpec spec = ItemsContainer.specs.Where(x => x.id == item.spec).FirstOrDefault();
        XmlSpec specSecondary = ItemsContainer.specs.Where(x => x.id == item.specSecondary).FirstOrDefault();
        XmlSpec itemSpec = ItemsContainer.specs.Where(x => x.id == "ITEM").FirstOrDefault();

        SupportItemViewModel supportItemViewModel = this.SupportItemController.CreateSupportItem();

        PopulateItemPart(item, spec, specSecondary, itemSpec, supportItemViewModel);
        supportItemViewModel.Type = item.type;
        supportItemViewModel.Global = item.global;

        return supportItemViewModel;
    }

    /// <summary>
    /// Sources are merged in a fixed order: item, primary, secondary, third. When prefabName is
    /// empty, it falls back to nameKey.
    /// </summary>
    private void PopulateItemPart(XmlItem xmlItem, XmlSpec primary, XmlSpec secondary, XmlSpec third, ItemViewModel item) {
        item.NameKey = xmlItem.nameKey;
        if (String.IsNullOrEmpty(xmlItem.prefabName))
            item.PrefabName = xmlItem.nameKey;
        else
            item.PrefabName = xmlItem.prefabName;


        // Stats and price accumulate with AddStats, while relative modifiers and price multipliers
        // accumulate with MultStats. Nothing is written to the view model until all four sources
        // are read.
        List<XmlStatusHolder.XmlItemEffect> itemBaseStats = new List<XmlStatusHolder.XmlItemEffect>();
        List<XmlStatusHolder.XmlItemEffectModifier> influences = new List<XmlStatusHolder.XmlItemEffectModifier>();
        List<XmlStatusHolder.XmlItemEffect> modifiers = new List<XmlStatusHolder.XmlItemEffect>();
        List<XmlStatusHolder.XmlItemEffect> price = new List<XmlStatusHolder.XmlItemEffect>();
        List<XmlStatusHolder.XmlItemEffect> priceMult = new List<XmlStatusHolder.XmlItemEffect>();
        if (xmlItem != null) {
            itemBaseStats.AddStats(xmlItem.stats);
            influences.AddRange(xmlItem.influences);
            modifiers.MultStats(xmlItem.relativeModifiers, true);
            price.AddStats(xmlItem.price);
            priceMult.MultStats(xmlItem.priceMult, true);
        }
        if (primary != null) {
            itemBaseStats.AddStats(primary.stats);
            influences.AddRange(primary.influences);
            modifiers.MultStats(primary.relativeModifiers, true);
            price.AddStats(primary.price);
            priceMult.MultStats(primary.priceMult, true);
        }
        if (secondary != null) {
            itemBaseStats.AddStats(secondary.stats);
            influences.AddRange(secondary.influences);
            modifiers.MultStats(secondary.relativeModifiers, true);
            price.AddStats(secondary.price);
            priceMult.MultStats(secondary.priceMult, true);
        }
        if (third != null) {
            itemBaseStats.AddStats(third.stats);
            influences.AddRange(third.influences);
            modifiers.MultStats(third.relativeModifiers, true);
            price.AddStats(third.price);
            priceMult.MultStats(third.priceMult, true);
        }

        // Base stats are written first, because the modifier step below scales the values they
        // set.
        itemBaseStats.ForEach(stat => item.Stats.SetStatValue(stat.type, stat.power));
        // An influence is added only when HasStatValue reports no value of its type yet. If
        // earlier additions count, the first source in merge order wins among influences of the
        // same type.
        influences.ForEach(delegate (XmlStatusHolder.XmlItemEffectModifier stat) {
            if (!item.Influence.HasStatValue(stat.type)) {
                ItemEffectModifier modifier = new ItemEffectModifier(stat.type, stat.power, stat.influenceType);
                item.Influence.Add(modifier);
            }
        });

        // Runs after stats and influences are in place. Each merged modifier multiplies the Power
        // of every stat or influence whose type name matches it; for example, power 10 with a
        // modifier of 1.5 becomes 15.
        modifiers.ForEach(delegate (XmlStatusHolder.XmlItemEffect stat) {
            item.Stats.Concat(item.Influence.OfType<ItemEffect>().ToList())
                .Where(effect => effect.Type.Name == stat.type)
                .ForEach(effect => effect.Power = effect.Power *stat.power);
        });

        // Price totals are combined with the price multipliers, and each resulting entry becomes
        // one CraftingPrice effect.
        price.MultStats(priceMult).ForEach(stat => {
            ItemEffect itemEffect = new ItemEffect(stat.type, stat.power);
            item.CraftingPrice.Add(itemEffect);
        });
    }



    /// <summary>
    /// Folds the three specs in the order primary, secondary, status. Damage, chance and time start
    /// from the primary's values, or 0 without one, and take the maximum of every present spec. For
    /// example, primary damage 5 and secondary 8 give 8.
    /// </summary>
    DamageEffect populateProjectileEffects(XmlSpec spec, XmlSpec specSecondary, XmlSpec specStatus) {
        var itemEffects = new DamageEffect();
        List<EffectType> damages = new List<EffectType>();
        List<XmlStatusHolder.XmlItemEffect> effects = new List<XmlStatusHolder.XmlItemEffect>();

        float damage = 0;
        float chance = 0;
        int time = 0;
        if (spec != null) {
            damages.Add(spec.damageType);
            effects.MultStats(spec.relativeModifiers, true);
            damage = spec.damage;
            chance = spec.chance;
            time = spec.time;
        }
      
        if (specSecondary != null){
            damages.Add(specSecondary.damageType);
            effects.MultStats(specSecondary.relativeModifiers, true);
            damage = Mathf.Max(damage, specSecondary.damage);
            chance = Mathf.Max(chance, specSecondary.chance);
            time = Mathf.Max(time, specSecondary.time);
        }
     
        if (specStatus != null) {
            damages.Add(specStatus.damageType);
            effects.MultStats(specStatus.relativeModifiers, true);
            damage = Mathf.Max(damage, specStatus.damage);
            chance = Mathf.Max(chance, specStatus.chance);
            time = Mathf.Max(time, specStatus.time);
        }
        // Chance and time are set even when no damage entry is produced below.
        itemEffects.Chance = chance;
        itemEffects.Time = time;
        // Only the status spec can give a Status, and only when its status id is non-empty.
        if (specStatus != null && !string.IsNullOrEmpty(specStatus.status))
            itemEffects.Status = statusController.CreateStatusById(specStatus.status);

        // Damage holds at most one entry and stays empty when every collected type is NONE or no
        // spec is present.
        itemEffects.Damage = new List<ItemEffect>();
        if (damages.Any(damageKind => damageKind != EffectType.NONE)) {
            // The entry uses the first non-NONE type in fold order together with the maximum
            // damage. For example, types NONE and then a real type with damages 5 and 8 give that
            // type at 8.
            itemEffects.Damage.Add(new ItemEffect(damages.First(damageType => damageType != EffectType.NONE), damage));
            // Relative modifiers with a matching type name scale that single entry; for example, 8
            // with a modifier of 1.25 becomes 10.
            effects.ForEach(stat => itemEffects.Damage.Where(effect => effect.Type.Name == stat.type).ForEach(effect => effect.Power = effect.Power * stat.power));
        }
        return itemEffects;
    }
}
