/*
 * Builds the ship's hull view as a child once bound, then floats coloured HUD text over it to show
 * stat changes, added or removed statuses and missed shots. A list of copies of the ship's
 * variable-flagged statuses is taken after bind, after each step and battle step, and after each
 * variable change. VariablesChangedExecuted compares the live stat values against that list to
 * find what changed. The shared floating-text object is created under the UI root in OnEnable and
 * destroyed in OnDisable. A static method opens a dialog listing a ship's statuses and positive
 * stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PathologicalGames;
using UniRx;

public class CommonShipView : CommonShipViewViewBase
{
    /// <summary>
    /// Prefab cache shared by all instances and filled on first access through
    /// StateChangedShowerPrefab.
    /// </summary>
    private static GameObject _StateChangesShower;

    private static GameObject _HitShower;

    private ShipHullView ship;

    private HUDText shipStatusChangeShower;

    private WorldTo2DCameraConstraint shipStatusChangeConstraint;

    public bool ShowNotification = true;

    /// <summary>
    /// Last alive value seen. It lets death explosions play only on a change from alive to dead.
    /// </summary>
    private bool wasAlive;

    public static readonly float NOTIFICATION_STAY_TIME = 2f;

    /// <summary>
    /// Copies of the variable stats as they stood at the last refresh. The copies keep the old
    /// Power values while the ship's live statuses move on.
    /// </summary>
    private List<ItemEffect> currentVarEffects;
    public override void NextBattleStepExecuted()
    {
        base.NextBattleStepExecuted();
        // Re-taking the copies here means the next comparison counts only changes made after this
        // step.
        currentVarEffects = Ship.ComputedStatuses.Where(status => status.Type.Flags.Contains(EffectFlag.VARIABLE)).Select(oldEffect => new ItemEffect(oldEffect)).ToList();
    }

    public override void NextStepExecuted()
    {
        base.NextStepExecuted();
        currentVarEffects = Ship.ComputedStatuses.Where(status => status.Type.Flags.Contains(EffectFlag.VARIABLE)).Select(oldEffect => new ItemEffect(oldEffect)).ToList();
    }

    public static GameObject StateChangedShowerPrefab
    {
        get
        {
            if (_StateChangesShower == null)
            {
                // If Resources.Load finds nothing, the field stays null and the load is tried
                // again on the next access.
                _StateChangesShower = Resources.Load<GameObject>("Prefabs/Ships/StatChangedShower");
            }
            return _StateChangesShower;
        }
    }

    public static GameObject HitShowerPrefab
    {
        get
        {
            if (_HitShower == null)
            {
                _HitShower = Resources.Load<GameObject>("Prefabs/Ships/HitShower");
            }
            return _HitShower;
        }
    }

    public override void AfterBind()
    {
        base.AfterBind();
        // The hull view is created before the first copies are taken, so the handlers below find
        // ship set.
        this.CreateShip();
        currentVarEffects = Ship.ComputedStatuses.Where(status => status.Type.Flags.Contains(EffectFlag.VARIABLE)).Select(oldEffect => new ItemEffect(oldEffect)).ToList();
    }

    public void CreateShip()
    {
        // The hull is placed at this view's position and then parented to it, so it moves with the
        // view.
        this.ship = this.CreateView<ShipHullView>(Ship.Base, transform.position);
        this.ship.transform.AttachToParent(transform);
    }

    public override void VariablesChangedExecuted()
    {
        base.VariablesChangedExecuted();
        if(ship != null && ship.CreatedShip != null && ShowNotification)
        {
            if(shipStatusChangeConstraint != null)
            {
                // Pins the shared floating text to the created hull as the main camera sees it.
                shipStatusChangeConstraint.targetCamera = Camera.main;
                shipStatusChangeConstraint.target = ship.CreatedShip.transform;
            }
            if (shipStatusChangeShower != null)
            {
                // Keeps only the stats whose live value differs from the copied Power.
                var changesList = currentVarEffects.Where(effect => effect.Power != Ship.ComputedStatuses.GetStatValue(effect.Type.Name)).ToList();
                changesList.ForEach(changed => {
                    var effectDiff = Ship.ComputedStatuses.GetStatValue(changed.Type.Name) - changed.Power;
                    // Morale is a fraction: a change of 0.12 shows as "12%". Morale changes of
                    // 0.05 or less match no later branch, so nothing is shown for them.
                    if (changed.Type.Name == EffectType.MORALE && Mathf.Abs(effectDiff) > 0.05f)
                        shipStatusChangeShower.Add(string.Format("{0}%", Mathf.RoundToInt(effectDiff * 100)), Color.magenta, NOTIFICATION_STAY_TIME);
                    else
                    {
                        // A subsystem loss of more than 1 point is shown rounded toward zero with
                        // the stat's name, so -3.4 shows as -3. The return ends only this lambda,
                        // and ForEach moves on to the next changed stat. Smaller subsystem changes
                        // fall through and match none of the branches below.
                        if (changed.Type.Name == EffectType.SUB_ARMOR || changed.Type.Name == EffectType.SUB_COMMAND || changed.Type.Name == EffectType.SUB_ENGINE || changed.Type.Name == EffectType.SUB_SHIELD || changed.Type.Name == EffectType.SUB_WEAPONS)
                            if (effectDiff < -1)
                            {
                                shipStatusChangeShower.Add(Mathf.CeilToInt(effectDiff), Color.cyan, NOTIFICATION_STAY_TIME, changed.GetLocalizedName() + " ");
                                return;
                            }
                        // Hull loss is red and hull gain green, shield changes are blue and power
                        // changes yellow. Any other variable stat shows nothing.
                        if (changed.Type.Name == EffectType.HULL && effectDiff < 0)
                            shipStatusChangeShower.Add(effectDiff, Color.red, NOTIFICATION_STAY_TIME);
                        else if (changed.Type.Name == EffectType.HULL)
                            shipStatusChangeShower.Add(effectDiff, Color.green, NOTIFICATION_STAY_TIME);
                        else if (changed.Type.Name == EffectType.SHIELD)
                            shipStatusChangeShower.Add(effectDiff, Color.blue, NOTIFICATION_STAY_TIME);
                        else if (changed.Type.Name == EffectType.POWER)
                            shipStatusChangeShower.Add(effectDiff, Color.yellow, NOTIFICATION_STAY_TIME);
                    }
                });
            }
        }
        // The copies are refreshed even when no text was shown, so changes made while hidden or
        // disabled are not reported later.
        currentVarEffects = Ship.ComputedStatuses.Where(status => status.Type.Flags.Contains(EffectFlag.VARIABLE)).Select(oldEffect => new ItemEffect(oldEffect)).ToList();
    }

    public override void DamageAppliedTriggerChanged(DamageEffect value)
    {
        base.DamageAppliedTriggerChanged(value);
        if (value == null)
            return;
        // A damage effect with a null or empty damage list is shown as a miss.
        if(value.Damage == null || value.Damage.Count == 0)
        {
            if(ship != null && ship.CreatedShip != null && ShowNotification)
            {
                // Each miss gets its own HUD text object, apart from the shared status shower.
                var hitShower = NGUITools.AddChild(GlobalColorsHolder.Instance.UiRoot, HitShowerPrefab).GetComponent<HUDText>();
                var constraint = hitShower.GetComponent<WorldTo2DCameraConstraint>();
                constraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
                constraint.targetCamera = Camera.main;
                var destroyer = constraint.gameObject.AddComponent<TimedDestroyer>();
                destroyer.Lifespan = 3;
                destroyer.StartTimer();
                // An empty object marks the hit point for the label to follow. The label and the
                // marker each destroy themselves after 3 seconds.
                var damageLocationHolder = new GameObject();
                damageLocationHolder.transform.position = value.Location;
                var destroyerHolder = damageLocationHolder.AddComponent<TimedDestroyer>();
                destroyerHolder.Lifespan = 3;
                destroyerHolder.StartTimer();
                constraint.target = damageLocationHolder.transform;
                hitShower.Add(Localization.Get("LABEL_MISSED"), Color.gray, 0f);
            }
        }
    }

    public override void ShipStatusesAdded(ActiveStatusViewModel item)
    {
        base.ShipStatusesAdded(item);
        // On add, only statuses not yet marked Reported are announced.
        if(ship != null && ship.CreatedShip != null && ShowNotification && !item.Reported)
            shipStatusChangeShower.Add("+ " + Localization.Get(item.Status.NameKey), Color.red, NOTIFICATION_STAY_TIME);
    }

    public override void ShipStatusesRemoved(ActiveStatusViewModel item)
    {
        base.ShipStatusesRemoved(item);
        // On removal, only statuses marked Reported are announced.
        if (ship != null && ship.CreatedShip != null && ShowNotification && item.Reported)
            shipStatusChangeShower.Add("- " + Localization.Get(item.Status.NameKey), Color.yellow, NOTIFICATION_STAY_TIME);
    }

    public override void IsAliveChanged(bool value)
    {
        base.IsAliveChanged(value);
        // wasAlive starts false, so a first report of "dead" plays no explosion. Only a
        // true-to-false change does.
        if(ship != null && wasAlive && !value)
            ship.PlayDeathExplosions();
        this.wasAlive = value;
    }

    /// <summary>
    /// These helpers delegate to the hull view, which exists only after AfterBind has run
    /// CreateShip.
    /// </summary>
    public void PlayEscape() => this.ship.PlayEscape();

    public IObservable<bool> GetVisibilityAsObservable() => this.ship.ShipIsVisible.AsObservable();

    public bool GetVisibility() => this.ship.ShipIsVisible.Value;

    public Transform GetSlotsHolder() => this.ship.GetSlotsHolder();

    public Transform GetBattleCamera() => this.ship.GetBattleCameraPosition();

    public Transform GetInventoryCamera() => this.ship.GetInventoryCameraPosition();

    public Transform GetTopDownCamera() => this.ship.GetTopDownCameraPosition();

    public Vector3 GetRandomHullPointWorld() => this.ship.GetRandomHullPointWorld();

    public override void OnEnable()
    {
        base.OnEnable();
        // The shower is made under the UI root, not under this view, so OnDisable has to destroy
        // it by hand.
        shipStatusChangeShower = NGUITools.AddChild(GlobalColorsHolder.Instance.UiRoot, StateChangedShowerPrefab).GetComponent<HUDText>();
        shipStatusChangeConstraint = shipStatusChangeShower.GetComponent<WorldTo2DCameraConstraint>();
        // Only the UI camera is set here. The target and world camera are set in
        // VariablesChangedExecuted.
        shipStatusChangeConstraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (shipStatusChangeShower != null)
        {
            Object.Destroy(shipStatusChangeShower.gameObject);
            // Clearing both fields makes the null-checked paths skip until OnEnable creates a new
            // shower.
            shipStatusChangeShower = null;
            shipStatusChangeConstraint = null;
        }
    }

    public void ShowStatusForShip() => ShowStatusForShip(this.Ship);

    /// <summary>
    /// Static, so a dialog can be opened for any ship view model, not just the bound one.
    /// </summary>
    public static void ShowStatusForShip(ShipViewModel ship)
    {
        var builder = DialogWindowManager.Instance.ShowDialog()
                .PopulateTitle(Localization.Get("TITLE_SHIP_INFO"))
                .PopulateSubTitle(ship.GetNameLocalized())
                .SetNegativeTitle("MENU_BUTTON_CLOSE");
        builder.AddText(Localization.Get("TITLE_STATUSES_LIST"));
        // All statuses come first, then the main stats and then the subsystems, each under its own
        // heading.
        ship.GetAllStatuses().ForEach(status => builder.AddStatus(status, false));
        builder.AddText(Localization.Get("TITLE_STATS"));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.HULL));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SHIELD));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.ARMOR_BASE));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.ARMOR_KINETIC));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.ARMOR_PLASM));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.ARMOR_EXPLOSIVE));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.MORALE));
        builder.AddText(Localization.Get("TITLE_SUBSYSTEMS"));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SUB_ARMOR));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SUB_COMMAND));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SUB_ENGINE));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SUB_SHIELD));
        ShowStatIfPresent(builder, ship.ComputedStatuses.GetStat(EffectType.SUB_WEAPONS));
        builder.FinalizeLayout();
    }

    public static void ShowStatIfPresent(DialogWindowHolder holder, ItemEffect effect)
    {
        // Stats with Power of zero or less are left out, so a subsystem at 0 does not appear in
        // the dialog.
        if(effect.Power > 0)
            holder.AddEffect(effect, null);
    }
}
