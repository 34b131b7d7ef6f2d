/*
 * Fills an item detail popup from the bound item: its name, rarity and description, rows for stats
 * and influences, an installed marker, an icon, and crafting prices checked against the containing
 * fleet's resources. Populate runs on bind and on enable, and finishes through ShowAdditional,
 * which subclasses can extend along with GetColor and FillSubStats. ShowAdditional also chooses
 * which of the create, upgrade and dismantle buttons appear, and whether they are enabled, from
 * the item's level, the fleet's stock and its researched techs. DoUpgrade, DoCreate and
 * DoDismantle are the button handlers, and each does nothing while the popup is inactive.
 */
using System.Linq;
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using PathologicalGames;

public abstract class ItemPopupView : ItemPopupViewViewBase {
    public GameObject ListElementPrefab;
    public GameObject itemHolder;
    public Sprite DialogDismantle;

    public UILabel ItemName;
    public UILabel ItemDesctiption;
    
    public UITable ItemBaseStats;
    public UITable ItemBuffs;
    public UITable ItemSubStats;

    public UILabel InstalledMarker;

    public UI2DSprite Icon;
    public ResizerToWrap Resizer;

    public UITable PriceTable;
    public UILabel MetalPriceLabel;
    public UILabel CrystalsPriceLabel;
    public UILabel ArtifactsPriceLabel;

    public UIButton UpgradeButton;
    public UIButton CreateButton;
    public UIButton DismantleButton;

    public UI2DSprite Background;

    public bool ShowLevelUpValue;
    /// <summary>
    /// True only when the flag is set and the level lies in 0..MAX_WEAPON_LEVEL inclusive, so
    /// blueprints (negative level) and items above the maximum never show level-up values.
    /// </summary>
    public bool ShowLevelUpValueFinal {
        get {
            return ShowLevelUpValue && Item.Level >= 0 && Item.Level <= Consts.MAX_WEAPON_LEVEL;
        }
    }

