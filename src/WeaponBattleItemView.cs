/*
 * Button view for one weapon in a ship's overlay grid, where CreatedAtShip is the ship that
 * overlay belongs to. A click aims the weapon at that ship with the subsystem last broadcast to
 * TargetForAttackIsSet, and a second click clears the target. UpdateLook picks a background and
 * lock icons from the weapon's target, the current selection, and power and range checks.
 * AfterBind sets the icon from a pooled prefab and fills the level and rarity labels.
 */
using System.Linq;
using UnityEngine;

public class WeaponBattleItemView : WeaponBattleItemViewViewBase {
    public UI2DSprite Background;

    public UI2DSprite BackgroundEmpty;

    public UI2DSprite BackgroundFilled;

    public UI2DSprite Foreground;

    public UI2DSprite EnergyLock;

    public UI2DSprite DistanceLock;

    public UILabel ItemLevelLabel;

    public UILabel ItemRarityLabel;
    
    public SelectionView SelectionView;

    public BattleRootView BattleRootView;

    public BattleShipUiView BattleShipUiView;
    
    /// <summary>
    /// The ship that clicks aim at; every targeting check compares WeaponItem.Target against it.
    /// </summary>
    public ShipViewModel CreatedAtShip;

    private UIButton button;
    /// <summary>
    /// Last subsystem broadcast by the overlay; it holds the enum's default value until the first
    /// broadcast arrives.
    /// </summary>
    private EffectType CurrentTarget;

    public override void Awake() {
        base.Awake();
        // Cached so UpdateLook can enable or disable clicking.
        this.button = this.GetComponent<UIButton>();
    }

    public void OnTooltip()
    {
        TooltipShower.ShowTooltipRuntime(Localization.Get(this.Item.NameKey), Localization.Get(this.Item.NameKeyDescr));
    }
    public override void OnEnable() {
        base.OnEnable();
        // Replays the weapon's current target through TargetChanged each time the view is enabled.
        this.TargetChanged(this.WeaponItem.Target);
    }
    /// <summary>
    /// Receives the overlay's broadcast and always stores the choice. The weapon's SubsystemTarget
    /// changes only when the weapon is already aimed at this ship; otherwise the choice waits for
    /// the next click.
    /// </summary>
    public void TargetForAttackIsSet(EffectType effectType)
    {
        this.CurrentTarget = effectType;
        if (this.WeaponItem.Target == this.CreatedAtShip)
            this.WeaponItem.SubsystemTarget = this.CurrentTarget;
    }


    /// <summary>
    /// After the base handling, asks the ship UI view, when one is assigned, to reposition its
    /// attack elements.
    /// </summary>
    public override void TargetChanged(ShipViewModel value)
    {
        base.TargetChanged(value);
        if (this.BattleShipUiView != null)
            this.BattleShipUiView.PositionAttackElements();
    }

    public void UpdateLook() {
        // True only when the selection system's selected ship is this view's ship and that ship is
        // not null.
        bool allyActive = this.SelectionView.SelectionSystem.SelectedShip == this.CreatedAtShip
                          && this.CreatedAtShip != null;

        // The three backgrounds are exclusive: filled when aimed here, plain when aimed at another
        // ship, empty when there is no target.
        if (this.WeaponItem.Target == this.CreatedAtShip
            && this.WeaponItem.Target != null) {
            this.Background.gameObject.SetActive(false);
            this.BackgroundEmpty.gameObject.SetActive(false);
            this.BackgroundFilled.gameObject.SetActive(true);
        }
        else if ((this.WeaponItem.Target != this.CreatedAtShip)
                 && this.WeaponItem.Target != null) {
            this.Background.gameObject.SetActive(true);
            this.BackgroundEmpty.gameObject.SetActive(false);
            this.BackgroundFilled.gameObject.SetActive(false);
        }
        else {
            this.Background.gameObject.SetActive(false);
            this.BackgroundEmpty.gameObject.SetActive(true);
            this.BackgroundFilled.gameObject.SetActive(false);
        }

        // Being aimed at this ship shows the filled background only while this ship is the
        // selected one.
        if (this.WeaponItem.Target == this.CreatedAtShip && !allyActive) {
            this.Background.gameObject.SetActive(false);
            this.BackgroundEmpty.gameObject.SetActive(true);
            this.BackgroundFilled.gameObject.SetActive(false);
        }

        // Counts the power of the owner's other targeted weapons, then adds this weapon's cost.
        // Example: owner power 10, others 6, this weapon 5 gives 11, which exceeds 10, so the
        // energy lock shows.
        if (this.WeaponItem.Target != this.CreatedAtShip) {
            var OwnerShip = this.WeaponItem.ParentShipSlot.ParentShipHull.ParentShip;
            var totalUsedPower = OwnerShip.GetAllInstalledWeapons()
                                          .Where(child => (child.Target != null)
                                                          && child != this.WeaponItem)
                                          .Sum(child => child.Stats.GetStatValue(EffectType.POWER));
            var ownerPower = OwnerShip.ComputedStatuses.GetStatValue(EffectType.POWER);
            var canFireEnergy
                = ((totalUsedPower + this.WeaponItem.Stats.GetStatValue(EffectType.POWER))
                   <= ownerPower);
            bool canFireDistance = this.WeaponItem.CanHitEnemyShip(this.CreatedAtShip);

            this.EnergyLock.gameObject.SetActive(false);
            this.DistanceLock.gameObject.SetActive(false);

            // When both checks fail, the distance lock is shown rather than the energy lock.
            if (canFireEnergy && (canFireDistance != false)) {
                this.Foreground.gameObject.SetActive(true);
                this.EnergyLock.gameObject.SetActive(false);
                this.DistanceLock.gameObject.SetActive(false);

                this.button.isEnabled = true;
            } else {
                this.Foreground.gameObject.SetActive(false);
                if (!canFireDistance) {
                    this.DistanceLock.gameObject.SetActive(true);
                } else {
                    this.EnergyLock.gameObject.SetActive(true);
                }
                this.button.isEnabled = false;
            }
        }
        else {
            // A weapon already aimed here stays clickable, so the player can clear the target.
            this.Foreground.gameObject.SetActive(true);
            this.EnergyLock.gameObject.SetActive(false);
            this.DistanceLock.gameObject.SetActive(false);

            this.button.isEnabled = true;
        }

        this.ApplyStyle();
    }

