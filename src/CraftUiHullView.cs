/*
 * Builds a ship hull's crafting card: its localized name, the small icon from the hull's prefab in
 * the "Hulls" pool, a table of modifier and stat rows, and, when a price table is assigned, the
 * metal, crystal and artifact costs checked against the holding fleet's stock. Populate rebuilds
 * all of this from ShipHull each time it runs, and it runs from AfterBind while the object is
 * active and from OnEnable, whenever the hull has a prefab name. DoCreate sends the create command
 * for HoldingFleet and hides Holder.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class CraftUiHullView : CraftUiHullViewViewBase
{
	public FleetViewModel HoldingFleet;
	public UIScrollView ScrollView;
	public GameObject ListElementPrefab;

	public GameObject Holder;

	public UITable PropertiesHolderTable;
	public UI2DSprite HullIcon;
	public UILabel ShipNameLabel;
	public UILabel ShipDescription;

	public ResizerToWrap Resizer;

	public UITable PriceTable;
	public UILabel MetalPriceLabel;
	public UILabel CrystalsPriceLabel;
	public UILabel ArtifactsPriceLabel;
	public UIButton CreateButton;

	public override void AfterBind()
	{
		base.AfterBind();

		// Populate ends by starting a coroutine, and Unity refuses to start coroutines on an
		// inactive object, so it only runs here while active in the hierarchy.
		if (gameObject.activeInHierarchy && ShipHull.PrefabName != null)
			Populate();
		// A hull with a prefab name makes the card visible; a hull without one leaves the active
		// state as it was.
		if (ShipHull.PrefabName != null)
			gameObject.SetActive(true);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		if (ShipHull.PrefabName != null)
			Populate();
	}

	private void Populate()
	{
		ShipNameLabel.text = ShipHull.GetNameLocalized();
		var prefab = PathologicalGames.PoolManager.Pools["Hulls"].prefabs[ShipHull.PrefabName];
		HullIcon.sprite2D = prefab.GetComponent<ShipMeta>().ShipSmallIcon;
		// Removing the old rows first makes every Populate a full rebuild rather than an append to
		// the previous list.
		PropertiesHolderTable.gameObject.RemoveEachChild();
		// The "TITLE_SPECIAL" header row is added only when modifiers exist; its blank icon and
		// value make it read as a section title.
		if (ShipHull.Modifiers.Count > 0)
		{
			var influenceHolder = NGUITools.AddChild(PropertiesHolderTable.gameObject, ListElementPrefab);
			var influenceObj = influenceHolder.GetComponent<ResourceItemPopulator>();
			influenceObj.Icon.sprite2D = null;
			influenceObj.Name.text = Localization.Get("TITLE_SPECIAL");
			influenceObj.Value.text = string.Empty;
			ShipHull.Modifiers.ForEach(influence =>
			{
				var obj = NGUITools.AddChild(PropertiesHolderTable.gameObject, ListElementPrefab);
				obj.GetComponent<ResourceItemPopulator>().PopulateEffect(influence, false);
			});
		}
		// The stats header is added even when Stats is empty.
		var statsHolder = NGUITools.AddChild(PropertiesHolderTable.gameObject, ListElementPrefab);
		var statsObj = statsHolder.GetComponent<ResourceItemPopulator>();
		statsObj.Icon.sprite2D = null;
		statsObj.Name.text = Localization.Get("TITLE_STATS");
		statsObj.Value.text = string.Empty;
		ShipHull.Stats.ForEach(stat =>
		{
			var obj = NGUITools.AddChild(PropertiesHolderTable.gameObject, ListElementPrefab);
			obj.GetComponent<ResourceItemPopulator>().PopulateEffect(stat, false);
		});

		// Without a PriceTable, the price labels and the create button are left untouched.
		if (PriceTable != null)
		{
			PriceTable.gameObject.SetActive(true);

			var metal = ShipHull.CraftingPrice.GetStatValueInt(EffectType.METAL);
			var crystals = ShipHull.CraftingPrice.GetStatValueInt(EffectType.CRYSTALS);
			var artifacts = ShipHull.CraftingPrice.GetStatValueInt(EffectType.ARTIFACTS);

			var metalS = HoldingFleet.Stats.GetStatValue(EffectType.METAL);
			var crystalsS = HoldingFleet.Stats.GetStatValue(EffectType.CRYSTALS);
			var artifactsS = HoldingFleet.Stats.GetStatValue(EffectType.ARTIFACTS);

			// Example: a metal price of 50 with 40 metal in the fleet gives metalHasEnough false,
			// and the create button is hidden.
			var metalHasEnough = metal <= metalS;
			var crystalsHasEnough = crystals <= crystalsS;
			var artifactsHasEnough = artifacts <= artifactsS;

			fillPriceLabel(MetalPriceLabel, metal, metalHasEnough);
			fillPriceLabel(CrystalsPriceLabel, crystals, crystalsHasEnough);
			fillPriceLabel(ArtifactsPriceLabel, artifacts, artifactsHasEnough);

			// Repositioning after fillPriceLabel has toggled rows makes the table lay out only the
			// visible ones.
			PriceTable.Reposition();

			// The button shows only when all three checks pass; a price of 0 passes whenever the
			// fleet's stock is at least 0.
			if (!metalHasEnough || !crystalsHasEnough || !artifactsHasEnough)
				CreateButton.gameObject.SetActive(false);
			else
				CreateButton.gameObject.SetActive(true);
		}

		// Layout runs in a set order: the table first, then the resizer wraps to it, then the
		// scroll view resets to the new size.
		PropertiesHolderTable.Reposition();
		Resizer.WrapContent();
		ScrollView.ResetPosition();

		StartCoroutine(UpdateList());
	}

	/// <summary>
	/// Repeats the scroll reset at the end of this frame and again at the end of the next, after
	/// the immediate reset in Populate.
	/// </summary>
	private IEnumerator UpdateList()
	{
		yield return new WaitForEndOfFrame();

		ScrollView.ResetPosition();

		yield return new WaitForEndOfFrame();
		ScrollView.ResetPosition();
	}

	/// <summary>
	/// A price of 0 or less sets "-" and hides the label's parent row; the colour is still set, so
	/// a hidden row keeps its itemWarning or itemBad tint.
	/// </summary>
	private void fillPriceLabel(UILabel label, int price, bool hasEnough)
	{
		if (price > 0)
		{
			label.transform.parent.gameObject.SetActive(true);
			label.text = string.Empty + price;
		}
		else
		{
			label.text = "-";
			label.transform.parent.gameObject.SetActive(false);
		}

		if (hasEnough)
			label.color = GlobalColorsHolder.Instance.itemWarning;
		else
			label.color = GlobalColorsHolder.Instance.itemBad;
	}

	/// <summary>
	/// The create command goes to HoldingFleet before the Holder panel is hidden.
	/// </summary>
	public void DoCreate()
	{
		ExecuteCreateForFleet(HoldingFleet);
		Holder.gameObject.SetActive(false);
	}
}