    public override void AfterBind() {
        base.AfterBind();
        if (gameObject.activeInHierarchy) {
            Populate();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Populate();
    }


    public void Populate() {
        // Returns early only when NameKey is null while the object is active in the hierarchy.
        if (Item.NameKey == null && gameObject.activeInHierarchy) {
            return;
        }

        // Only UNCOMMON, RARE and LEGENDARY get a suffix, each an NGUI color-tagged localized
        // rarity name; every other rarity leaves the name bare.
        string rarityPrefix = string.Empty;
        if (Item.Rarity == Rarity.UNCOMMON) {
            rarityPrefix = " " + "[e7ffb5]"+Localization.Get("RARITY_"+Item.Rarity)+"[-]";
        } else if (Item.Rarity == Rarity.RARE) {
            rarityPrefix = " " + "[fff072]"+Localization.Get("RARITY_"+Item.Rarity)+"[-]";
        } else if (Item.Rarity == Rarity.LEGENDARY) {
            rarityPrefix = " " + "[ffd972]"+Localization.Get("RARITY_"+Item.Rarity)+"[-]";
        }

        ItemName.text = Localization.Get(Item.NameKey) + rarityPrefix;
        // Only support items flagged Global get an extra tagged line placed in front of the
        // description.
        bool global = (Item is SupportItemViewModel) && ((SupportItemViewModel)Item).Global;
        ItemDesctiption.text = (global ? "[fffea1]" + Localization.Get("TITLE_ITEM_GLOBAL") + "[-]\n" : String.Empty) + Localization.Get(Item.NameKeyDescr);

        if (ListElementPrefab != null) {
            // Clears the earlier rows first so that calling Populate again, after an upgrade for
            // example, does not duplicate them.
            ItemBaseStats.gameObject.RemoveEachChild();
            if (ItemBuffs != null) {
                ItemBuffs.gameObject.RemoveEachChild();
            }
            if (ItemSubStats != null) {
                ItemSubStats.gameObject.RemoveEachChild();
            }
            foreach (var stat in Item.Stats) {
                GameObject newObj = NGUITools.AddChild(ItemBaseStats.gameObject, ListElementPrefab);
                // Weapon accuracy rows never show the extra level-up value, even when
                // ShowLevelUpValueFinal is true.
                bool enableAdditional = !(Item is WeaponItemViewModel && stat.Type.Name == EffectType.ACCURACY) && ShowLevelUpValueFinal;
                newObj.GetComponent<ResourceItemPopulator>().PopulateEffect(stat, enableAdditional);
            }

            foreach (var influence in Item.Influence) {
                // When there is no ItemBuffs table, influence rows fall back into the base stats
                // table.
                GameObject newObj = NGUITools.AddChild(ItemBuffs != null ? ItemBuffs.gameObject : ItemBaseStats.gameObject, ListElementPrefab);
                bool enableAdditional = !(Item is WeaponItemViewModel && influence.Type.Name == EffectType.ACCURACY) && ShowLevelUpValueFinal;
                newObj.GetComponent<ResourceItemPopulator>().PopulateEffect(influence, enableAdditional);
            }

            FillSubStats();

            // Repositions only after every row has been added, so each table lays out its final
            // set of children.
            ItemBaseStats.Reposition();

            if (ItemBuffs != null) {
                ItemBuffs.Reposition();
            }
            if (ItemSubStats != null) {
                ItemSubStats.Reposition();
            }
        }
        
        if (Background != null) {
            Background.color = GetColor();
        }
        ShowAdditional();
    }

    /// <summary>
    /// Background tint hook; subclasses override it, and the default is grey.
    /// </summary>
    public virtual Color GetColor() {
        return Color.grey;
    }

    /// <summary>
    /// Empty hook that Populate calls after the stat and influence rows are built and before the
    /// tables are repositioned.
    /// </summary>
    public virtual void FillSubStats() {
        
    }

    public virtual void ShowAdditional() {
        if (InstalledMarker != null) {
            // The marker shows the name of the ship that owns the slot, and it is hidden when the
            // item is not installed.
            bool installed = Item.ParentShipSlot != null;
            InstalledMarker.gameObject.SetActive(installed);
            if (installed) {
                InstalledMarker.text = Item.ParentShipSlot.ParentShipHull.ParentShip.GetNameLocalized();
            }
        }

        if (Icon != null) {
            // Reads the icon from the WeaponStats component on the pool's registered prefab of
            // that name, not from a spawned instance.
            Icon.sprite2D = PoolManager.Pools["Items"].prefabs[Item.PrefabName].GetComponent<WeaponStats>().icon;
        }

        if (Resizer != null) {
            Resizer.WrapContent();
        }

        if (PriceTable != null) {
            // Above the maximum level there is nothing to price, so the price table and the
            // upgrade and create buttons are hidden.
            if (Item.Level > Consts.MAX_WEAPON_LEVEL) {
                PriceTable.gameObject.SetActive(false);
                UpgradeButton.gameObject.SetActive(false);
                CreateButton.gameObject.SetActive(false);
            } else {
                PriceTable.gameObject.SetActive(true);
                int metalPrice = Item.CalculateCraftingPrice(EffectType.METAL, Item.Level);
                int crystalsPrice = Item.CalculateCraftingPrice(EffectType.CRYSTALS, Item.Level);
                int artifactPrice = Item.CalculateCraftingPrice(EffectType.ARTIFACTS, Item.Level);

                float metal = Item.GetContainingFleet().Stats.GetStatValue(EffectType.METAL);
                float crystals = Item.GetContainingFleet().Stats.GetStatValue(EffectType.CRYSTALS);
                float artifacts = Item.GetContainingFleet().Stats.GetStatValue(EffectType.ARTIFACTS);

                // Negative fleet stock counts as zero; for example, with a price of 50 and metal
                // at -10, 50 <= Max(0, -10) = 0 is false, so the button is disabled, while a price
                // of 0 always passes.
                var hasEnoughMetal = metalPrice <= Mathf.Max(0, metal);
                var hasEnoughCrystals = crystalsPrice <= Mathf.Max(0, crystals);
                var hasEnoughArtifacts = artifactPrice <= Mathf.Max(0, artifacts);

                fillPriceLabel(MetalPriceLabel, metalPrice, hasEnoughMetal);
                fillPriceLabel(CrystalsPriceLabel, crystalsPrice, hasEnoughCrystals);
                fillPriceLabel(ArtifactsPriceLabel, artifactPrice, hasEnoughArtifacts);

                PriceTable.Reposition();

                if (Item.Level < 0) {
                    // Negative levels mark blueprints, so the name set earlier in Populate gets a
                    // bracketed prefix.
                    ItemName.text = "[" + Localization.Get("TITLE_BLUEPRINT") + "] " + ItemName.text;
                }

                if (UpgradeButton != null && CreateButton != null && DismantleButton != null) {
                    // Every button is hidden first, then only the ones that fit the level are
                    // shown again.
                    UpgradeButton.gameObject.SetActive(false);
                    DismantleButton.gameObject.SetActive(false);
                    CreateButton.gameObject.SetActive(false);
                    var notEnoughResources = (!hasEnoughMetal || !hasEnoughCrystals || !hasEnoughArtifacts);
                    if (Item.Level < 0) {
                        CreateButton.gameObject.SetActive(true);
                        CreateButton.isEnabled = !notEnoughResources;
                    } else if (Item.Level <= Consts.MAX_WEAPON_LEVEL) {
                        UpgradeButton.gameObject.SetActive(true);
                        UpgradeButton.isEnabled = !notEnoughResources;
                        DismantleButton.gameObject.SetActive(true);
                    } else {
                        UpgradeButton.gameObject.SetActive(true);
                        DismantleButton.gameObject.SetActive(true);
                        UpgradeButton.isEnabled = false;
                    }

                    // Gathers the item names of all researched techs in the fleet; a missing
                    // PrefabName disables upgrading and puts a red notice in front of the
                    // description, which overrides the enablement set above.
                    var researched = Item.GetContainingFleet().Techs.Where(tech => tech.IsResearched).SelectMany(tech => tech.Items).ToList();
                    if (!researched.Contains(Item.PrefabName)) {
                        UpgradeButton.isEnabled = false;
                        ItemDesctiption.text = "[ff0000]" + Localization.Get("TECH_NOT_RESEARCHED") + "[-]\n\n" + ItemDesctiption.text;
                    }
                }

            }
        }
    }


    /// <summary>
    /// A price of zero or less shows "-" and hides the label's parent row; the color depends only
    /// on hasEnough, not on the price.
    /// </summary>
    private void fillPriceLabel(UILabel label, int price, bool hasEnough) {
        if (price > 0) {
            label.transform.parent.gameObject.SetActive(true);
            label.text = string.Empty + price;
        } else {
            label.text = "-";
            label.transform.parent.gameObject.SetActive(false);
        }

        if (hasEnough) {
            label.color = GlobalColorsHolder.Instance.itemWarning;
        } else {
            label.color = GlobalColorsHolder.Instance.itemBad;
        }
    }


    public void DoUpgrade() {
        if (!gameObject.activeInHierarchy) {
            return;
        }
        // Repopulates after the level-up so that prices, stats and buttons reflect the new level.
        ExecuteLevelUp();
        Populate();
    }

    public void DoCreate() {
        if (!gameObject.activeInHierarchy) {
            return;
        }

        ExecuteConstructItem(Item.GetContainingFleet());
    }


    public void DoDismantle() {
        if (!gameObject.activeInHierarchy) {
            return;
        }

        // The item is captured when the dialog opens; the confirm callback still reads Item for
        // the slot and fleet lookups when it runs.
        var dismanteledItem = Item;
        // The dialog lists the metal, crystals and artifacts returned by dismantling.
        var effects = Item.GetDismantlePrice();

        DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("TITLE_ITEM_DISMANTLE"))
            .PopulateSubTitle(Localization.Get("SUBTITLE_ITEM_DISMANTLE"))
            .PopulateIcon(DialogDismantle)
            .AddItem(Item)
            .AddEffect(effects.GetStat(EffectType.METAL))
            .AddEffect(effects.GetStat(EffectType.CRYSTALS))
            .AddEffect(effects.GetStat(EffectType.ARTIFACTS))
            .SetPositiveAction("BUTTON_DISMANTLE", () => {

                // Deinstalls from the slot before the fleet dismantles the item, and skips this
                // when the item is not installed.
                if (Item.ParentShipSlot != null) {
                    var parentSlot = Item.ParentShipSlot;
                    parentSlot.Controller.ExecuteCommand(parentSlot.DeinstallItem);
                }

                var parentFleet = Item.GetContainingFleet();
                if (parentFleet != null) {
                    parentFleet.Controller.ExecuteCommand(parentFleet.DismantleItem, dismanteledItem);
                }


                // Hides the popup's item holder after dismantling and plays the destroy sound.
                itemHolder.SetActive(false);
                MasterAudio.PlaySoundAndForget("ItemDestroyed");
            })
            .FinalizeLayout();
    }
}
