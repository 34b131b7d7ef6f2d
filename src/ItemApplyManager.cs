/*
 * Shows an overlay for one target ship and lets the player aim their weapons at it. BindToShipView
 * links a target ship view with the player's current ship view model. It subscribes to the
 * target's Selected property, switching between an expanded layout (ShowSelected) and a compact
 * one (DeSelect). It also subscribes to each installed weapon's Target, so any retargeting
 * refreshes the outer ring and the power bar. AttackMode picks the subsystem to attack and
 * broadcasts that choice to child views. OnDisable disposes every subscription, and BindToShipView
 * calls it first so rebinding does not stack handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class ItemApplyManager : MonoBehaviour {

    #region Binding stuff

    public UI2DSprite CloseIcon;

    public UI2DSprite BaseRingOuter;

    public UI2DSprite BaseRingInner;

    public UI2DSprite BaseRingHuge;

    public UI2DSprite WeaponsLine;

    public UILabel WeaponsLabel;

    public UILabel ShipName;

    public UILabel ShipInfo;

    public UILabel SubsystemInfo;

    public UILabel EnergyPlayerLabel;

    public UI2DSprite PowerInfo;

    public UILabel HullInfo;

    public UILabel ShieldsInfo;

    public UILabel AttackedPowerInfo;

    public UIGrid BigItemsGrid;

    public UIGrid SmallItemsGrid;

    public GameObject SubSystems;

    public UIButton HullMode;

    public UIButton CommandMode;

    public UIButton WeaponsMode;

    public UIButton EngineMode;

    public UIButton ArmorMode;

    public UIButton ShieldsMode;

    [HideInInspector]
    public CommonShipView BindedShipView;

    [HideInInspector]
    public ShipViewModel CurrentShipView;
    #endregion

    /// <summary>
    /// Subscription to the bound ship's Selected property; OnDisable disposes it and sets it to
    /// null, so a second dispose is skipped.
    /// </summary>
    private IDisposable shipSelectionBinding;

    /// <summary>
    /// One subscription per weapon installed on the current ship, added in BindToShipView and
    /// cleared in OnDisable.
    /// </summary>
    private List<IDisposable> itemTargetsBindings = new List<IDisposable>();

    public void DeSelectShip()
    {
        // Clearing Selected fires the subscription made in BindToShipView, which then calls
        // DeSelect to collapse the overlay.
        this.BindedShipView.Ship.Selected = false;
    }

    public void ShowSelected() {
        this.CloseIcon.gameObject.SetActive(true);

        this.BaseRingInner.gameObject.SetActive(true);
        this.BaseRingHuge.gameObject.SetActive(true);

        this.WeaponsLine.gameObject.SetActive(true);
        this.WeaponsLabel.gameObject.SetActive(true);

        this.ShipName.gameObject.SetActive(true);
        this.ShipInfo.gameObject.SetActive(true);

        this.PowerInfo.gameObject.SetActive(true);
        this.EnergyPlayerLabel.gameObject.SetActive(true);

        // The subsystem targeting panel is shown only when the target belongs to a different fleet
        // than the current ship.
        this.SubSystems.SetActive(this.BindedShipView.Ship.ParentFleet != this.CurrentShipView.ParentFleet);

        this.HullInfo.gameObject.SetActive(true);
        this.ShieldsInfo.gameObject.SetActive(true);
        this.AttackedPowerInfo.gameObject.SetActive(true);

        // Expanded layout gives every big item its full size; SetDirty marks the widget so the new
        // size is redrawn.
        this.BigItemsGrid.transform.ForEachChild(child => {
                                                     var widget = child.GetComponent<UIWidget>();
                                                     widget.height = Consts.BIG_ITEM_SIZE;
                                                     widget.width = Consts.BIG_ITEM_SIZE;
                                                     widget.SetDirty();
                                                 });
        this.BigItemsGrid.cellHeight = Consts.BIG_ITEM_SIZE;
        // The cell width is 16 more than the item size, which leaves horizontal spacing between
        // big items.
        this.BigItemsGrid.cellWidth = Consts.BIG_ITEM_SIZE + 16;
        this.BigItemsGrid.Reposition();

        this.SmallItemsGrid.transform.ForEachChild(child => {
                                                       var widget = child.GetComponent<UIWidget>();
                                                       widget.height = Consts.STANDARD_ITEM_SIZE;
                                                       widget.width = Consts.STANDARD_ITEM_SIZE;
                                                       widget.SetDirty();
                                                   });
        // Small items keep STANDARD_ITEM_SIZE, but their cells are sized from BIG_ITEM_SIZE minus
        // 16.
        this.SmallItemsGrid.cellHeight = Consts.BIG_ITEM_SIZE - 16;
        this.SmallItemsGrid.cellWidth = Consts.BIG_ITEM_SIZE - 16;
        this.SmallItemsGrid.Reposition();

        this.UpdateWeaponDependantInfo();

        this.PopulateStats();
        // The grids were repositioned above; UpdateTables repositions them again a couple of
        // frames later.
        StartCoroutine(this.UpdateTables());
    }

    public void DeSelect() {
        this.CloseIcon.gameObject.SetActive(false);

        this.BaseRingInner.gameObject.SetActive(false);
        this.BaseRingHuge.gameObject.SetActive(false);

        this.WeaponsLine.gameObject.SetActive(false);
        this.WeaponsLabel.gameObject.SetActive(false);

        this.ShipName.gameObject.SetActive(false);
        this.ShipInfo.gameObject.SetActive(false);

        this.PowerInfo.gameObject.SetActive(false);
        this.EnergyPlayerLabel.gameObject.SetActive(false);

        this.HullInfo.gameObject.SetActive(false);
        this.ShieldsInfo.gameObject.SetActive(false);
        this.AttackedPowerInfo.gameObject.SetActive(false);

        this.SubSystems.SetActive(false);

        // Compact layout halves every size used in ShowSelected, including the spacing: 16 becomes
        // 8 on big cells.
        this.BigItemsGrid.transform.ForEachChild(child => {
                                                     var widget = child.GetComponent<UIWidget>();
                                                     widget.height = Consts.BIG_ITEM_SIZE / 2;
                                                     widget.width = Consts.BIG_ITEM_SIZE / 2;
                                                     widget.SetDirty();
                                                 });
        this.BigItemsGrid.cellHeight = Consts.BIG_ITEM_SIZE / 2;
        this.BigItemsGrid.cellWidth = Consts.BIG_ITEM_SIZE / 2 + 8;

        this.SmallItemsGrid.transform.ForEachChild(child => {
                                                       var widget = child.GetComponent<UIWidget>();
                                                       widget.height = Consts.STANDARD_ITEM_SIZE / 2;
                                                       widget.width = Consts.STANDARD_ITEM_SIZE / 2;
                                                       widget.SetDirty();
                                                   });
        // Compact small cells use half of BIG_ITEM_SIZE, not half of the small item size.
        this.SmallItemsGrid.cellHeight = Consts.BIG_ITEM_SIZE / 2;
        this.SmallItemsGrid.cellWidth = Consts.BIG_ITEM_SIZE / 2;
        this.UpdateWeaponDependantInfo();

        this.SmallItemsGrid.Reposition();
        this.BigItemsGrid.Reposition();

        // Unity cannot start a coroutine on an inactive object, so the delayed reposition is
        // skipped when the overlay is hidden.
        if (this.gameObject.activeInHierarchy)
            StartCoroutine(this.UpdateTables());
    }

    /// <summary>
    /// Waits two frames, then repositions both grids, so the layout is redone after the resized
    /// widgets have had frames to update.
    /// </summary>
    private IEnumerator UpdateTables() {
        yield return null;
        yield return null;
        this.SmallItemsGrid.Reposition();
        this.BigItemsGrid.Reposition();
    }

    /// <summary>
    /// Tints only the rings, weapons line and weapons label; the stat labels and power bar keep
    /// their own colors.
    /// </summary>
    public void SetColor(Color color) {
        this.BaseRingOuter.color = color;
        this.BaseRingInner.color = color;
        this.BaseRingHuge.color = color;
        this.WeaponsLine.color = color;
        this.WeaponsLabel.color = color;
    }

    /// <summary>
    /// Fills the hull, shield and power labels from the target's computed statuses as value/max.
    /// When max shield is 0 or less the shield label reads "-/-" instead, e.g. shield 0 and max 0
    /// gives the localized shield name followed by "-/-".
    /// </summary>
    public void PopulateStats() {
        var statuses = this.BindedShipView.Ship.ComputedStatuses;

        int hull = statuses.GetStatValueInt(EffectType.HULL);
        int max_hull = statuses.GetStatValueInt(EffectType.MAX_HULL);
        this.HullInfo.text = EffectDesc.Get(EffectType.HULL)
                                       .GetLocalizedName() + " " + hull + "/" + max_hull;

        int shield = statuses.GetStatValueInt(EffectType.SHIELD);
        int max_shield = statuses.GetStatValueInt(EffectType.MAX_SHIELD);
        this.ShieldsInfo.text = EffectDesc.Get(EffectType.SHIELD)
                                          .GetLocalizedName() + " " +
                                (max_shield > 0
                                     ? shield + "/" + max_shield
                                     : "-/-");

        int attackingPower = statuses.GetStatValueInt(EffectType.POWER);
        int max_attackingPower = statuses.GetStatValueInt(EffectType.MAX_POWER);
        this.AttackedPowerInfo.text = EffectDesc.Get(EffectType.POWER)
                                                .GetLocalizedName() + " " + attackingPower + "/" +
                                      max_attackingPower;
    }

    /// <summary>
    /// Order matters here: old subscriptions are dropped, references are stored, new subscriptions
    /// are made, then layout, attack mode and grids are refreshed from the current state.
    /// </summary>
    public void BindToShipView(CommonShipView targetShipView,
                               ShipViewModel currentShipView) {
        this.gameObject.transform.localScale = Vector3.one * 0.8f;

        // Called directly, not only as the Unity message, so subscriptions from an earlier binding
        // are disposed before new ones are added.
        this.OnDisable();

        // A dead target only hides the overlay; binding still completes, and the final coroutine
        // is skipped by the activeInHierarchy check.
        if (!targetShipView.Ship.IsAlive)
            this.gameObject.SetActive(false);

        this.BindedShipView = targetShipView;
        this.CurrentShipView = currentShipView;

        this.shipSelectionBinding = targetShipView.Ship.SelectedProperty
                                                  .Subscribe(x =>
                                                             {
                                                                 if (x) this.ShowSelected();
                                                                 else this.DeSelect();
                                                             });


        // The name and stats labels are set only when the ship's base has a NameKey; otherwise
        // they keep their previous text.
        if (this.BindedShipView.Ship.Base.NameKey != null) {
            this.ShipName.text = this.BindedShipView.Ship.GetNameLocalized();
            this.ShipInfo.text = this.BindedShipView.Ship.GetStatsLocalized();
        }

        // Each weapon of the current ship gets its own subscription, so retargeting any of them
        // recomputes the outer ring and the remaining power.
        currentShipView.GetAllInstalledWeapons()
                       .ForEach(item
                                    => this.itemTargetsBindings.Add(
                                                                    item.TargetProperty.Subscribe(
                                                                                                  _ =>
                                                                                                  this.UpdateWeaponDependantInfo())));

        this.UpdateWeaponDependantInfo();

        // Applies the layout for the current selection state explicitly, without waiting for a
        // later change on SelectedProperty.
        if (targetShipView.Ship.Selected) this.ShowSelected();
        else this.DeSelect();

        // Every bind resets the attack mode to hull, which also broadcasts HULL to the child
        // weapon views.
        this.AttackMode(EffectType.HULL);

        if (this.gameObject.activeInHierarchy)
            StartCoroutine(this.UpdateTables());
    }

    /// <summary>
    /// Disposes all subscriptions; after it runs, the field is null and the list is empty, so
    /// repeated calls do nothing more.
    /// </summary>
    void OnDisable() {
        if (this.shipSelectionBinding != null) {
            this.shipSelectionBinding.Dispose();
            this.shipSelectionBinding = null;
        }

        this.itemTargetsBindings.ForEach(item => item.Dispose());
        this.itemTargetsBindings.Clear();
    }

    public void UpdateWeaponDependantInfo() {
        // If either grid is gone, all subscriptions are dropped so weapon target changes stop
        // calling into this object.
        if (this.BigItemsGrid == null || this.SmallItemsGrid == null) {
            this.OnDisable();
            return;
        }

        // Without includeInactive, GetComponentsInChildren returns only active weapon views from
        // each grid.
        var bigItemViews = this.BigItemsGrid.GetComponentsInChildren<WeaponBattleItemView>();
        var smallItemViews = this.SmallItemsGrid.GetComponentsInChildren<WeaponBattleItemView>();


        // The outer ring shows when the target is selected, or when any weapon view in either grid
        // is aimed at this ship; Union drops duplicates.
        bool outerActive
            = this.BindedShipView.Ship.Selected
              || bigItemViews.Union(smallItemViews)
                       .Any(child => child.WeaponItem.Target == this.BindedShipView.Ship);
        this.BaseRingOuter.gameObject.SetActive(outerActive);

        // Sums POWER over weapon views that have any target, whatever ship they aim at. Example:
        // owner power 10, max 12, targeted weapons costing 3 and 4 give used 7, a fill of
        // (10-7)/12 = 0.25, and a label ending "3 / 12".
        float totalUsedPower = bigItemViews.Union(smallItemViews)
                                     .Where(child => child.WeaponItem.Target != null)
                                     .Sum(child => child.WeaponItem.Stats.GetStatValue(
                                                                                       EffectType
                                                                                           .POWER));

        var ownerPower = this.CurrentShipView.ComputedStatuses.GetStatValue(EffectType.POWER);
        var ownerMaxPower = this.CurrentShipView.ComputedStatuses.GetStatValue(EffectType.MAX_POWER);

        this.PowerInfo.fillAmount = (ownerPower - totalUsedPower) / ownerMaxPower;
        // CeilToInt rounds up, so 2.2 remaining power shows as 3.
        this.EnergyPlayerLabel.text = string.Empty
                                      + EffectDesc.Get(EffectType.POWER).GetLocalizedName()
                                      + " "
                                      + Mathf.CeilToInt(ownerPower - totalUsedPower)
                                      + " / "
                                      + Mathf.CeilToInt(ownerMaxPower);
    }

    public void ShowInfo()
    {
        this.BindedShipView.ShowStatusForShip();
    }

    /// <summary>
    /// The AttackMode* wrappers give parameterless entry points for the six mode buttons.
    /// </summary>
    public void AttackModeHull() {
        this.AttackMode(EffectType.HULL);
    }

    public void AttackModeCommand() {
        this.AttackMode(EffectType.SUB_COMMAND);
    }

    public void AttackModeArmor() {
        this.AttackMode(EffectType.SUB_ARMOR);
    }

    public void AttackModeShields() {
        this.AttackMode(EffectType.SUB_SHIELD);
    }

    public void AttackModeEngines() {
        this.AttackMode(EffectType.SUB_ENGINE);
    }

    public void AttackModeWeapons() {
        this.AttackMode(EffectType.SUB_WEAPONS);
    }

    /// <summary>
    /// Re-enables all six mode buttons, disables those whose subsystem is at 0 or below, then
    /// disables the chosen mode's button as well. It then fills the label, hides modes the ship
    /// lacks and broadcasts the choice.
    /// </summary>
    public void AttackMode(EffectType effect) {
        this.HullMode.isEnabled = true;
        this.CommandMode.isEnabled = true;
        this.WeaponsMode.isEnabled = true;
        this.EngineMode.isEnabled = true;
        this.ArmorMode.isEnabled = true;
        this.ShieldsMode.isEnabled = true;


        string enemySubsystems = string.Empty;

        var statuses = this.BindedShipView.Ship.ComputedStatuses;
        int subCommand = statuses.GetStatValueInt(EffectType.SUB_COMMAND);
        int subCommandMax = statuses.GetStatValueInt(EffectType.SUB_COMMAND_MAX);
        int subWeapons = statuses.GetStatValueInt(EffectType.SUB_WEAPONS);
        int subSubWeaponsMax = statuses.GetStatValueInt(EffectType.SUB_WEAPONS_MAX);
        int subEngine = statuses.GetStatValueInt(EffectType.SUB_ENGINE);
        int subEngineMax = statuses.GetStatValueInt(EffectType.SUB_ENGINE_MAX);
        int subArmor = statuses.GetStatValueInt(EffectType.SUB_ARMOR);
        int subArmorMax = statuses.GetStatValueInt(EffectType.SUB_ARMOR_MAX);
        int subShield = statuses.GetStatValueInt(EffectType.SUB_SHIELD);
        int subShieldMax = statuses.GetStatValueInt(EffectType.SUB_SHIELD_MAX);

        // Destroyed subsystems get a half-transparent red disabled tint; the chosen mode's button
        // is disabled without setting a color here.
        var red = new Color(1, 0, 0, 0.5f);
        if (subCommand <= 0) {
            this.CommandMode.disabledColor = red;
            this.CommandMode.isEnabled = false;
        }

        if (subWeapons <= 0) {
            this.WeaponsMode.disabledColor = red;
            this.WeaponsMode.isEnabled = false;
        }

        if (subEngine <= 0) {
            this.EngineMode.disabledColor = red;
            this.EngineMode.isEnabled = false;
        }

        if (subArmor <= 0) {
            this.ArmorMode.disabledColor = red;
            this.ArmorMode.isEnabled = false;
        }

        if (subShield <= 0) {
            this.ShieldsMode.disabledColor = red;
            this.ShieldsMode.isEnabled = false;
        }

        // HULL shows only its name; each subsystem shows "name value / max", e.g. SUB_ENGINE with
        // 3 of 5 gives the localized engine name followed by "3 / 5". Any other effect leaves the
        // label empty.
        switch (effect) {
            case EffectType.HULL:
                this.HullMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.HULL)
                                             .GetLocalizedName();
                break;
            case EffectType.SUB_COMMAND:
                this.CommandMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.SUB_COMMAND)
                                             .GetLocalizedName()
                                   + " "
                                   + subCommand
                                   + " / "
                                   + subCommandMax;
                break;
            case EffectType.SUB_WEAPONS:
                this.WeaponsMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.SUB_WEAPONS).GetLocalizedName()
                                   + " "
                                   + subWeapons
                                   + " / "
                                   + subSubWeaponsMax;
                break;
            case EffectType.SUB_ENGINE:
                this.EngineMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.SUB_ENGINE).GetLocalizedName()
                                   + " "
                                   + subEngine
                                   + " / "
                                   + subEngineMax;
                break;
            case EffectType.SUB_ARMOR:
                this.ArmorMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.SUB_ARMOR).GetLocalizedName()
                                   + " "
                                   + subArmor
                                   + " / "
                                   + subArmorMax;
                break;
            case EffectType.SUB_SHIELD:
                this.ShieldsMode.isEnabled = false;
                enemySubsystems += EffectDesc.Get(EffectType.SUB_SHIELD).GetLocalizedName()
                                   + " "
                                   + subShield
                                   + " / "
                                   + subShieldMax;
                break;
        }

        this.SubsystemInfo.text = enemySubsystems;

        // A button is hidden when the ship's maximum for that subsystem is 0 or less, whatever
        // mode is chosen.
        this.CommandMode.gameObject.SetActive(subCommandMax > 0);
        this.WeaponsMode.gameObject.SetActive(subSubWeaponsMax > 0);
        this.EngineMode.gameObject.SetActive(subEngineMax > 0);
        this.ArmorMode.gameObject.SetActive(subArmorMax > 0);
        this.ShieldsMode.gameObject.SetActive(subShieldMax > 0);

        // BroadcastMessage calls TargetForAttackIsSet on this object and its children, including
        // the weapon views in the grids. DontRequireReceiver keeps Unity from raising an error
        // when none of them handles it.
        this.BroadcastMessage("TargetForAttackIsSet",
                              effect,
                              SendMessageOptions.DontRequireReceiver);
    }
}
