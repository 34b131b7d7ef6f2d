/*
 * Drives the planet action buttons, and the dialogs they open, for the body at the fleet's current
 * position. Populate uses the body's resources and orbit effects to decide which of the probe,
 * raid and refuel buttons are visible. Each button handler builds its dialog through GetBase, adds
 * content and finishes with FinalizeLayout. The probe and raid dialogs store their slider in
 * currentSlider, which SendProbe or SendTroops reads when the positive button fires. Refueling
 * either starts play through GameRootManagerView or shows the fuel shortfall with the income and
 * consumption figures.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlanetActionsDialogsView : PlanetActionsDialogsViewViewBase
{
    /// <summary>
    /// These three labels go to the probe depth slider through AddCustomProgress; TroopsStates
    /// below plays the same role for the raid slider.
    /// </summary>
    string[] ProbeStates = {
        "DIALOG_PROBE_STATE_SURFACE_DRILLING",
        "DIALOG_PROBE_STATE_DEEP_DRILLING",
        "DIALOG_PROBE_STATE_CORE_DRILLING",
    };
    string[] TroopsStates = {
        "DIALOG_RAID_STATE_BLOCKPOST_INFILTRATION",
        "DIALOG_RAID_STATE_SUPPORT_BASE_INFILTRATION",
        "DIALOG_RAID_STATE_MAIN_BASE_INFILTRATION",
    };

    /// <summary>
    /// Both the probe dialog and the raid dialog use this slider; the one opened last owns it, and
    /// the send handlers read its value.
    /// </summary>
    private UISlider currentSlider;

    public GameRootManagerView GameRootManagerView;
    public UnityEngine.Sprite FuelLackSprite;
    public PlanetUiInfoView PlanetUiInfoView;

    public GameObject ProbesButton;
    public GameObject RaidButton;
    public GameObject RefuelButton;

    public override void OnEnable()
    {
        base.OnEnable();
        Populate();
    }

    public void Populate()
    {
        // All three buttons start hidden, so a body with no action, or a fleet with no position,
        // leaves nothing visible.
        ProbesButton.SetActive(false);
        RaidButton.SetActive(false);
        RefuelButton.SetActive(false);
        if (Fleet.CurrentPosition == null)
            return;

        var planet = Fleet.CurrentPosition.ExplorableBody;
        if (planet != null)
        {
            // Only a PlanetViewModel gets the info panel and the raid button; any other body hides
            // the panel.
            if (planet is PlanetViewModel)
            {
                PlanetUiInfoView.gameObject.SetActive(true);
                PlanetUiInfoView.Planet = planet as PlanetViewModel;

                RaidButton.SetActive(true);
            }
            else if (PlanetUiInfoView != null)
                PlanetUiInfoView.gameObject.SetActive(false);

            ProbesButton.SetActive(isProbable(planet));
            // Refuel is offered only on bodies with nothing to raid, and only when their orbit
            // gives a negative star income (see getOverallStarIncome).
            if (!isRaidable(planet))
                RefuelButton.SetActive(planetCanRefuel(planet));
            else
                RefuelButton.SetActive(false);
        }
        else
        {
            ProbesButton.SetActive(false);
            RaidButton.SetActive(false);
        }
    }

    /*
        BUTTONS ACTIONS
     */
    /* PLANET PROBING */
    public void ShowProbingMenu()
    {
        var planet = Fleet.CurrentPosition.ExplorableBody;
        if (planet != null)
        {
            var dialog = GetBase(planet, planet.NameKey);
            var probeCount = Fleet.Stats.GetStatValueInt(EffectType.PROBES);
            // With no probes the dialog only explains the shortage; it gets no slider and no
            // positive action.
            if (probeCount > 0)
            {
                dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_SELECT_PROBE"));
                currentSlider = dialog.AddCustomProgress(2, 1, null, ProbeStates);
                // EventDelegate finds the handler by its method name as a string, so renaming
                // SendProbe breaks this button.
                dialog.SetPositiveAction("DIALOG_PLANET_PROBE", new EventDelegate(this, "SendProbe"));

                dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_HAS_RESOURCES"));

                // This list uses the same filter as isProbable, which decides whether the probe
                // button shows.
                planet.Resources.Where(res => res.Power > 0 && res.Type.Flags.Contains(EffectFlag.PROBED))
                        .ForEach(resource => dialog.AddEffect(resource));
            }
            else
                dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_NOT_ENOUGH_PROBES"));

            dialog.FinalizeLayout();
        }
    }

    /* PLANET RAIDING */
    public void ShowRaidMenu()
    {
        ExplorableBodyViewModel planet = Fleet.CurrentPosition.ExplorableBody;
        if (planet != null)
        {
            var raidable = isRaidable(planet);
            var dialog = GetBase(planet, planet.NameKey);
            // A body with no fleet owner can be captured if it has a faction or colonized if it
            // has none, unless it is NonColonizable. An owned body only gets a notice.
            if (planet.FleetOwner == null)
            {
                // Capture or colonize action
                if (!planet.NonColonizable)
                {
                    bool capture = planet.Faction != null;
                    dialog.AddCustomAction(capture ? "DIALOG_PLANET_CAPTURE" : "DIALOG_PLANET_COLONIZE", () =>
                    {
                        ExecuteCapturePlanet();

                        // Colonizing opens a second dialog to confirm it, but a capture opens none
                        // here. The capture flag is fixed when the dialog is built.
                        if (!capture)
                            GetBase(planet, planet.NameKey).AddText(Localization.Get("DIALOG_PLANET_COLONIZED")).SetNegativeTitle("MENU_BUTTON_CLOSE").FinalizeLayout();
                    });
                    if (capture)
                    {
                        dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_CAPTURE_TITLE"));
                        dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_CAPTURE_DESC"));
                    }
                    else
                    {
                        dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_COLONIZE_TITLE"));
                        dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_COLONIZE_DESC"));
                    }
                }
                else
                {
                    dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_NONCOLONIZABLE"));
                }

                // Raid action
                var troopers = Fleet.Stats.GetStatValueInt(EffectType.TROOPERS);
                dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_RAID_TITLE"));
                // The raid action needs both troopers and a resource flagged RAIDED, and it opens
                // ShowRaidDetailsMenu rather than raiding directly.
                if (troopers > 0 && raidable)
                {
                    dialog.AddCustomAction("DIALOG_PLANET_RAID", () => ShowRaidDetailsMenu());
                    dialog.AddText(Localization.Get("DIALOG_PLANET_DESC_RAID_DESC"));

                }
                else if (!raidable)
                    dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_NOT_RAIDABLE"));
                else if (troopers == 0)
                    dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_NOT_ENOUGH_TROOPERS"));
            }
            else
            {
                dialog.AddText(Localization.Get("DIALOG_PLANET_YOURS"));
            }

            dialog.FinalizeLayout();
        }
    }

    public void ShowRaidDetailsMenu()
    {
        var planet = Fleet.CurrentPosition.ExplorableBody;
        var dialog = GetBase(planet, planet.NameKey);

        dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_SELECT_RAID"));
        // This replaces currentSlider, so SendTroops reads this slider's value when the infiltrate
        // button is pressed.
        currentSlider = dialog.AddCustomProgress(2, 1, null, TroopsStates);
        dialog.SetPositiveAction("DIALOG_PLANET_INFILTRATE", new EventDelegate(this, "SendTroops"));

        dialog.AddText(Localization.Get("SUBTITLE_MENU_PLANET_HAS_RAID"));

        planet.Resources.Where(res => res.Power > 0 && res.Type.Flags.Contains(EffectFlag.RAIDED))
                .ForEach(resource => dialog.AddEffect(resource));

        dialog.FinalizeLayout();
    }

    private DialogWindowHolder GetBase(ExplorableBodyViewModel planet, string subTitle)
    {
        // Every planet dialog starts here with the same title, a localized subtitle and a close
        // button; callers must still call FinalizeLayout.
        return DialogWindowManager.Instance.ShowDialog()
                   .PopulateTitle(Localization.Get("TITLE_MENU_PLANET"))
                   .PopulateSubTitle(Localization.Get(subTitle))
                   .SetNegativeTitle("MENU_BUTTON_CLOSE");
    }

    private bool isProbable(ExplorableBodyViewModel planet)
    {
        // Only resources with positive power count, so a body with no resources is neither
        // probable nor raidable.
        return planet.Resources.Where(res => res.Power > 0)
                    .Any(res => res.Type.Flags.Contains(EffectFlag.PROBED));
    }

    private bool isRaidable(ExplorableBodyViewModel planet)
    {
        return planet.Resources.Where(res => res.Power > 0)
                    .Any(res => res.Type.Flags.Contains(EffectFlag.RAIDED));
    }

    private bool isRefuable(ExplorableBodyViewModel planet)
    {
        // Both the star income and the fleet's fuel consumption must be negative, and a body
        // without an orbit status cannot refuel.
        if (planet.OrbitStatus != null)
            return (getOverallStarIncome(planet) < 0) && (getCurrentFuelConsumption() < 0);
        return false;
    }
    private bool planetCanRefuel(ExplorableBodyViewModel planet)
    {
        if (planet.OrbitStatus != null)
            return (getOverallStarIncome(planet) < 0);
        return false;
    }

    public void SendProbe()
    {
        // The slider value goes straight to the probe command, so ShowProbingMenu must have set
        // currentSlider first.
        ExecuteProbePlanet(currentSlider.value);
    }
    public void SendTroops()
    {
        ExecuteRaidPlanet(currentSlider.value);
    }

    // Star fuel extracting
    public void TryStartRefueling()
    {
        var planet = Fleet.CurrentPosition.ExplorableBody;
        if (isRefuable(planet))
        {
            GameRootManagerView.Play();
        }
        else
        {
            // The shortfall dialog shows the star income as a positive number and the fleet
            // consumption as consumption minus income: a consumption of 4 with an income of -9
            // shows 9 and 13.
            DialogWindowManager.Instance.ShowDialog()
                   .PopulateTitle(Localization.Get("TITLE_LOW_FUEL"))
                   .PopulateSubTitle(Localization.Get("TITLE_LOW_FUEL_CANT"))
                   .PopulateIcon(FuelLackSprite)
                   .SetNegativeTitle("MENU_BUTTON_CLOSE")
                   .AddText(Localization.Get("TITLE_LOW_FUEL_TEXT_STAR_NOT_ENOUGH"))
                   .AddText(Localization.Get("TEXT_DIALOG_FUEL_INCOME") + " " + Mathf.Abs(getOverallStarIncome(planet)))
                   .AddText(Localization.Get("TEXT_DIALOG_FUEL_FLEET_CONSUMPTION") + " " + (getCurrentFuelConsumption() - getOverallStarIncome(planet)))
                   .FinalizeLayout();
        }
    }
    private float getOverallStarIncome(ExplorableBodyViewModel planet)
    {
        if (planet.OrbitStatus != null)
        {
            // Sums the orbit's negative FUEL_CONSUMPTION effects and multiplies by the ship count,
            // so the result is zero or negative. With 3 ships and effects of -2 and -1, the result
            // is 3 × -3 = -9, and an orbit with no such effects gives 0.
            float fuelGain = Fleet.Ships.Count * planet.OrbitStatus.GetOngoingEffects()
                .Where(effect => effect.Type.Name == EffectType.FUEL_CONSUMPTION && effect.Power < 0)
                .Select(effect => effect.Power)
                .DefaultIfEmpty(0)
                .Sum();
            return fuelGain;
        }
        return 0;
    }
    private float getCurrentFuelConsumption()
    {
        // Flattens the computed statuses of every ship and sums all FUEL_CONSUMPTION powers,
        // positive and negative; a fleet with no ships or no such effects gives 0.
        return Fleet.Ships.Select(ship => ship.ComputedStatuses)
                    .SelectMany(statuses => statuses)
                    .Where(effect => effect.Type.Name == EffectType.FUEL_CONSUMPTION)
                    .Select(effect => effect.Power)
                    .DefaultIfEmpty(0)
                    .Sum();
    }
}
