/*
 * Shows one researchable tech as a tile and builds the research dialog for it. Populate redraws
 * the name, the price and one of three backgrounds (researched, locked or available). It runs
 * after binding and again whenever IsResearched or IsLocked changes. OnResearch fills a dialog
 * with the price and the hulls, items, buildings and modifiers the tech unlocks. It wires
 * DoResearch as the positive action only when the fleet can pay and the tech is open. DoResearch
 * runs the Research command, plays a sound and then asks the fleet to update its researches.
 */
using System.Linq;
using UnityEngine;

public class ResearchableTechSmallView : ResearchableTechSmallViewViewBase
{
    public Sprite DialogResearch;


    public UILabel label;
    public UILabel PriceLabel;
    public UI2DSprite PriceIcon;

    public UI2DSprite BaseBack;
    public UI2DSprite ResearchedBack;
    public UI2DSprite LockedIcon;

    /// <summary>
    /// Set in Awake and written by every Populate call, so Awake must run before the first
    /// Populate, which happens in AfterBind.
    /// </summary>
    UIButton button;

    public override void Awake()
    {
        base.Awake();

        // Needs a UIButton on the same GameObject; if there is none, GetComponent returns null and
        // Populate throws when it sets isEnabled.
        button = GetComponent<UIButton>();
    }

    public override void AfterBind()
    {
        base.AfterBind();

        // Draws the starting state once after the bindings are in place, before any change
        // callback has fired.
        Populate();
    }

	public override void IsResearchedChanged(bool value)
    {
        base.IsResearchedChanged(value);

        Populate();
    }

    public override void IsLockedChanged(bool value)
    {
        base.IsLockedChanged(value);

        Populate();
    }

    public void Populate()
    {
        // Turns the price back on every time, because the researched branch hides it; without
        // this, a tile that leaves the researched state would keep its price hidden.
        PriceLabel.gameObject.SetActive(true);
        PriceIcon.gameObject.SetActive(true);

        // Counts the researched techs in the parent fleet that share this tech's level and group,
        // and GetPrice takes that count. For example, two such researched techs give GetPrice(2).
        // A researched tech counts itself.
        var currentLevelTechs = ResearchableTech.ParentFleet.Techs.Count(tech => tech.IsResearched && tech.Level == ResearchableTech.Level && tech.Group == ResearchableTech.Group);
        label.text = Localization.Get(ResearchableTech.NameKey);
        // Rounds the Power part of the price up, so 12.3 shows as 13; concatenating with
        // string.Empty turns the int into text.
        PriceLabel.text = string.Empty + Mathf.CeilToInt(ResearchableTech.GetPrice(currentLevelTechs).Power);

        // Enabled by default; only the locked branch disables it, so researched tiles stay
        // clickable.
        button.isEnabled = true;

        // Researched is checked first, so a tech that is both researched and locked shows the
        // researched background and an enabled button.
        if (ResearchableTech.IsResearched)
        {
            PriceLabel.gameObject.SetActive(false);
            PriceIcon.gameObject.SetActive(false);

            BaseBack.gameObject.SetActive(false);
            ResearchedBack.gameObject.SetActive(true);
            LockedIcon.gameObject.SetActive(false);
        }
        else if (ResearchableTech.IsLocked)
        {
            button.isEnabled = false;

            BaseBack.gameObject.SetActive(true);
            ResearchedBack.gameObject.SetActive(false);
            LockedIcon.gameObject.SetActive(true);
        }
        else
        {
            BaseBack.gameObject.SetActive(true);
            ResearchedBack.gameObject.SetActive(false);
            LockedIcon.gameObject.SetActive(false);
        }
    }

    public void OnResearch()
    {
        var researches = ResearchableTech.ParentFleet.Techs;
        // Same count as in Populate, so the price in the dialog matches the price on the tile.
        var currentLevelTechs = researches.Count(tech => tech.IsResearched && tech.Level == ResearchableTech.Level && tech.Group == ResearchableTech.Group);

        var builder = DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("TITLE_RESEARCH"))
            .PopulateIcon(DialogResearch)
            .PopulateSubTitle(Localization.Get(ResearchableTech.NameKey));
        // A researched tech shows a blank text line in place of its price.
        if (!ResearchableTech.IsResearched)
            builder.AddEffect(ResearchableTech.GetPrice(currentLevelTechs));
        else builder.AddText(" ");

        // The button is offered only when the fleet's RESEARCH stat covers the price and the tech
        // is neither locked nor already researched.
        if (ResearchableTech.ParentFleet.Stats.GetStatValue(EffectType.RESEARCH) >= ResearchableTech.GetPrice(currentLevelTechs).Power && !ResearchableTech.IsLocked && !ResearchableTech.IsResearched)
            builder.SetPositiveAction("LABEL_RESEARCH", new EventDelegate(this, "DoResearch"));

        // Each unlock list adds a heading and then one entry per element. Empty lists add nothing,
        // and the sections always come in the order hulls, items, buildings, modifiers.
        if (ResearchableTech.Hulls.Count > 0)
        {
            builder.AddText(Localization.Get("SUBTITLE_RESEARCH_UNLOCKED_HULLS"));

            ResearchableTech.Hulls.ForEach(hullMeta =>
            {
                // The Controller is cast to ResearchableTechController to reach its factories;
                // each hull is built from its hull id and configuration id.
                var hull = ((ResearchableTechController)ResearchableTech.Controller).ShipHullController.CreateShipHull(hullMeta.hullId, hullMeta.configurationId);
                builder.AddShipHull(hull);
            });
        }
        if (ResearchableTech.Items.Count > 0)
        {
            builder.AddText(Localization.Get("SUBTITLE_RESEARCH_UNLOCKED_ITEM"));

            ResearchableTech.Items.ForEach(itemId =>
            {
                // Items are made by the controller of the inventory manager that the
                // ResearchableTechController holds, one per item id.
                ItemViewModel item = ((InventoryManagerController)((ResearchableTechController)ResearchableTech.Controller).InventoryManager.Controller).GenerateItem(itemId);
                builder.AddItem(item);
            });
        }
        if (ResearchableTech.Buildings.Count > 0)
        {
            builder.AddText(Localization.Get("SUBTITLE_RESEARCH_UNLOCKED_BUILDINGS"));

            ResearchableTech.Buildings.ForEach(buildingId =>
            {
                var building = ((ResearchableTechController)ResearchableTech.Controller).PlanetaryBuildingController.CreatePlanetaryBuilding(buildingId);
                builder.AddBuilding(building);
            });
        }

        if (ResearchableTech.Modifiers.Count > 0)
        {
            builder.AddText(Localization.Get("SUBTITLE_RESEARCH_UNLOCKED_MODIFIERS"));

            ResearchableTech.Modifiers.ForEach(modifier => builder.AddEffect(modifier));
        }

        // Called after every entry is added, so the dialog lays out its full content.
        builder.FinalizeLayout();
    }

    public void DoResearch()
    {
        // Runs the Research command on the view model before anything else, so the IsLocked check
        // below sees the state after the research.
        ExecuteResearch();
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("ResearchCompleted");

        // The fleet's UpdateResearches command runs only if the tech is not locked once the
        // research has executed.
        if (!ResearchableTech.IsLocked)
            ResearchableTech.ParentFleet.Controller.ExecuteCommand(ResearchableTech.ParentFleet.UpdateResearches);
    }
}
