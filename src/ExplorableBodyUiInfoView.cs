/*
 * Shows an explorable body's name, building icon and name, main resource, faction icon and, in
 * list mode, a danger row. After binding, a building change swaps the icon at once. Faction and
 * fleet-owner changes go through a coroutine that repopulates 0.2 seconds later, and only while
 * the object is active. Populate runs the section fillers in a fixed order. Most fillers skip
 * unassigned widgets or null model values, but the list-mode filler does not.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public abstract class ExplorableBodyUiInfoView : ExplorableBodyUiInfoViewViewBase {

	public UILabel NameLabel;
	public ResourceItemPopulator MainResource;
	public UI2DSprite Building;
	public UILabel BuildingName;
	public UI2DSprite Faction;
	public GameObject ListViewItems;
	public UI2DSprite DangerFaction;
	public UILabel DangerLabel;
	public UILabel BlockadeLabel;
	public UILabel DaysUntilAttack;
	public bool ListMode;
	public Sprite NoBuildingSprite;
	public Sprite AttackSprite;

	public virtual string GetName() {
		return string.Empty;
	}

	public override void AfterBind() {
		base.AfterBind();
		// With no bound model nothing is subscribed or populated, since every filler reads
		// ExplorableBody.
		if (ExplorableBody == null) return;

	    // Unlike PopulateBuilding, this handler also covers a removed building by falling back to
	    // NoBuildingSprite.
	    this.AddBinding(this.ExplorableBody.BuildingProperty.Subscribe(_ =>
	    {
	        if (this.ExplorableBody.Building != null)
	            this.Building.sprite2D =
	                GlobalResourcesIconsHolder.Instance.FindBuildingIcon(this.ExplorableBody.Building.NameKey);
	        else
	            Building.sprite2D = NoBuildingSprite;
	    }));

        // These changes do not repopulate straight away; each one starts its own 0.2 second
        // delayed Populate.
        this.AddBinding(this.ExplorableBody.FactionProperty.Subscribe(_ => StartDelayedUpdate()));
        this.AddBinding(this.ExplorableBody.FleetOwnerProperty.Subscribe(_ => StartDelayedUpdate()));
	    this.AddBinding(this.ExplorableBody.FactionProperty.Subscribe(_ => StartDelayedUpdate())); 

		Populate();
	}

	public void StartDelayedUpdate()
	{
	    try
	    {
	        // Unity cannot start a coroutine on an inactive object, so changes that arrive while
	        // hidden are dropped here.
	        if (gameObject.activeInHierarchy)
	            StartCoroutine(DelayedUpdate());
	    }
	    catch (Exception)
	    {
	        Debug.LogError("Failed starting delayed update");
	    }
	}

	public IEnumerator DelayedUpdate() {
		yield return new WaitForSeconds(0.2f);
		// Checked again because the object may have been deactivated during the wait.
		if (gameObject.activeInHierarchy)
			Populate();
	}

	public void Populate() {
	    // GetName returns an empty string unless a subclass overrides it.
	    if (ExplorableBody.NameKey != null && NameLabel != null)
	        NameLabel.text = GetName();

	    PopulateBuilding();
		PopulateMainResource();
		PopulateFaction();
		if (ListMode) PopulateListMode();
	}

	


	private void PopulateMainResource() {
		if (ExplorableBody.MainResource != null)
			MainResource.PopulateEffect(ExplorableBody.MainResource, false);
	}


	private void PopulateBuilding() {
		if (ExplorableBody.Building != null && Building != null)
		{
			Building.sprite2D = GlobalResourcesIconsHolder.Instance.FindBuildingIcon(ExplorableBody.Building.NameKey);
		    if (BuildingName != null)
		        BuildingName.text = ExplorableBody.Building.GetLocalizedName() + " " + ExplorableBody.Building.GetLevelString();
		}
	}

	private void PopulateFaction() {
	    if (Faction != null)
		if (ExplorableBody.Faction != null && !ListMode)
		{
			Faction.gameObject.SetActive(true);
			// FactionIcons is indexed by the faction's SkinId.
			Faction.sprite2D = GlobalColorsHolder.Instance.FactionIcons[ExplorableBody.Faction.SkinId];
		}
		else
			Faction.gameObject.SetActive(false);
	}

	

	private void PopulateListMode() {
		ListViewItems.SetActive(true);

		var danger = ExplorableBody.DangerLevel;
		// Danger falls into one of three bands. Below the blockade level, the attack sprite and a
		// day countdown are shown. From the blockade level up to the captured level, the blockade
		// label and the danger faction's icon are shown. At or above the captured level, the
		// danger label and that icon are shown.
		if (danger < Consts.PLANET_BLOCKADE_LEVEL) {
			DangerLabel.gameObject.SetActive(false);
			BlockadeLabel.gameObject.SetActive(false);
			DangerFaction.sprite2D = AttackSprite;
			// The leading empty string turns the integer day count into text, giving for example
			// "3 " followed by the localized word for days.
			DaysUntilAttack.text = string.Empty + ExplorableBody.GetDaysUntilBlockade() + " " + Localization.Get("LABEL_DAYS");
			DaysUntilAttack.gameObject.SetActive(true);
		} else if (danger >= Consts.PLANET_BLOCKADE_LEVEL && danger < Consts.PLANET_CAPTURED_LEVEL) {
			DangerLabel.gameObject.SetActive(false);
			BlockadeLabel.gameObject.SetActive(true);
			DangerFaction.sprite2D = GlobalColorsHolder.Instance.FactionIcons[ExplorableBody.DangerFaction.SkinId];
			DaysUntilAttack.gameObject.SetActive(false);
		} else {
			DangerLabel.gameObject.SetActive(true);
			BlockadeLabel.gameObject.SetActive(false);
			DangerFaction.sprite2D = GlobalColorsHolder.Instance.FactionIcons[ExplorableBody.DangerFaction.SkinId];
			DaysUntilAttack.gameObject.SetActive(false);
		}

	}
}
