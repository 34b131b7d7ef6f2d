/*
 * Drives a ship upgrade screen with three top-level modes: an info list of computed ship stats, an
 * equipment view of the ship's slots beside the fleet inventory (split into weapons and support
 * tabs), and a crafting screen handed off to FleetCraftingUiView. On enable it hides
 * PreviousElements and spawns a CommonShipView under ShipDetailsViewHolder. Whenever that ship
 * view reports itself visible, its camera anchors and slots holder are captured and the screen
 * drops into info mode. Mode switches set screenMode or equipmentMode first, and
 * PopulateActiveScreen then rebuilds the slot tables, inventory entries and info lists from
 * scratch; inventory and configuration changes feed back into these rebuilds, some deferred one
 * frame by coroutines. Drag handlers toggle slot visibility and colliders so only slots that can
 * receive the dragged item accept the drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UniRx;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Works on the bound Ship view model supplied by the base class, together with its ParentFleet
/// inventory and controller.
/// </summary>
public class ShipUpgradeUiView : ShipUpgradeUiViewViewBase
{
    /// <summary>
    /// Only INFO and EQUIPMENT fill content in PopulateActiveScreen; CRAFTING hides both holders
    /// and shows CraftingScreen instead.
    /// </summary>
    public enum Mode
    {
        INFO,
        EQUIPMENT,
        CRAFTING
    }

    /// <summary>
    /// Selects which slot type (WeaponSlotViewModel or ItemSlotViewModel) and which inventory item
    /// type (WeaponItemViewModel or SupportItemViewModel) are listed.
    /// </summary>
    public enum EquipmentMode
    {
        WEAPONS,
        SUPPORT
    }

    public UIButton InfoButton;
    public UIButton EquipmentButton;

    /// <summary>
    /// Icons for the formation dialog and the dismantle dialog respectively.
    /// </summary>
    public Sprite DialogStrategy;
    public Sprite DialogDismantle;

    /// <summary>
    /// ShipSubOptions and ScreenSwitcher are hidden while crafting is open, and OnBackClicked shows
    /// them again.
    /// </summary>
    public FleetCraftingUiView CraftingScreen;
    public GameObject ShipSubOptions;
    public GameObject ScreenSwitcher;

    public GameObject ShipDetailsViewHolder;

    /// <summary>
    /// UpgradeCamera is optional; when set, its SmoothTransformConstraint target is moved to the
    /// camera anchor that matches each mode.
    /// </summary>
    public Camera UpgradeCamera;
    public Camera UiCamera;

    public GameObject InfoHolder;
    public GameObject EquipmentHolder;

    /// <summary>
    /// Chosen by GetSlotPrefab according to the slot's view model type.
    /// </summary>
    public GameObject WeaponSlotPrefab;
    public GameObject SupportSlotPrefab;
    
    /// <summary>
    /// Chosen by GetInventorySlotPrefab according to the item's view model type.
    /// </summary>
    public GameObject WeaponInventorySlotPrefab;
    public GameObject SupportInventorySlotPrefab;

    /// <summary>
    /// A null InventoryGrid acts as a switch: slots are created without active colliders and the
    /// inventory list is never filled.
    /// </summary>
    public UIScrollView InventoryScrollView;
    public UITable InventoryGrid;

    /// <summary>
    /// The four tables group slots by size or kind; the bucket for each WeaponSize and
    /// SupportItemType is fixed in PopulateSlots.
    /// </summary>
    public UITable PrimarySlotsTable;
    public UITable SecondarySlotsTable;
    public UITable ThirdSlotsTable;
    public UITable FourthSlotsTable;
    public UIButton weaponButton;
    public UIButton supportButton;

    public UIScrollView InfoScrollView;

    public UILabel ShipName;

    public GameObject StatusCard;
    public GameObject ResourceInfoLine;

    /// <summary>
    /// Outer table holding the five section tables; it is repositioned after them in
    /// PopulateInfoList.
    /// </summary>
    public UITable AllInfosTable;
    public UITable BaseContentInfos;
    public UITable ArmorContentInfos;
    public UITable WeaponContentInfos;
    public UITable DynamicstContentInfos;
    public UITable StatusesContentInfos;

    /// <summary>
    /// Set by UpdateVisibilityState from the created ship view, and null while that view is missing
    /// or not visible.
    /// </summary>
    [HideInInspector]
    public Transform ShipSlotsHolder;
    
    [HideInInspector]
    public Transform TopDownCameraPosition;

    [HideInInspector]
    public Transform ShipOverviewDownCameraPosition;

    [HideInInspector]
    public Transform ShipOverviewInventoryCameraPosition;

    /// <summary>
    /// Both fields start at their first enum value, INFO and WEAPONS, until a Go*Mode method runs.
    /// </summary>
    private Mode screenMode;
    private EquipmentMode equipmentMode;

    private CommonShipView CreatedShip;

    /// <summary>
    /// Deactivated in OnEnable and reactivated in OnDisable, so whatever lies beneath this window
    /// is hidden while it is open.
    /// </summary>
    public List<GameObject> PreviousElements;

    /// <summary>
    /// Tracks the spawned inventory entries so a rebuild can destroy them and drags can switch
    /// their colliders; the slot tables are cleared through their children instead.
    /// </summary>
    private List<GameObject> inventoryItems = new List<GameObject>();
    /// <summary>
    /// Cached in Awake; it stays null when UpgradeCamera is unset, which is why every use is
    /// guarded by an UpgradeCamera check.
    /// </summary>
    private SmoothTransformConstraint UpgradeCameraTransformConstraint;

    public override void Awake()
    {
        base.Awake();

        if (this.UpgradeCamera != null)
            this.UpgradeCameraTransformConstraint = this.UpgradeCamera.GetComponent<SmoothTransformConstraint>();
    }

    /// <summary>
    /// Registers the change subscriptions through AddBinding so they share the binding's lifetime,
    /// and only when Ship and its fleet exist.
    /// </summary>
    public override void AfterBind()
    {
        base.AfterBind();

        // redraw slots in every change as they will show dependencies of installed items
        if (Ship != null && Ship.ParentFleet != null)
        {
            // inventory changed
            AddBinding(
                Ship.ParentFleet.Inventory.Subscribe(x =>
                {
                    // Inventory changes outside equipment mode are ignored here; the next
                    // PopulateActiveScreen shows the current inventory anyway.
                    if (screenMode == Mode.EQUIPMENT)
                        PopulateInventorySlots();
                })
            );

            // Header text depends on the ship's configuration, so it is refreshed on every
            // configuration change.
            AddBinding(
                Ship.ConfigurationChanged.Subscribe(_ => UpdateTopLabels())
            );
        }

        // If the object is already active when binding finishes, OnEnable runs again so the ship
        // view is built for the bound Ship; CreateShipView clears any earlier view first, so
        // nothing is duplicated.
        if (gameObject.activeInHierarchy)
            OnEnable();

        UpdateTopLabels();
    }

    /// <summary>
    /// Skipped entirely when the base has no NameKey.
    /// </summary>
    private void UpdateTopLabels()
    {
        if (null != Ship.Base.NameKey)
        {
            try
            {
                Color nameColor = default(Color);
                // The name is drawn in #ffd200; the stats suffix is wrapped in NGUI color markup,
                // where [498fad] switches color and [-] returns to the previous one.
                ColorUtility.TryParseHtmlString("#ffd200", out nameColor);
                ShipName.color = nameColor;
                ShipName.text = Ship.GetNameLocalized() + " [498fad]" + Ship.GetStatsLocalized() + "[-]";
            }
            catch (Exception e)
            {
                // Failures while building the label are only logged, so a localization problem
                // cannot abort binding.
                Debug.Log("Exception in top labels: " + e);
            }
        }
    }

    /// <summary>
    /// Hides the underlying elements before building the ship view.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        // disable object below the windows - current solution is extreme 
        if (PreviousElements != null && PreviousElements.Count > 0)
            PreviousElements.ForEach(element => element.gameObject.SetActive(false));

        CreateShipView();
    }

    /// <summary>
    /// Reverses OnEnable: restores the hidden elements and destroys the spawned ship view.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        
        // enable object below the windows - current solution is extreme 
        if (PreviousElements != null && PreviousElements.Count > 0)
            PreviousElements.ForEach(element => element.gameObject.SetActive(true));

        ClearShipView();
    }

    /// <summary>
    /// Errors are logged rather than rethrown, so OnDisable still finishes.
    /// </summary>
    public void ClearShipView()
    {
        try
        {
            if (CreatedShip != null)
                Destroy(CreatedShip.gameObject);
            if (ShipDetailsViewHolder != null)
                ShipDetailsViewHolder.SetActive(false);
            CreatedShip = null;
        }
        catch (Exception e)
        {
            Debug.LogError("Clearing ship view has failed: " + e);
        }
    }

    /// <summary>
    /// Replaces any existing ship view, so repeated calls leave only one instance under the holder.
    /// </summary>
    public void CreateShipView()
    {
        if (CreatedShip != null)
        {
            ClearShipView();
        }

        ShipDetailsViewHolder.SetActive(true);

        CommonShipView newShip = CreateView<CommonShipView>(Ship, ShipDetailsViewHolder.transform.position);
        newShip.transform.AttachToParent(ShipDetailsViewHolder.transform);
        // The subscription is disposed together with newShip, so it cannot outlive the view it
        // watches.
        newShip.GetVisibilityAsObservable()
            .Subscribe(visible => UpdateVisibilityState())
            .DisposeWith(newShip);
        CreatedShip = newShip;
        // Runs once immediately because the visibility subscription may not fire for the view's
        // current state.
        UpdateVisibilityState();
    }

    /// <summary>
    /// Each time the ship view becomes visible, the anchors are refreshed and the screen is forced
    /// back to info mode; when it is hidden, the anchors are cleared to null.
    /// </summary>
    public void UpdateVisibilityState()
    {
        if (CreatedShip != null && CreatedShip.GetVisibility())
        {
            TopDownCameraPosition = CreatedShip.GetTopDownCamera();
            ShipOverviewDownCameraPosition = CreatedShip.GetBattleCamera();
            ShipOverviewInventoryCameraPosition = CreatedShip.GetInventoryCamera();
            ShipSlotsHolder = CreatedShip.GetSlotsHolder();
            GoInfoMode();
        }
        else
        {
            TopDownCameraPosition = null;
            ShipOverviewDownCameraPosition = null;
            ShipOverviewInventoryCameraPosition = null;
            ShipSlotsHolder = null;
        }
    }

    /// <summary>
    /// Defers the rebuild by one frame; the coroutine is only started while the object is active,
    /// and any exception here is swallowed.
    /// </summary>
    public override void ConfigurationChangedExecuted()
    {
        try
        {
            base.ConfigurationChangedExecuted();
            
            if (this.gameObject != null && gameObject.activeInHierarchy)
                StartCoroutine(DelayedConfigurationChangedExecuted());
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Activity is checked again after the frame because the screen may have been closed in the
    /// meantime.
    /// </summary>
    public IEnumerator DelayedConfigurationChangedExecuted()
    {
        yield return null;
        if (gameObject.activeInHierarchy)
            PopulateActiveScreen();
    }

    /// <summary>
    /// In crafting mode, Back returns to the equipment weapons tab and restores the hidden
    /// controls; otherwise it deactivates the whole screen, which runs OnDisable.
    /// </summary>
    public void OnBackClicked()
    {
        if (screenMode == Mode.CRAFTING)
        {
            GoEquipmentMode();
            CraftingScreen.gameObject.SetActive(false);

            ShipSubOptions.SetActive(true);
            ScreenSwitcher.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }

    /// <summary>
    /// The button of the current mode is disabled, and the other one is enabled to switch.
    /// </summary>
    public void GoInfoMode()
    {
        screenMode = Mode.INFO;
        InfoButton.isEnabled = false;
        EquipmentButton.isEnabled = true;
        if (UpgradeCamera != null)
            UpgradeCameraTransformConstraint.target = ShipOverviewDownCameraPosition;

        // reset stats
        PopulateActiveScreen();
    }

    /// <summary>
    /// Always reopens on the weapons tab; GoEquipmentWeaponMode performs the rebuild.
    /// </summary>
    public void GoEquipmentMode()
    {
        screenMode = Mode.EQUIPMENT;
        InfoButton.isEnabled = true;
        EquipmentButton.isEnabled = false;
        if (UpgradeCamera != null)
            UpgradeCameraTransformConstraint.target = ShipOverviewInventoryCameraPosition;

        GoEquipmentWeaponMode();
    }

    /// <summary>
    /// Does not call PopulateActiveScreen; it hides the holders directly and sets ShipFilter before
    /// activating the crafting screen so the screen opens filtered to this ship.
    /// </summary>
    public void GoCraftingMode()
    {
        screenMode = Mode.CRAFTING;

        if (UpgradeCamera != null)
            UpgradeCameraTransformConstraint.target = ShipOverviewInventoryCameraPosition;

        InfoHolder.SetActive(false);
        EquipmentHolder.SetActive(false);

        ShipSubOptions.SetActive(false);

        ScreenSwitcher.SetActive(false);

        CraftingScreen.ShipFilter = Ship;
        CraftingScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// The button children of the active tab are hidden and those of the other tab are shown, so
    /// the two tabs mirror each other.
    /// </summary>
    public void GoEquipmentWeaponMode()
    {
        equipmentMode = EquipmentMode.WEAPONS;
        PopulateActiveScreen();
        weaponButton.isEnabled = false;
        supportButton.isEnabled = true;

        weaponButton.transform.ForEachChild(child => child.gameObject.SetActive(false));
        supportButton.transform.ForEachChild(child => child.gameObject.SetActive(true));
    }

    public void GoEquipmentSupportMode()
    {
        equipmentMode = EquipmentMode.SUPPORT;
        PopulateActiveScreen();
        supportButton.isEnabled = false;
        weaponButton.isEnabled = true;

        weaponButton.transform.ForEachChild(child => child.gameObject.SetActive(true));
        supportButton.transform.ForEachChild(child => child.gameObject.SetActive(false));
    }

    /// <summary>
    /// Always clears all four slot tables and the inventory entries, whatever the mode, then shows
    /// only the holder that belongs to screenMode.
    /// </summary>
    public void PopulateActiveScreen()
    {
        PrimarySlotsTable.gameObject.RemoveEachChild();
        SecondarySlotsTable.gameObject.RemoveEachChild();
        ThirdSlotsTable.gameObject.RemoveEachChild();
        FourthSlotsTable.gameObject.RemoveEachChild();

        inventoryItems.DestroyGameOjects();
        inventoryItems.Clear();

        // Null holders are skipped when hiding, but the switch below activates its holder without
        // that check.
        new[] { InfoHolder, EquipmentHolder }.Where(x => x != null).ForEach(x => x.SetActive(false));

        switch (screenMode)
        {
            case Mode.INFO:
                InfoHolder.SetActive(true);
                PopulateInfoList();
                break;
            case Mode.EQUIPMENT:
                EquipmentHolder.SetActive(true);

                PopulateSlots();
                PopulateInventorySlots();
                break;
            case Mode.CRAFTING:
                break;
        }
    }

    /// <summary>
    /// The button for the formation already in use gets a null delegate; the delegates name methods
    /// by string, so renaming SetFormationWeapons, SetFormationBalanced or SetFormationDefense
    /// breaks these buttons without a compile error.
    /// </summary>
    public void ShowFormationMenu()
    {
        var dialog = DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("DIALOG_SET_FORMATION"))
            .PopulateIcon(DialogStrategy)
            .PopulateSubTitle(Ship.GetNameLocalized())
            .AddText(Localization.Get("FORMATION_WEAPONS_DESC"))
            .AddInsideButton("FORMATION_WEAPONS", 
                        Ship.PowerMode != PowerMode.WEAPONS 
                        ? new EventDelegate(this, "SetFormationWeapons") 
                        : null
                    )
            .AddText(Localization.Get("FORMATION_BALANCE_DESC"))
            .AddInsideButton("FORMATION_BALANCE", 
                        Ship.PowerMode != PowerMode.BALANCED 
                        ? new EventDelegate(this, "SetFormationBalanced") 
                        : null
                    )
            .AddText(Localization.Get("FORMATION_DEFENSE_DESC"))
            .AddInsideButton("FORMATION_DEFENSE", 
                        Ship.PowerMode != PowerMode.DEFENSE 
                        ? new EventDelegate(this, "SetFormationDefense") 
                        : null
                    );

        dialog.FinalizeLayout();
    }

    /// <summary>
    /// Shows the metal, crystals and artifacts parts of the dismantle price; the other entries in
    /// the price list are not displayed.
    /// </summary>
    public void DismantleMenu()
    {
        List<ItemEffect> price = Ship.Base.GetDismantlePrice();

        DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("TITLE_SHIP_DISMANTLE"))
            .PopulateIcon(DialogDismantle)
            .PopulateSubTitle(Localization.Get("SUBTITLE_SHIP_DISMANTLE"))

                .AddEffect(price.GetStat(EffectType.METAL))
            .AddEffect(price.GetStat(EffectType.CRYSTALS))
            .AddEffect(price.GetStat(EffectType.ARTIFACTS))

            .SetPositiveAction("BUTTON_DISMANTLE", () =>
            {
                // The dismantle runs as a command through the fleet controller, then the screen
                // backs out and a sound plays.
                Ship.ParentFleet.Controller.ExecuteCommand(Ship.ParentFleet.DismantleShip, Ship);
                OnBackClicked();
                MasterAudio.PlaySoundAndForget("ItemDestroyed");
            })

            .FinalizeLayout();
    }

    /// <summary>
    /// Sets the mode on the model, forces the controller to apply it, and rebuilds one frame later;
    /// the delayed method rebuilds the whole active screen, not just the info list.
    /// </summary>
    public void SetFormationWeapons()
    {
        Ship.PowerMode = PowerMode.WEAPONS;
        ((ShipController)Ship.Controller).ForceChangePowerMode(Ship);

        StartCoroutine(DelayedInfoListPopulation());
    }

    public void SetFormationBalanced()
    {
        Ship.PowerMode = PowerMode.BALANCED;
        ((ShipController)Ship.Controller).ForceChangePowerMode(Ship);

        StartCoroutine(DelayedInfoListPopulation());
    }

    public void SetFormationDefense()
    {
        Ship.PowerMode = PowerMode.DEFENSE;
        ((ShipController)Ship.Controller).ForceChangePowerMode(Ship);

        StartCoroutine(DelayedInfoListPopulation());
    }

    public IEnumerator DelayedInfoListPopulation()
    {
        yield return null;
        PopulateActiveScreen();
    }

    /// <summary>
    /// Clears all five sections and refills them; a limit of -1 in AddStat means the stat has no
    /// maximum, and such stats are hidden while their power is zero or below.
    /// </summary>
    private void PopulateInfoList()
    {
        BaseContentInfos.gameObject.RemoveEachChild();
        WeaponContentInfos.gameObject.RemoveEachChild();
        ArmorContentInfos.gameObject.RemoveEachChild();
        DynamicstContentInfos.gameObject.RemoveEachChild();
        StatusesContentInfos.gameObject.RemoveEachChild();

        var mass = Ship.ComputedStatuses.GetStat(EffectType.MASS);
        var maxMass = Ship.ComputedStatuses.GetStat(EffectType.MAX_MASS);
        // A non-negative maximum keeps the line visible even at zero, so 0 of 100 mass is shown,
        // while zero morale with a limit of -1 is omitted.
        AddStat(BaseContentInfos, mass, maxMass.Power);

        var shipMorale = Ship.ComputedStatuses.GetStat(EffectType.MORALE);
        AddStat(BaseContentInfos, shipMorale, -1);

        var shipMoraleGain = Ship.ComputedStatuses.GetStat(EffectType.MORALE_GAIN);
        AddStat(BaseContentInfos, shipMoraleGain, -1);

        // fuel
        var fuel = Ship.ComputedStatuses.GetStat(EffectType.FUEL);
        var maxFuel = Ship.ComputedStatuses.GetStat(EffectType.MAX_FUEL);
        AddStat(BaseContentInfos, fuel, maxFuel.Power);
        // fuel regen
        var fuelRegen = Ship.ComputedStatuses.GetStat(EffectType.FUEL_CONSUMPTION);
        // Whole ticks of fuel left at the current consumption, rounded down, e.g. 25 fuel at 10
        // per tick gives 2. Consumption of zero skips the division and no estimate is shown; when
        // consumption is negative the label shows "restoring" instead and this value is not shown.
        int nHowManyTicksUntilEmptied = fuelRegen.Power != 0 ? Mathf.FloorToInt(fuel.Power/fuelRegen.Power) : 0;

        // The fuel consumption line is added directly rather than through AddStat, so it appears
        // even when consumption is zero or negative.
        GameObject statLine = NGUITools.AddChild(BaseContentInfos.gameObject, ResourceInfoLine);
        ResourceItemPopulator populator = statLine.GetComponent<ResourceItemPopulator>();
        populator.PopulateEffect(fuelRegen, -1, fuelRegen.Power < 0 ? " " + Localization.Get("LABEL_RESTORING") : fuelRegen.Power == 0 ? "" : " (" + nHowManyTicksUntilEmptied + Localization.Get("LABEL_DAYS") + ")");


        // probes
        var probes = Ship.ComputedStatuses.GetStat(EffectType.PROBES);
        var maxProbes = Ship.ComputedStatuses.GetStat(EffectType.MAX_PROBES);
        AddStat(BaseContentInfos, probes, maxProbes.Power);
        // troopers
        var troopers = Ship.ComputedStatuses.GetStat(EffectType.TROOPERS);
        var maxTroopers = Ship.ComputedStatuses.GetStat(EffectType.MAX_TROOPERS);
        AddStat(BaseContentInfos, troopers, maxTroopers.Power);

        // systems
        var systemArmor = Ship.ComputedStatuses.GetStat(EffectType.SUB_ARMOR);
        var systemArmorMax = Ship.ComputedStatuses.GetStat(EffectType.SUB_ARMOR_MAX);
        AddStat(BaseContentInfos, systemArmor, systemArmorMax.Power);

        var systemEngine = Ship.ComputedStatuses.GetStat(EffectType.SUB_ENGINE);
        var systemEngineMax = Ship.ComputedStatuses.GetStat(EffectType.SUB_ENGINE_MAX);
        AddStat(BaseContentInfos, systemEngine, systemEngineMax.Power);

        var systemCommand = Ship.ComputedStatuses.GetStat(EffectType.SUB_COMMAND);
        var systemCommandMax = Ship.ComputedStatuses.GetStat(EffectType.SUB_COMMAND_MAX);
        AddStat(BaseContentInfos, systemCommand, systemCommandMax.Power);

        var systemShield = Ship.ComputedStatuses.GetStat(EffectType.SUB_SHIELD);
        var systemShieldMax = Ship.ComputedStatuses.GetStat(EffectType.SUB_SHIELD_MAX);
        AddStat(BaseContentInfos, systemShield, systemShieldMax.Power);

        var systemWeapons = Ship.ComputedStatuses.GetStat(EffectType.SUB_WEAPONS);
        var systemWeaponsMax = Ship.ComputedStatuses.GetStat(EffectType.SUB_WEAPONS_MAX);
        AddStat(BaseContentInfos, systemWeapons, systemWeaponsMax.Power);

        // Weapon system
        var power = Ship.ComputedStatuses.GetStat(EffectType.POWER);
        var maxPower = Ship.ComputedStatuses.GetStat(EffectType.MAX_POWER);
        AddStat(WeaponContentInfos, power, maxPower.Power);

        var powerRegen = Ship.ComputedStatuses.GetStat(EffectType.POWER_GEN);
        AddStat(WeaponContentInfos, powerRegen, -1);

        // Projectile damage sums are rounded up, so 12.2 shows as 13, and a total of zero is left
        // out by the overload.
        AddStat(WeaponContentInfos, EffectType.KINETIC, Mathf.CeilToInt(Ship.CalculateProjectileEffectSummary(EffectType.KINETIC)));
        AddStat(WeaponContentInfos, EffectType.EXPLOSIVE, Mathf.CeilToInt(Ship.CalculateProjectileEffectSummary(EffectType.EXPLOSIVE)));
        AddStat(WeaponContentInfos, EffectType.PLASM, Mathf.CeilToInt(Ship.CalculateProjectileEffectSummary(EffectType.PLASM)));
        AddStat(WeaponContentInfos, EffectType.LASER, Mathf.CeilToInt(Ship.CalculateProjectileEffectSummary(EffectType.LASER)));

        // defence system
        var hullStat = Ship.ComputedStatuses.GetStat(EffectType.HULL);
        var hullMaxStat = Ship.ComputedStatuses.GetStat(EffectType.MAX_HULL);
        AddStat(ArmorContentInfos, hullStat, hullMaxStat.Power);
        var hullRegenStat = Ship.ComputedStatuses.GetStat(EffectType.HULL_GAIN);
        AddStat(ArmorContentInfos, hullRegenStat, -1);

        var shieldStat = Ship.ComputedStatuses.GetStat(EffectType.SHIELD);
        var shieldMaxStat = Ship.ComputedStatuses.GetStat(EffectType.MAX_SHIELD);
        AddStat(ArmorContentInfos, shieldStat, shieldMaxStat.Power);
        var shieldRegenStat = Ship.ComputedStatuses.GetStat(EffectType.SHIELD_GAIN);
        AddStat(ArmorContentInfos, shieldRegenStat, -1);

        var armorBase = Ship.ComputedStatuses.GetStat(EffectType.ARMOR_BASE);
        AddStat(ArmorContentInfos, armorBase, -1);
        var armorKinetic = Ship.ComputedStatuses.GetStat(EffectType.ARMOR_KINETIC);
        AddStat(ArmorContentInfos, armorKinetic, -1);
        var armorPlasm = Ship.ComputedStatuses.GetStat(EffectType.ARMOR_PLASM);
        AddStat(ArmorContentInfos, armorPlasm, -1);
        var armorExplosive = Ship.ComputedStatuses.GetStat(EffectType.ARMOR_EXPLOSIVE);
        AddStat(ArmorContentInfos, armorExplosive, -1);

        //move system
        var speed = Ship.ComputedStatuses.GetStat(EffectType.SPEED);
        AddStat(DynamicstContentInfos, speed, -1);
        var evasion = Ship.ComputedStatuses.GetStat(EffectType.EVASION);
        AddStat(DynamicstContentInfos, evasion, -1);
        var reaction = Ship.ComputedStatuses.GetStat(EffectType.REACTION);
        AddStat(DynamicstContentInfos, reaction, -1);
        var accuracy = Ship.ComputedStatuses.GetStat(EffectType.ACCURACY);
        AddStat(DynamicstContentInfos, accuracy, -1);

        // Each status on the ship gets its own card in the statuses section.
        Ship.GetAllStatuses().ForEach(status =>
        {
            StatusUiView view = (StatusUiView)InstantiateView(StatusCard, status);
            view.transform.AttachToNguiParent(StatusesContentInfos.transform);
        });

        // Inner tables are repositioned before AllInfosTable because the outer layout depends on
        // their new sizes; wrapper resizers and the scroll reset run last.
        this.BaseContentInfos.Reposition();
        this.WeaponContentInfos.Reposition();
        this.ArmorContentInfos.Reposition();
        this.DynamicstContentInfos.Reposition();
        this.StatusesContentInfos.Reposition();
        this.AllInfosTable.Reposition();
        this.InfoScrollView.GetComponentsInChildren<ResizerToWrap>().ForEach(x => x.WrapContent());
        this.InfoScrollView.ResetPosition();
    }
    
    /// <summary>
    /// Hides a line only when both the power is zero or less and there is no maximum (a negative
    /// limit).
    /// </summary>
    private void AddStat(UITable holder, ItemEffect effect, float valueLimit, string additionalString="")
    {
        if (effect.Power <= 0 && valueLimit < 0)
            return;

        GameObject statLine = NGUITools.AddChild(holder.gameObject, ResourceInfoLine);
        ResourceItemPopulator populator = statLine.GetComponent<ResourceItemPopulator>();
        populator.PopulateEffect(effect, valueLimit, additionalString);
    }

    /// <summary>
    /// Used for computed values that have no ItemEffect; zero or negative values produce no line.
    /// </summary>
    private void AddStat(UITable holder, EffectType type, float value)
    {
        if (value <= 0)
            return;

        GameObject statLine = NGUITools.AddChild(holder.gameObject, ResourceInfoLine);
        ResourceItemPopulator populator = statLine.GetComponent<ResourceItemPopulator>();
        populator.PopulateEffect(type, value);
    }

    /// <summary>
    /// Lists only the slots of the current tab, sorts each into one of the four tables, and
    /// repositions all four tables at the end.
    /// </summary>
    private void PopulateSlots()
    {
        Ship.Base.Slots.Where(slot => (equipmentMode == EquipmentMode.WEAPONS && slot is WeaponSlotViewModel)
                                      || (equipmentMode == EquipmentMode.SUPPORT && slot is ItemSlotViewModel)).ForEach(slot =>
        {
            string slotName = slot.Name;
            ShipSlotUiView newSlot = (ShipSlotUiView)InstantiateView(GetSlotPrefab(slot), slot);
            newSlot.name = slotName + "_Slot";

            // disable if it is not the equipment screen
            if (InventoryGrid == null)
                newSlot.GetComponent<Collider>().enabled = false;

            if (slot is WeaponSlotViewModel)
            {
                WeaponSlotViewModel weaponSlot = (WeaponSlotViewModel)slot;
                // Cannons and torpedoes go to Primary, turrets to Secondary, machine guns to
                // Third, rockets to Fourth; any other size throws and stops the remaining slots
                // from being placed.
                switch (weaponSlot.WeaponSize)
                {
                    case WeaponSize.MACHINEGUN:
                        newSlot.gameObject.AttachToNguiParent(ThirdSlotsTable.gameObject);
                        break;
                    case WeaponSize.TURRET:
                        newSlot.gameObject.AttachToNguiParent(SecondarySlotsTable.gameObject);
                        break;
                    case WeaponSize.CANNON:
                        newSlot.gameObject.AttachToNguiParent(PrimarySlotsTable.gameObject);
                        break;
                    case WeaponSize.ROCKET:
                        newSlot.gameObject.AttachToNguiParent(FourthSlotsTable.gameObject);
                        break;
                    case WeaponSize.TORPEDO:
                        newSlot.gameObject.AttachToNguiParent(PrimarySlotsTable.gameObject);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (slot is ItemSlotViewModel)
            {
                ItemSlotViewModel itemSlot = (ItemSlotViewModel)slot;
                // Crew goes to Primary, shield to Secondary, engine to Third, simple to Fourth;
                // any other type throws.
                switch (itemSlot.Type)
                {
                    case SupportItemType.SIMPLE:
                        newSlot.gameObject.AttachToNguiParent(FourthSlotsTable.gameObject);
                        break;
                    case SupportItemType.ENGINE:
                        newSlot.gameObject.AttachToNguiParent(ThirdSlotsTable.gameObject);
                        break;
                    case SupportItemType.SHIELD:
                        newSlot.gameObject.AttachToNguiParent(SecondarySlotsTable.gameObject);
                        break;
                    case SupportItemType.CREW:
                        newSlot.gameObject.AttachToNguiParent(PrimarySlotsTable.gameObject);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        });
        PrimarySlotsTable.Reposition();
        SecondarySlotsTable.Reposition();
        ThirdSlotsTable.Reposition();
        FourthSlotsTable.Reposition();
    }

    /// <summary>
    /// Rebuilds the inventory entries for the current tab from the fleet inventory, skipping items
    /// with a level below zero.
    /// </summary>
    private void PopulateInventorySlots()
    {
        // disable if it is not the equipment screen
        if (InventoryGrid == null)
            return;

        inventoryItems.DestroyGameOjects();
        inventoryItems.Clear();

        Ship.ParentFleet.Inventory.Where(item => (equipmentMode == EquipmentMode.WEAPONS && item is WeaponItemViewModel)
                                                 || (equipmentMode == EquipmentMode.SUPPORT && item is SupportItemViewModel))
                .Where(item => item.Level >= 0)
                .ForEach(item =>
                {
                    InventoryItemView newSlot = (InventoryItemView)InstantiateView(GetInventorySlotPrefab(item), item);
                    // The name carries the sort key: "0" when the ship has a slot that fits the
                    // item, otherwise "1", followed by the order number padded to 15 digits. For
                    // example, a fitting item with order 42 gives "0000000000000042_" plus its
                    // NameKey; string order then matches numeric order for non-negative numbers of
                    // up to 15 digits.
                    newSlot.name = ((!HasSlotForItem(item) ? "1" : "0") + item.GetOrderNumber().ToString("D15")) + "_" + item.NameKey + "_Item";
                    newSlot.transform.AttachToNguiParent(InventoryGrid.transform);
                    inventoryItems.Add(newSlot.gameObject);
                });
        // The scroll position is reset now and again one frame later, after the layout has
        // settled; the coroutine needs the object to be active.
        InventoryGrid.Reposition();
        InventoryScrollView.ResetPosition();
        if (gameObject.activeInHierarchy)
            StartCoroutine(ResetInventoryView());
    }

    public IEnumerator ResetInventoryView()
    {
        yield return null;
        InventoryScrollView.ResetPosition();
    }

    /// <summary>
    /// Weapons match on WeaponSize and every other item is treated as a support item matched on its
    /// Type; true if at least one slot of the ship fits.
    /// </summary>
    public bool HasSlotForItem(ItemViewModel item)
    {
        if (item is WeaponItemViewModel)
        {
            var weapon = item as WeaponItemViewModel;
            return Ship.Base.Slots.OfType<WeaponSlotViewModel>().Any(slot => slot.WeaponSize == weapon.size);
        }
        else
        {
            var support = item as SupportItemViewModel;
            return Ship.Base.Slots.OfType<ItemSlotViewModel>().Any(slot => slot.Type == support.Type);
        }
    }

    /// <summary>
    /// While dragging, each slot is shown only if it can receive the item, and inventory colliders
    /// are turned off so the drop cannot land back in the list.
    /// </summary>
    public void OnDragStarted(SlotItemView item)
    {
        PrimarySlotsTable.transform.ForEachChild(child => DisableOnDrag(child, item));
        SecondarySlotsTable.transform.ForEachChild(child => DisableOnDrag(child, item));
        ThirdSlotsTable.transform.ForEachChild(child => DisableOnDrag(child, item));
        FourthSlotsTable.transform.ForEachChild(child => DisableOnDrag(child, item));

        inventoryItems.Select(slot => slot.GetComponent<InventoryItemView>()).ForEach(slot =>
        {
            slot.GetComponent<Collider>().enabled = false;
            slot.GetComponentsInChildren<Collider>().ForEach(slotInnerCollider => slotInnerCollider.enabled = false);
        });
    }

    /// <summary>
    /// The slot's own collider is enabled and its children's colliders disabled, so the whole slot
    /// area catches the drop.
    /// </summary>
    private void DisableOnDrag(Transform child, SlotItemView item)
    {
        ShipSlotUiView slot = child.GetComponent<ShipSlotUiView>();
        slot.gameObject.SetActive(slot.CanReceive(item));
        slot.GetComponent<Collider>().enabled = true;
        slot.GetComponent<UIWidget>().ResizeCollider();
            // due to change of widget size, the collider is not correctly resized, resize another time
        slot.gameObject.ForEachChild(slotChild => slotChild.GetComponent<Collider>().enabled = false);
    }

    /// <summary>
    /// Reverses OnDragStarted: every slot is shown again and the inventory becomes interactive.
    /// </summary>
    public void OnDragFinished(SlotItemView item)
    {
        PrimarySlotsTable.transform.ForEachChild(child => EnableAfterDrag(child));
        SecondarySlotsTable.transform.ForEachChild(child => EnableAfterDrag(child));
        ThirdSlotsTable.transform.ForEachChild(child => EnableAfterDrag(child));
        FourthSlotsTable.transform.ForEachChild(child => EnableAfterDrag(child));

        inventoryItems.Select(slot => slot.GetComponent<InventoryItemView>()).ForEach(slot =>
        {
            slot.GetComponent<Collider>().enabled = true;
            slot.GetComponentsInChildren<Collider>().ForEach(slotInnerCollider => slotInnerCollider.enabled = true);
        });
    }

    /// <summary>
    /// Hands input back to the slot's children, which is the normal idle state of a slot.
    /// </summary>
    private void EnableAfterDrag(Transform child)
    {
        ShipSlotUiView slot = child.GetComponent<ShipSlotUiView>();
        slot.gameObject.SetActive(true);
        slot.GetComponent<Collider>().enabled = false;
        slot.gameObject.ForEachChild(slotChild => slotChild.GetComponent<Collider>().enabled = true);
    }

    /// <summary>
    /// Throws for any slot view model other than the two known types.
    /// </summary>
    private GameObject GetSlotPrefab(ShipSlotViewModel slot)
    {
        if (slot is WeaponSlotViewModel) return WeaponSlotPrefab;
        if (slot is ItemSlotViewModel) return SupportSlotPrefab;
        throw new Exception("Unknown slot type " + slot);
    }

    /// <summary>
    /// Throws for any item view model other than the two known types.
    /// </summary>
    private GameObject GetInventorySlotPrefab(ItemViewModel item)
    {
        if (item is WeaponItemViewModel) return WeaponInventorySlotPrefab;
        if (item is SupportItemViewModel) return SupportInventorySlotPrefab;
        throw new Exception("Unknown item type " + item);
    }
}
