/*
 * Fills a map marker's point-of-interest label for one body or, when AllStellarSystemPoi is set,
 * for its whole stellar system, and toggles the quest circle. PopulateDescription rebuilds the
 * label from empty each time, adding one line per item and wrapping some lines in NGUI colour
 * tags. It runs on event add or remove, on planet-forces change, on enable, after bind, and from a
 * coroutine that refreshes while the object is active. Selection circles follow the Selected
 * property or SetForcedSelection.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public abstract class ExplorableBodyUiMapMarker : ExplorableBodyUiMapMarkerViewBase {

	public UILabel NameLabel;
	public UILabel PoiLabel;
	public GameObject SelectionCircles;
	public GameObject QuestCircle;
	public bool AllStellarSystemPoi;

	private bool forcedSelection = false;

	public override void EventsAdded(StoryEventViewModel item)
	{
		base.EventsAdded(item);
		PopulateDescription();
	}

	public override void EventsRemoved(StoryEventViewModel item)
	{
		base.EventsRemoved(item);
		PopulateDescription();
	}

	public override void AfterBind() {
		base.AfterBind();
		try {
			NameLabel.text = GetExplorableBodyName();
		} catch (Exception) {
			Debug.LogError("Failed creating label in ExplorableBodyUiMapMarker");
			// Rethrown after logging, so binding still fails and the later setup steps are
			// skipped.
			throw;
		}
		// Hidden first; PopulateDescription may show it again.
		QuestCircle.gameObject.SetActive(false);

		PopulateDescription();
		// The loop in this coroutine ends once the object goes inactive, and OnEnable does not
		// restart it.
		StartCoroutine(DelayedUpdate());

	}

	public virtual string GetExplorableBodyName() {
		return Localization.Get(ExplorableBody.NameKey);
	}

	public override void OnEnable() {
		base.OnEnable();

		//for some reason the update is called once before binding the model, that why we cannot relay on the bind function but we need this to update when activate
			if (ExplorableBody.NameKey != null)
				PopulateDescription();
	}

	public IEnumerator DelayedUpdate() {
		yield return new WaitForSeconds(0.2f);
		if (gameObject.activeInHierarchy)
			PopulateDescription();

		while (gameObject.activeInHierarchy) {
			//we wait a random time so the UI of different planets are not updated at the same time
			yield return new WaitForSeconds(1 + Random.value);
			PopulateDescription();
		}
	}


	public virtual void PopulateDescription() {
		// Cleared so that repeated calls do not append to old text.
		PoiLabel.text = string.Empty;

		//just planet events

		if (!AllStellarSystemPoi) {
			// The quest is the system's QuestCreator, falling back to the current quest. Outside
			// free roam, each event adds the quest's name, so two events add the same name twice.
			// In free roam, each event adds its own name.
			ExplorableBody.Events.ForEach(storyEvent => {
				var currentQuest = ExplorableBody.ParentStellarSystem.ParentGalaxy.ParentGameRootManager.CurrentQuest;
				var storyQuest = ExplorableBody.ParentStellarSystem.QuestCreator;
				if (storyQuest == null)
					storyQuest = currentQuest;

				if (!storyQuest.FreeRoam)
				{
					PoiLabel.text = PoiLabel.text + "[00ff8a]" + Localization.Get(storyQuest.NameKey + "_NAME")
					                + "[-]" + "\n";
				}
				else
				{
					PoiLabel.text = PoiLabel.text + "[72c2ff]" + Localization.Get(storyEvent.GetName())
					                + "[-]" + "\n"; 
				}
				// The circle is only switched on inside the loop, never off.
				if (storyQuest == currentQuest)
					QuestCircle.gameObject.SetActive(true);
			});

			// The circle is hidden only when there are no events. If events exist but none belongs
			// to the current quest, the circle keeps its earlier state.
			if (! ExplorableBody.Events.Any())
				QuestCircle.gameObject.SetActive(false);

			// The localization key is built from the enum value's name.
			if (ExplorableBody.PlanetForces != PlanetForces.NEUTRAL)
				PoiLabel.text = PoiLabel.text + Localization.Get("PLANET_FORCES_" + ExplorableBody.PlanetForces) + "\n";

			if (ExplorableBody.OrbitStatus != null)
				PoiLabel.text = PoiLabel.text + Localization.Get(ExplorableBody.OrbitStatus.NameKey) + "\n";

			if (ExplorableBody.Rareness == Rarity.RARE) 
				PoiLabel.text = PoiLabel.text + "[fff072]" + Localization.Get("RARITY_" + ExplorableBody.Rareness) + "[-]" + "\n";
			else if (ExplorableBody.Rareness == Rarity.LEGENDARY)
				PoiLabel.text = PoiLabel.text + "[ffd972]" + Localization.Get("RARITY_" + ExplorableBody.Rareness) + "[-]" + "\n";

			// Captured is tested first, so a body at or above the captured level never also shows
			// blockade.
			if (ExplorableBody.DangerLevel >= Consts.PLANET_CAPTURED_LEVEL)
				PoiLabel.text = PoiLabel.text + "[990000]" + Localization.Get("STATUS_CAPTURED") + "[-]" + "\n";
			else if (ExplorableBody.DangerLevel >= Consts.PLANET_BLOCKADE_LEVEL)
				PoiLabel.text = PoiLabel.text + "[ff0000]" + Localization.Get("STATUS_BLOCKADE") + "[-]" + "\n";
		} else {

			var stellarSystem = ExplorableBody.ParentStellarSystem;

			// Status and rarity lines appear only once the system is explored.
			if (stellarSystem.StellarSystemStatus != null && stellarSystem.Explored)
				PoiLabel.text = PoiLabel.text + Localization.Get(stellarSystem.StellarSystemStatus.NameKey) + "\n";

			bool hasQuest = false;

			bool hasRare = stellarSystem.Planets.Any(planet=>planet.Rareness == Rarity.RARE);
			bool hasLegendary = stellarSystem.Planets.Any(planet=>planet.Rareness == Rarity.LEGENDARY);

			if (hasRare && stellarSystem.Explored)
				PoiLabel.text = PoiLabel.text + "[fff072]" + Localization.Get("HAS_RARITY_RARE") + "[-]" + "\n";
			if (hasLegendary && stellarSystem.Explored)
				PoiLabel.text = PoiLabel.text + "[ffd972]" + Localization.Get("HAS_RARITY_LEGENDARY") + "[-]" + "\n";


			// Covers events on every planet in the system. Quest events follow the free-roam rule;
			// non-quest events always show their own name.
			stellarSystem.Planets.Where(planet=> planet.Events.Any()).SelectMany(planet => planet.Events).ForEach(planetEvent => {
				var currentQuest = ExplorableBody.ParentStellarSystem.ParentGalaxy.ParentGameRootManager.CurrentQuest;
				var storyQuest = ExplorableBody.ParentStellarSystem.QuestCreator;
				if (storyQuest == null)
					storyQuest = currentQuest;

				if (planetEvent.Quest) {
					if (!storyQuest.FreeRoam) {
						PoiLabel.text = PoiLabel.text + "[00ff8a]" + Localization.Get(storyQuest.NameKey + "_NAME") + "[-]" + "\n";
					}
					else
					{
						PoiLabel.text = PoiLabel.text + "[00f6ff]" + Localization.Get(planetEvent.GetName()) + "[-]" + "\n";
					}
				}
				else
				{
					PoiLabel.text = PoiLabel.text + "[00ff1e]" + Localization.Get(planetEvent.GetName()) + "[-]" + "\n"; 
				}
				// The quest lookup does not depend on the event, so every iteration stores the
				// same value. With no events at all, hasQuest stays false.
				hasQuest = storyQuest == currentQuest;
			});
			QuestCircle.gameObject.SetActive(hasQuest);

		}
	}



	public override void PlanetForcesChanged(PlanetForces value) {
		base.PlanetForcesChanged(value);
		PopulateDescription();
	}

	public override void SelectedChanged(bool value) {
		base.SelectedChanged(value);
		if (SelectionCircles != null)
		SelectionCircles.SetActive(value);
	}

	/// <summary>
	/// This sets the circles directly; a later Selected change overrides it.
	/// </summary>
	public void SetForcedSelection(bool selection)
	{
		forcedSelection = selection;
		if (SelectionCircles != null)
		SelectionCircles.SetActive(forcedSelection);
	}
}
