/*
 * Shows the fleet's owned planets as a clickable list, with a detail panel for the selected planet
 * and its building, and confirmation dialogs for constructing, demolishing, upgrading, protecting
 * and abandoning. OnEnable rebuilds the list from Fleet.OwnedPlanets on every enable and picks a
 * selection. SelectPlanet is where the detail panel, action buttons and list-button states are set
 * for one planet. Dialog actions run commands through the planet's, building's, fleet's or game
 * root's controller, then call OnEnable and/or SelectPlanet to refresh the screen. SelectedPlanet
 * is state shared by all handlers; OnDisable clears it. The base classes resolve FleetController
 * and PlanetController for their view models.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class FleetColoniesView : FleetColoniesViewViewBase
{

	public CommonGameRootManagerView GameRootManagerView;

	public GameObject PlanetScrollViewPrefab;
	public GameObject PlanetBuildingPrefab;
	public GameObject PlanetInfo;
	public ResourceItemPopulator MaxPlanets;
	public ResourceItemPopulator Production;
	public ResourceItemPopulator Visibility;
	public UILabel PlanetsCountLabel;
	public UIScrollView PlanetsListView;
	public UITable PlanetsTable;

	public GameObject ConstructableBuildingsListHolder;
	public UIScrollView ConstructableBuildingsListView;
	public UITable ConstructableBuildingsTable;

	public GameObject PlanetPreview;
	public CloseUpPlanetView PlanetView;
	public PlanetViewModel SelectedPlanet;


	public GameObject ProtectButton;
	public GameObject AbandonButton;
	public GameObject DemolishButton;
	public GameObject UpgradeButton;
	public GameObject ConstructButton;
	public UILabel BuildingNameLabel;
	public UILabel BuildingLevelLabel;
	public UI2DSprite BuildingSprite;
	public UILabel BuildingIncome;
	public UILabel BuildingAdditionalInfo;
	public UILabel BlockadeLabel;
	public UILabel CapturedLabel;
	public Sprite NoBuildingSprite;
	
	public override void AfterBind()
	{
		base.AfterBind();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// The detail panel starts hidden on every enable; only a SelectPlanet call with a non-null
		// planet shows it again.
		PlanetInfo.gameObject.SetActive(false);
		
		MaxPlanets.PopulateEffect(Fleet.Stats.GetStat(EffectType.FLEET_PLANETS_MAX), false);
		Production.PopulateEffect(Fleet.Stats.GetStat(EffectType.FLEET_PLANETS_PRODUCTION), false);
		Visibility.PopulateEffect(Fleet.Stats.GetStat(EffectType.FLEET_PLANETS_VISIBILITY), false);
		
		// Old slots are removed first because OnEnable also runs after constructing or abandoning;
		// without this the list would hold duplicate slots.
		PlanetsTable.gameObject.RemoveEachChild();
		
		List<PlanetViewModel> planets = Fleet.OwnedPlanets.Cast<PlanetViewModel>().ToList();
		
		{
			// For example, 3 owned planets with a max stat of 5 gives "3/5"; when the fleet is
			// overpopulated the localized label is appended and the text turns red.
			int current = planets.Count;
			int allowedCount = Fleet.Stats.GetStatValueInt(EffectType.FLEET_PLANETS_MAX);

			PlanetsCountLabel.text = string.Empty + current + "/" + allowedCount;

			if (Fleet.IsOverpopulated)
			{
				PlanetsCountLabel.text += " " + Localization.Get("LABEL_OVERPOPULATED");
				PlanetsCountLabel.color = Color.red;
			}
			else
			{
				PlanetsCountLabel.color = Color.white;
			}
		}
		
		planets.ForEach(
			planet =>
			{
				// Each planet gets its own slot in list mode with a UIButton tinting the child
				// "Background": active-wormhole colour normally, item-warning colour when
				// disabled, which marks the selected planet.
				var slot = 
					Instantiate(PlanetScrollViewPrefab);
				slot.AttachToNguiParent(PlanetsTable.gameObject);
				var slotView = slot.GetComponent<PlanetUiInfoView>();
				slotView.ListMode = true;
				slotView.Planet = planet;
				
				var button = slot.AddComponent<UIButton>();
				button.tweenTarget = 
					slotView.transform.FindChild("Background").gameObject;
				button.defaultColor = 
					GlobalColorsHolder.Instance.activeWormholeColor;
				button.hover = 
					GlobalColorsHolder.Instance.activeWormholeColor;
				button.pressed = 
					GlobalColorsHolder.Instance.activeWormholeColor;
				button.disabledColor = 
					GlobalColorsHolder.Instance.itemWarning;
				
				// The lambda captures this iteration's planet, so each slot selects its own planet
				// when clicked.
				var message = slot.AddComponent<ButtonMessageCallback>();
				message.action = 
					() =>
				{
					SelectPlanet(planet);
				};
		});
		
		PlanetsTable.repositionNow = true;
		PlanetsTable.Reposition();
		
		PlanetPreview.gameObject.SetActive(true);

		// An existing selection is kept unless it is null or its FleetOwner is null, in which case
		// the first planet is chosen. A kept selection is not passed to SelectPlanet here, so
		// callers such as the construct dialog call SelectPlanet afterwards to show the panel
		// again.
		if (planets.Count > 0)
		{
			if (SelectedPlanet == null ||
				(SelectedPlanet != null && SelectedPlanet.FleetOwner == null))
			{
				SelectPlanet(planets[0]);
			}
		}
		
		// With no planets, SelectPlanet(null) leaves the panel hidden and hides the close-up
		// planet view.
		if (planets.Count == 0)
		{
			SelectPlanet(null);
		}
		
		// The panel is updated at once so the table's new layout exists before the scroll reset in
		// DoReposition.
		PlanetsTable.GetComponentInParent<UIPanel>().Update();
		StartCoroutine(DoReposition());
	}

	/// <summary>
	/// Resets the planet scroll view once at the end of this frame and again two frames later,
	/// giving the table layout time to settle before the list is scrolled back to its start.
	/// </summary>
	private IEnumerator DoReposition()
	{
		yield return new WaitForEndOfFrame();
		
		PlanetsListView.ResetPosition();
		
		yield return null;
		yield return null;
		
		PlanetsListView.ResetPosition();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		if (PlanetPreview != null)
			PlanetPreview.gameObject.SetActive(false);
		
		// Because the selection is cleared here, the next OnEnable always selects the first
		// planet.
		SelectedPlanet = null;
	}

	/// <summary>
	/// Passing null hides the info panel and close-up view; a planet fills in its building name,
	/// icon, level, income and the action buttons that fit its danger level.
	/// </summary>
	public void SelectPlanet(PlanetViewModel planet)
	{
		PlanetInfo.gameObject.SetActive(planet != null);

		if (planet == null)
			PlanetView.Hide();
		

		SelectedPlanet = planet;
		
		// Any open construction list is closed because it was built for the previously selected
		// planet's resource.
		ConstructableBuildingsListHolder.gameObject.SetActive(false);
		
		// Only the chosen planet's list button is disabled; with null, no slot matches, so every
		// button is enabled.
		PlanetsTable.gameObject.GetComponentsInChildren<PlanetUiInfoView>().ForEach(
			planetInfo => 
			planetInfo.GetComponent<UIButton>().isEnabled = 
				(planetInfo.Planet != planet));
		
		
		PlanetView.Planet = planet;
		
		if (planet != null)
		{
			// A DangerLevel at or above the blockade constant counts as blockaded, and at or above
			// the captured constant as captured. Demolish needs a building and no capture, upgrade
			// needs a building and no blockade, protect shows whenever blockaded, and the blockade
			// label is hidden once captured.
			bool withBlockade = planet.DangerLevel >= Consts.PLANET_BLOCKADE_LEVEL;
			bool captured = planet.DangerLevel >= Consts.PLANET_CAPTURED_LEVEL;

			bool hasBuilding = planet.Building != null;

			
			DemolishButton.gameObject.SetActive(hasBuilding && !captured);
			UpgradeButton.gameObject.SetActive(hasBuilding && !withBlockade);
			ProtectButton.gameObject.SetActive(withBlockade);

			BlockadeLabel.gameObject.SetActive(withBlockade && !captured);
			CapturedLabel.gameObject.SetActive(captured);

			BuildingAdditionalInfo.text = Localization.Get("RARITY_" + planet.Rareness);
			
			
			BuildingLevelLabel.gameObject.SetActive(hasBuilding);
			
			if (hasBuilding)
			{
				BuildingNameLabel.text = planet.Building.GetLocalizedName();
				BuildingLevelLabel.text = planet.Building.GetLevelString();
				BuildingSprite.sprite2D = GlobalResourcesIconsHolder.Instance.FindBuildingIcon(planet.Building.NameKey);
				
				ConstructButton.gameObject.SetActive(false);
				BuildingIncome.gameObject.SetActive(true);

				// Upgrade stays clickable while the building's level is at most MAX_WEAPON_LEVEL.
				UpgradeButton.GetComponent<UIButton>().isEnabled = planet.Building.Level <= Consts.MAX_WEAPON_LEVEL;

				// A building that needs this planet's main resource shows one gain rounded up per
				// month, e.g. power 2.3 gives "… 3 …"; any other building lists each of its actual
				// modifiers on its own line.
				if (planet.Building.NeededResource.Contains(planet.MainResource.Type.Name))
				{
					ItemEffect gain = planet.Building.GetGain();
					BuildingIncome.text = gain.Type.GetLocalizedName() + " " + Mathf.CeilToInt(gain.Power) + " " + Localization.Get("LABEL_PER_MONTH");
				}
				else
				{
					BuildingIncome.text = string.Empty;
					
					var buildingEffects = planet.Building.GetActualModifiers(false);
					
					buildingEffects.ForEach(
						fleetEffect =>
						{
							BuildingIncome.text += fleetEffect.Type.GetLocalizedName() + " " + fleetEffect.GetStringValue() + "\n" ;
						});
				}
			}
			else
			{
				BuildingNameLabel.text = Localization.Get("LABEL_NO_BUILDING");
				BuildingSprite.sprite2D = NoBuildingSprite;
				// Without a building, construction is offered only when the planet is not
				// blockaded.
				ConstructButton.gameObject.SetActive(!withBlockade);
				BuildingIncome.gameObject.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// Offers buildings that need no resource or that need the selected planet's main resource.
	/// Each slot's construct button is enabled only when the fleet can pay the price; clicking it
	/// closes the list and opens the confirmation dialog. With no match, an information dialog is
	/// shown instead.
	/// </summary>
	public void OnConstruct()
	{
		var constructableBuildings = 
			Fleet.AvailableBuildings.Where(
				building => 
				building.NeededResource.Count == 0 ||
				building.NeededResource.Contains(SelectedPlanet.MainResource.Type.Name)
				).ToList();

		if (constructableBuildings.Count > 0)
		{
			ConstructableBuildingsListHolder.gameObject.SetActive(true);
			
			ConstructableBuildingsTable.gameObject.RemoveEachChild();
			
			constructableBuildings.ForEach(
				building =>
				{
					var slot = 
						Instantiate(PlanetBuildingPrefab);
					slot.AttachToNguiParent(ConstructableBuildingsTable.gameObject);
					var slotView = slot.GetComponent<BuildingInfoHolder>();
					slotView.PopualteBuilding(building, Fleet);
					// Affordability is checked once when the list is built and is not rechecked
					// later.
					slotView.ConstructButton.isEnabled = Fleet.Stats.HasEnough(building.Price);

					var message = slotView.ConstructButton.gameObject.AddComponent<ButtonMessageCallback>();
					message.action = 
					() =>
					{
						ConstructableBuildingsListHolder.gameObject.SetActive(false);
						DoShowConstructionDialog(building);
					};
			});
			
			ConstructableBuildingsTable.repositionNow = true;
			ConstructableBuildingsTable.Reposition();
			
			ConstructableBuildingsListView.ResetPosition();
			
			StartCoroutine(DoConstructReposition());
		}
		else
		{
			DialogWindowManager.Instance
				.ShowDialog()
					.PopulateTitle(Localization.Get("TITLE_BUILDING_NOT_ENOUGH_BUILDINGS"))
					.PopulateSubTitle(Localization.Get("SUB_TITLE_BUILDING_NOT_ENOUGH_BUILDINGS"))
					.FinalizeLayout();
		}
	}

	/// <summary>
	/// Same two-step scroll reset as DoReposition, applied to the construction list after its
	/// earlier immediate reset.
	/// </summary>
	private IEnumerator DoConstructReposition()
	{
		yield return new WaitForEndOfFrame();
		
		ConstructableBuildingsListView.ResetPosition();
		
		yield return null;
		yield return null;
		
		ConstructableBuildingsListView.ResetPosition();
	}

	public void OnConstructHide()
	{
		ConstructableBuildingsListHolder.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the metal, crystal and artifact price; confirming installs the building by name key on
	/// the selected planet, then OnEnable rebuilds the list and SelectPlanet redraws the panel that
	/// OnEnable hid.
	/// </summary>
	public void DoShowConstructionDialog(PlanetaryBuildingViewModel building)
	{
		DialogWindowManager.Instance
			.ShowDialog()
				.PopulateTitle(Localization.Get("TITLE_BUILDING_CONSTUCT"))
				.PopulateSubTitle(Localization.Get("SUB_TITLE_CONSTUCT"))
				.AddBuilding(building)
				.AddEffect(building.Price.GetStat(EffectType.METAL), null)
				.AddEffect(building.Price.GetStat(EffectType.CRYSTALS), null)
				.AddEffect(building.Price.GetStat(EffectType.ARTIFACTS), null)
				.SetPositiveAction("BUTTON_BUILDING_CONSTRUCT",
				                   () =>
				                   {
						SelectedPlanet.Controller.ExecuteCommand(
							SelectedPlanet.InstallBuilding,
							building.NameKey);
						OnEnable();
						SelectPlanet(SelectedPlanet);
				})
				.FinalizeLayout();
	}

	/// <summary>
	/// Only acts when a building exists; the dialog lists the dismantle price per resource, and
	/// after demolishing only the panel is refreshed, not the planet list.
	/// </summary>
	public void OnDemolish()
	{
		if (SelectedPlanet.Building != null)
		{
			List<ItemEffect> price = SelectedPlanet.Building.GetDismantlePrice();
			DialogWindowManager.Instance
				.ShowDialog()
					.PopulateTitle(Localization.Get("TITLE_BUILDING_DEMOLISH"))
					.PopulateSubTitle(Localization.Get("SUB_TITLE_DEMOLISH"))
					.AddEffect(price.GetStat(EffectType.METAL), null)
					.AddEffect(price.GetStat(EffectType.CRYSTALS), null)
					.AddEffect(price.GetStat(EffectType.ARTIFACTS), null)
					.SetPositiveAction("BUTTON_BUILDING_DEMOLISH",
					                    () =>
											{
						SelectedPlanet.Controller.ExecuteCommand(
							SelectedPlanet.DemolishBuilding);
						SelectPlanet(SelectedPlanet);
					})
					.FinalizeLayout();
		}
	}

	/// <summary>
	/// The price is shown against Fleet.Stats; the confirm action is added only when the fleet has
	/// enough, so otherwise the dialog shows just the cost.
	/// </summary>
	public void OnUpgrade()
	{
		List<ItemEffect> price = SelectedPlanet.Building.GetCraftingPrice();
		DialogWindowHolder holder = 
			DialogWindowManager.Instance
				.ShowDialog()
					.PopulateTitle(Localization.Get("TITLE_BUILDING_UPGRADE"))
					.PopulateSubTitle(Localization.Get("SUB_TITLE_UPGRADE"))
					.AddEffect(price.GetStat(EffectType.METAL), Fleet.Stats)
					.AddEffect(price.GetStat(EffectType.CRYSTALS), Fleet.Stats)
					.AddEffect(price.GetStat(EffectType.ARTIFACTS), Fleet.Stats);
		
		if (Fleet.Stats.HasEnough(price))
			holder.SetPositiveAction("BUTTON_BUILDING_UPGRADE",
			                         () =>
			                         {
				SelectedPlanet.Controller.ExecuteCommand(
					SelectedPlanet.Building.UpgradeBuilding);
				SelectPlanet(SelectedPlanet);
			});
		
		holder.FinalizeLayout();
	}

	/// <summary>
	/// On confirmation, when the player fleet has ships, the first system in the planet's galaxy
	/// whose quest creator is free-roam supplies the quest; First throws InvalidOperationException
	/// if none matches. Without ships, a notice dialog is shown instead.
	/// </summary>
	public void OnProtect()
	{
		DialogWindowManager.Instance
			.ShowDialog()
				.PopulateTitle(Localization.Get("TITLE_PLANET_PROTECT"))
				.PopulateSubTitle(Localization.Get("SUB_TITLE_PLANET_PROTECT"))
				.SetPositiveAction("BUTTON_PLANET_PROTECT",
				() =>
				{
					GameRootManagerViewModel gameRoot = GameRootManagerView.GameRootManager;

					if (gameRoot.PlayerFleet.Ships.Count > 0)
					{
						QuestViewModel freeRoamQuest =
							SelectedPlanet
								.ParentStellarSystem
								.ParentGalaxy.Systems
								.First(system => system.QuestCreator.FreeRoam).QuestCreator;

						// The pre-mission save runs before the current quest and fleet position
						// are changed.
						gameRoot.Controller.ExecuteCommand(gameRoot.PreMissionSave);

						gameRoot.CurrentQuest = freeRoamQuest;
						gameRoot.PlayerFleet.CurrentPosition = 
							new FleetPosition(SelectedPlanet);
						
						// In story debug mode the free-roam quest is marked not completed before
						// it starts.
						if (Consts.STORY_DEBUG_MODE)
							freeRoamQuest.Completed = false;
						
						GameRootManagerView.ExecuteStartSelectedQuest();
					}
					else
					{
						DialogWindowManager.Instance
							.ShowDialog()
								.PopulateTitle(Localization.Get("TITLE_MENU_NO_QUEST"))
								.PopulateSubTitle(Localization.Get("TITLE_HAS_NO_SHIPS"))
								.SetNegativeTitle("MENU_BUTTON_CLOSE")
								.FinalizeLayout();
					}
				})
				.FinalizeLayout();
	}

	/// <summary>
	/// After the abandon command, OnEnable rebuilds the list and count and re-evaluates the
	/// selection.
	/// </summary>
	public void OnAbandon()
	{
		DialogWindowManager.Instance
			.ShowDialog()
				.PopulateTitle(Localization.Get("TITLE_BUILDING_ABANDON"))
				.PopulateSubTitle(Localization.Get("SUB_TITLE_ABANDON"))
				.SetPositiveAction(
					"BUTTON_PLANET_ABANDON",
					() =>
					{
					Fleet.Controller.ExecuteCommand(
						Fleet.AbandonPlanet,
						SelectedPlanet);
					OnEnable();
				})
				.FinalizeLayout();
	}
}
/// <summary>
/// Supplies the colonies view with a view model requested from the container's FleetController.
/// </summary>
public class FleetColoniesViewViewBase : FleetViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}
	
	public override void Bind()
	{
		base.Bind();
	}
}
public class PlanetUiInfoView : PlanetUiInfoViewViewBase
{
	/// <summary>
	/// Returns an empty string when the body, its name key or its parent system is missing;
	/// otherwise the localized system name directly followed by the orbit name of the planet.
	/// </summary>
	public override string GetName()
	{
		if (ExplorableBody == null ||
			ExplorableBody.NameKey == null ||
			ExplorableBody.ParentStellarSystem == null)
			return string.Empty;
		
		return Localization.Get(ExplorableBody.ParentStellarSystem.NameKey) +
			PlanetUiMapMarker.GetOrbitName(Planet.Orbit);
	}
}
public class PlanetUiInfoViewViewBase : ExplorableBodyUiInfoView
{
	#region Properties
	
	/// <summary>
	/// Inspector values for orbit and angle, copied into the PlanetViewModel by
	/// InitializeViewModel.
	/// </summary>
	[UnityEngine.HideInInspector]
	[UFGroup("View Model Properties")]
	public float _Orbit;
	
	[UFGroup("View Model Properties")]
	[UnityEngine.HideInInspector]
	public float _Angle;
	
	#endregion //Properties
	
	/// <summary>
	/// Typed view over ViewModelObject; reading it casts to PlanetViewModel.
	/// </summary>
	public PlanetViewModel Planet
	{
		get
		{
			return (PlanetViewModel)ViewModelObject;
		}
		set
		{
			ViewModelObject = value;
		}
	}
	
	public override System.Type ViewModelType
	{
		get
		{
			return typeof(PlanetViewModel);
		}
	}
	
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<PlanetController>());
	}
	
	public override void Bind()
	{
		base.Bind();
	}
	
	/// <summary>
	/// After base initialization, the inspector's _Orbit and _Angle are written onto the new planet
	/// view model.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel(viewModel);

		PlanetViewModel specificViewModel = (PlanetViewModel)viewModel;
		
		specificViewModel.Orbit = _Orbit;
		
		specificViewModel.Angle = _Angle;
	}
}