    /// <summary>
    /// Colors all three backgrounds by weapon size; a size not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void ApplyStyle() {
        GlobalColorsHolder hld = GlobalColorsHolder.Instance;

        switch (this.WeaponItem.size) {
            case WeaponSize.MACHINEGUN:
                this.Background.color = hld.ItemColorWeaponMachinegun;
                this.BackgroundEmpty.color = hld.ItemColorWeaponMachinegun;
                this.BackgroundFilled.color = hld.ItemColorWeaponMachinegun;
                break;
            case WeaponSize.TURRET:
                this.Background.color = hld.ItemColorWeaponTurret;
                this.BackgroundEmpty.color = hld.ItemColorWeaponTurret;
                this.BackgroundFilled.color = hld.ItemColorWeaponTurret;
                break;
            case WeaponSize.CANNON:
                this.Background.color = hld.ItemColorWeaponCapital;
                this.BackgroundEmpty.color = hld.ItemColorWeaponCapital;
                this.BackgroundFilled.color = hld.ItemColorWeaponCapital;
                break;
            case WeaponSize.ROCKET:
                this.Background.color = hld.ItemColorWeaponRocket;
                this.BackgroundEmpty.color = hld.ItemColorWeaponRocket;
                this.BackgroundFilled.color = hld.ItemColorWeaponRocket;
                break;
            case WeaponSize.TORPEDO:
                this.Background.color = hld.ItemColorWeaponTorpedo;
                this.BackgroundEmpty.color = hld.ItemColorWeaponTorpedo;
                this.BackgroundFilled.color = hld.ItemColorWeaponTorpedo;
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    public override void AfterBind()
    {
        base.AfterBind();
        var prefabname = this.Item.PrefabName;
        // The icon comes from the WeaponStats on the prefab registered under PrefabName in the
        // "Items" pool.
        var wep = PathologicalGames.PoolManager.Pools["Items"].prefabs[prefabname];
        this.Foreground.sprite2D = wep.GetComponent<WeaponStats>().icon;

        // Only cannon items are resized here, to BIG_ITEM_SIZE.
        if (WeaponItem.size == WeaponSize.CANNON)
        {
            GetComponent<UIWidget>().height = Consts.BIG_ITEM_SIZE;
            GetComponent<UIWidget>().width = Consts.BIG_ITEM_SIZE;
        }

        this.ApplyLevel();
    }
    /// <summary>
    /// Levels 0 to 4 display as level plus one in Roman numerals, with level 0 left blank; other
    /// levels show "-". Common rarity shows nothing, and rarities not listed leave the label
    /// unchanged.
    /// </summary>
    public void ApplyLevel(){
        switch (this.Item.Level) {
                case 0:
                    this.ItemLevelLabel.text = string.Empty;
                    break;
                case 1:
                    this.ItemLevelLabel.text = "II";
                    break;
                case 2:
                    this.ItemLevelLabel.text = "III";
                    break;
                case 3:
                    this.ItemLevelLabel.text = "IV";
                    break;
                case 4:
                    this.ItemLevelLabel.text = "V";
                    break;
                default:
                    this.ItemLevelLabel.text = "-";
                    break;
            }

            switch (this.Item.Rarity) {
                case Rarity.COMMON:
                    this.ItemRarityLabel.text = string.Empty;
                    break;
                case Rarity.UNCOMMON:
                    this.ItemRarityLabel.text = "U";
                    break;
                case Rarity.RARE:
                    this.ItemRarityLabel.text = "R";
                    break;
                case Rarity.LEGENDARY:
                    this.ItemRarityLabel.text = "L";
                    break;
            }
    }

    /// <summary>
    /// Toggles the target: aims at this ship with the current subsystem mode, or clears the target
    /// and resets the subsystem to HULL if already aimed here.
    /// </summary>
    private void OnClick() {
        if (this.WeaponItem.Target != this.CreatedAtShip)
        {
            this.WeaponItem.Target = this.CreatedAtShip;
            this.WeaponItem.SubsystemTarget = this.CurrentTarget;
        }
        else {
            this.WeaponItem.Target = null;
            this.WeaponItem.SubsystemTarget = EffectType.HULL;

        }
    }
}
