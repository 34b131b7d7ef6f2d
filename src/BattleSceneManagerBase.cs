/*
 * Builds the dependency container for the battle scene. It lazily creates four view models and a
 * set of controllers, registers them with the container, injects, and then initializes each view
 * model through its controller. It also wires the battle root's Finish stream to a transition that
 * carries _FinishTransition into a TravelSceneManager. Each property getter creates its object on
 * first read unless a value was already injected or assigned, so Setup's registrations and every
 * later read share one instance per property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using System;


public class BattleSceneManagerBase : SceneManager {		
	
	/// <summary>
	/// Settings given to the travel scene on Finish; BattleSceneManager.Finish writes the game root
	/// into it first.
	/// </summary>
	public TravelSceneManagerSettings _FinishTransition = new TravelSceneManagerSettings();
	/// <summary>
	/// Read by BattleSceneManager.Setup for a game root to reuse instead of creating one.
	/// </summary>
	public BattleSceneManagerSettings _BattleSceneManagerSettings = new BattleSceneManagerSettings();
	
	//Backing fields
	private BattleRootViewModel _BattleRoot;
	/// <summary>
	/// Each backing store stays null until its first read, or until injection or a setter assigns
	/// it; a null here is what triggers lazy creation in the matching getter.
	/// </summary>
	private GameRootManagerViewModel _GameRootManager;
	private SelectionSystemViewModel _SelectionSystem;
	private InventoryManagerViewModel _InventoryManager;
	private BattleRootController _BattleRootController;
	private GalaxyController _GalaxyController;
	private StellarSystemController _StellarSystemController;
	private PlanetController _PlanetController;
	private StarController _StarController;
	private ExplorableBodyController _ExplorableBodyController;
	private FactionController _FactionController;
	private PlanetaryBuildingController _PlanetaryBuildingController;
	private StatusController _StatusController;
	private ActiveStatusController _ActiveStatusController;
	private FleetController _FleetController;
	private ShipController _ShipController;
	private ItemController _ItemController;
	private WeaponItemController _WeaponItemController;
	private SupportItemController _SupportItemController;
	private ShipHullController _ShipHullController;
	private InventoryManagerController _InventoryManagerController;
	private ShipSlotController _ShipSlotController;
	private WeaponSlotController _WeaponSlotController;
	private ItemSlotController _ItemSlotController;
	private SelectionSystemController _SelectionSystemController;
	private StoryEventManagerController _StoryEventManagerController;
	private GameRootManagerController _GameRootManagerController;
	private PlayerBaseController _PlayerBaseController;
	private QuestController _QuestController;
	private ResearchableTechController _ResearchableTechController;
	private StoryEventController _StoryEventController;
	
	/// <summary>
	/// The injection key is the same name passed to CreateInstanceViewModel and to the registration
	/// in Setup, so all three refer to one view model slot.
	/// </summary>
	[Inject("BattleRoot")]	
	public virtual BattleRootViewModel BattleRoot {
		get {
			// Created through BattleRootController, so reading this first also creates that
			// controller if it was still null.
			if ( _BattleRoot == null )
				  _BattleRoot = CreateInstanceViewModel<BattleRootViewModel>(
                                          BattleRootController, "BattleRoot");
			return _BattleRoot;
		} 
		// Assigning null makes the next read create a fresh view model through the controller.
		set {
			_BattleRoot = value;
		} 
	}

	/// <summary>
	/// BattleSceneManager.Setup may assign this from the scene settings before base.Setup; the
	/// getter then returns that object and never creates one.
	/// </summary>
	[Inject("GameRootManager")]	
	public virtual GameRootManagerViewModel GameRootManager {
		get {
			if ( _GameRootManager == null )
				  _GameRootManager = CreateInstanceViewModel<GameRootManagerViewModel>(
                                          GameRootManagerController, "GameRootManager");
			return _GameRootManager;
		} 
		set {
			_GameRootManager = value;
		} 
	}

	/// <summary>
	/// Created through SelectionSystemController under the key SelectionSystem, and initialized by
	/// that controller at the end of Setup.
	/// </summary>
	[Inject("SelectionSystem")]	
	public virtual SelectionSystemViewModel SelectionSystem {
		get {
			if ( _SelectionSystem == null )
				  _SelectionSystem = CreateInstanceViewModel<SelectionSystemViewModel>(
                                          SelectionSystemController, "SelectionSystem");
			return _SelectionSystem;
		} 
		set {
			_SelectionSystem = value;
		} 
	}

	/// <summary>
	/// Created through InventoryManagerController under its own key, and initialized by that
	/// controller last in Setup.
	/// </summary>
	[Inject("InventoryManager")]	
	public virtual InventoryManagerViewModel InventoryManager {
		get {
			if ( _InventoryManager == null )
				  _InventoryManager = CreateInstanceViewModel<InventoryManagerViewModel>(
                                          InventoryManagerController, "InventoryManager");
			return _InventoryManager;
		} 
		set {
			_InventoryManager = value;
		} 
	}

	/// <summary>
	/// Each controller getter builds its controller with Container as it is at first read, so the
	/// controllers resolve against the registrations made in Setup.
	/// </summary>
	[Inject]
	public virtual BattleRootController BattleRootController {
		get {
			if ( _BattleRootController == null )
				_BattleRootController = new BattleRootController{ Container = this.Container };
			return _BattleRootController;
		}
		// Assigning null makes the next read build a new controller with the current Container.
		set {
			_BattleRootController = value;			
		}
	}

	[Inject]
	public virtual GalaxyController GalaxyController {
		get {
			if ( _GalaxyController == null )
				_GalaxyController = new GalaxyController{ Container = this.Container };
			return _GalaxyController;
		}
		set {
			_GalaxyController = value;			
		}
	}

	[Inject]
	public virtual StellarSystemController StellarSystemController {
		get {
			if ( _StellarSystemController == null )
				_StellarSystemController = new StellarSystemController{ Container = this.Container };
			return _StellarSystemController;
		}
		set {
			_StellarSystemController = value;			
		}
	}

	[Inject]
	public virtual PlanetController PlanetController {
		get {
			if ( _PlanetController == null )
				_PlanetController = new PlanetController{ Container = this.Container };
			return _PlanetController;
		}
		set {
			_PlanetController = value;			
		}
	}

	[Inject]
	public virtual StarController StarController {
		get {
			if ( _StarController == null )
				_StarController = new StarController{ Container = this.Container };
			return _StarController;
		}
		set {
			_StarController = value;			
		}
	}

	[Inject]
	public virtual ExplorableBodyController ExplorableBodyController {
		get {
			if ( _ExplorableBodyController == null )
				_ExplorableBodyController = new ExplorableBodyController{ Container = this.Container };
			return _ExplorableBodyController;
		}
		set {
			_ExplorableBodyController = value;			
		}
	}

	[Inject]
	public virtual FactionController FactionController {
		get {
			if ( _FactionController == null )
				_FactionController = new FactionController{ Container = this.Container };
			return _FactionController;
		}
		set {
			_FactionController = value;			
		}
	}

	[Inject]
	public virtual PlanetaryBuildingController PlanetaryBuildingController {
		get {
			if ( _PlanetaryBuildingController == null )
				_PlanetaryBuildingController = new PlanetaryBuildingController{ Container = this.Container };
			return _PlanetaryBuildingController;
		}
		set {
			_PlanetaryBuildingController = value;			
		}
	}

	[Inject]
	public virtual StatusController StatusController {
		get {
			if ( _StatusController == null )
				_StatusController = new StatusController{ Container = this.Container };
			return _StatusController;
		}
		set {
			_StatusController = value;			
		}
	}

	[Inject]
	public virtual ActiveStatusController ActiveStatusController {
		get {
			if ( _ActiveStatusController == null )
				_ActiveStatusController = new ActiveStatusController{ Container = this.Container };
			return _ActiveStatusController;
		}
		set {
			_ActiveStatusController = value;			
		}
	}

	/// <summary>
	/// Registered in Setup, but not initialized against a view model there; only the four
	/// view-model controllers are.
	/// </summary>
	[Inject]
	public virtual FleetController FleetController {
		get {
			if ( _FleetController == null )
				_FleetController = new FleetController{ Container = this.Container };
			return _FleetController;
		}
		set {
			_FleetController = value;			
		}
	}

	[Inject]
	public virtual ShipController ShipController {
		get {
			if ( _ShipController == null )
				_ShipController = new ShipController{ Container = this.Container };
			return _ShipController;
		}
		set {
			_ShipController = value;			
		}
	}

	[Inject]
	public virtual ItemController ItemController {
		get {
			if ( _ItemController == null )
				_ItemController = new ItemController{ Container = this.Container };
			return _ItemController;
		}
		set {
			_ItemController = value;			
		}
	}

	[Inject]
	public virtual WeaponItemController WeaponItemController {
		get {
			if ( _WeaponItemController == null )
				_WeaponItemController = new WeaponItemController{ Container = this.Container };
			return _WeaponItemController;
		}
		set {
			_WeaponItemController = value;			
		}
	}

	[Inject]
	public virtual SupportItemController SupportItemController {
		get {
			if ( _SupportItemController == null )
				_SupportItemController = new SupportItemController{ Container = this.Container };
			return _SupportItemController;
		}
		set {
			_SupportItemController = value;			
		}
	}

	[Inject]
	public virtual ShipHullController ShipHullController {
		get {
			if ( _ShipHullController == null )
				_ShipHullController = new ShipHullController{ Container = this.Container };
			return _ShipHullController;
		}
		set {
			_ShipHullController = value;			
		}
	}

	[Inject]
	public virtual InventoryManagerController InventoryManagerController {
		get {
			if ( _InventoryManagerController == null )
				_InventoryManagerController = new InventoryManagerController{ Container = this.Container };
			return _InventoryManagerController;
		}
		set {
			_InventoryManagerController = value;			
		}
	}

	[Inject]
	public virtual ShipSlotController ShipSlotController {
		get {
			if ( _ShipSlotController == null )
				_ShipSlotController = new ShipSlotController{ Container = this.Container };
			return _ShipSlotController;
		}
		set {
			_ShipSlotController = value;			
		}
	}

	[Inject]
	public virtual WeaponSlotController WeaponSlotController {
		get {
			if ( _WeaponSlotController == null )
				_WeaponSlotController = new WeaponSlotController{ Container = this.Container };
			return _WeaponSlotController;
		}
		set {
			_WeaponSlotController = value;			
		}
	}

	[Inject]
	public virtual ItemSlotController ItemSlotController {
		get {
			if ( _ItemSlotController == null )
				_ItemSlotController = new ItemSlotController{ Container = this.Container };
			return _ItemSlotController;
		}
		set {
			_ItemSlotController = value;			
		}
	}

	[Inject]
	public virtual SelectionSystemController SelectionSystemController {
		get {
			if ( _SelectionSystemController == null )
				_SelectionSystemController = new SelectionSystemController{ Container = this.Container };
			return _SelectionSystemController;
		}
		set {
			_SelectionSystemController = value;			
		}
	}

	[Inject]
	public virtual StoryEventManagerController StoryEventManagerController {
		get {
			if ( _StoryEventManagerController == null )
				_StoryEventManagerController = new StoryEventManagerController{ Container = this.Container };
			return _StoryEventManagerController;
		}
		set {
			_StoryEventManagerController = value;			
		}
	}

	/// <summary>
	/// BattleSceneManager.Load runs the new-game command through this controller, and Setup
	/// initializes GameRootManager with it.
	/// </summary>
	[Inject]
	public virtual GameRootManagerController GameRootManagerController {
		get {
			if ( _GameRootManagerController == null )
				_GameRootManagerController = new GameRootManagerController{ Container = this.Container };
			return _GameRootManagerController;
		}
		set {
			_GameRootManagerController = value;			
		}
	}

	[Inject]
	public virtual PlayerBaseController PlayerBaseController {
		get {
			if ( _PlayerBaseController == null )
				_PlayerBaseController = new PlayerBaseController{ Container = this.Container };
			return _PlayerBaseController;
		}
		set {
			_PlayerBaseController = value;			
		}
	}

	[Inject]
	public virtual QuestController QuestController {
		get {
			if ( _QuestController == null )
				_QuestController = new QuestController{ Container = this.Container };
			return _QuestController;
		}
		set {
			_QuestController = value;			
		}
	}

	[Inject]
	public virtual ResearchableTechController ResearchableTechController {
		get {
			if ( _ResearchableTechController == null )
				_ResearchableTechController = new ResearchableTechController{ Container = this.Container };
			return _ResearchableTechController;
		}
		set {
			_ResearchableTechController = value;			
		}
	}

	[Inject]
	public virtual StoryEventController StoryEventController {
		get {
			if ( _StoryEventController == null )
				_StoryEventController = new StoryEventController{ Container = this.Container };
			return _StoryEventController;
		}
		set {
			_StoryEventController = value;			
		}
	}

	/// <summary>
	/// Order matters here. All registrations come first, InjectAll runs after every one of them,
	/// and controller initialization runs only after InjectAll.
	/// </summary>
	public override void Setup() {
		base.Setup();
		//ViewModel Registrations
		Container.RegisterViewModel<BattleRootViewModel>(BattleRoot, "BattleRoot");
		// Registers whatever GameRootManager holds at this point, which is the settings' game root
		// when BattleSceneManager.Setup assigned one.
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		Container.RegisterViewModel<GameRootManagerViewModel>(GameRootManager, "GameRootManager");
		// SelectionSystem and InventoryManager are registered under the same names as their Inject
		// keys.
		Container.RegisterViewModel<SelectionSystemViewModel>(SelectionSystem, "SelectionSystem");
		Container.RegisterViewModel<SelectionSystemViewModel>(SelectionSystem, "SelectionSystem");
		Container.RegisterViewModel<SelectionSystemViewModel>(SelectionSystem, "SelectionSystem");
		Container.RegisterViewModel<SelectionSystemViewModel>(SelectionSystem, "SelectionSystem");
		Container.RegisterViewModel<SelectionSystemViewModel>(SelectionSystem, "SelectionSystem");
		Container.RegisterViewModel<InventoryManagerViewModel>(InventoryManager, "InventoryManager");
		Container.RegisterViewModel<InventoryManagerViewModel>(InventoryManager, "InventoryManager");
		Container.RegisterViewModel<InventoryManagerViewModel>(InventoryManager, "InventoryManager");
		Container.RegisterViewModel<InventoryManagerViewModel>(InventoryManager, "InventoryManager");
		//Controller Registrations
		Container.RegisterController<BattleRootController>(BattleRootController);
		Container.RegisterController<GalaxyController>(GalaxyController);
		Container.RegisterController<StellarSystemController>(StellarSystemController);
		Container.RegisterController<PlanetController>(PlanetController);
		Container.RegisterController<StarController>(StarController);
		Container.RegisterController<ExplorableBodyController>(ExplorableBodyController);
		Container.RegisterController<FactionController>(FactionController);
		Container.RegisterController<PlanetaryBuildingController>(PlanetaryBuildingController);
		Container.RegisterController<StatusController>(StatusController);
		Container.RegisterController<ActiveStatusController>(ActiveStatusController);
		Container.RegisterController<FleetController>(FleetController);
		Container.RegisterController<ShipController>(ShipController);
		Container.RegisterController<ItemController>(ItemController);
		Container.RegisterController<WeaponItemController>(WeaponItemController);
		Container.RegisterController<SupportItemController>(SupportItemController);
		Container.RegisterController<ShipHullController>(ShipHullController);
		Container.RegisterController<InventoryManagerController>(InventoryManagerController);
		Container.RegisterController<ShipSlotController>(ShipSlotController);
		Container.RegisterController<WeaponSlotController>(WeaponSlotController);
		Container.RegisterController<ItemSlotController>(ItemSlotController);
		Container.RegisterController<SelectionSystemController>(SelectionSystemController);
		Container.RegisterController<StoryEventManagerController>(StoryEventManagerController);
		Container.RegisterController<GameRootManagerController>(GameRootManagerController);
		Container.RegisterController<PlayerBaseController>(PlayerBaseController);
		Container.RegisterController<QuestController>(QuestController);
		Container.RegisterController<ResearchableTechController>(ResearchableTechController);
		Container.RegisterController<StoryEventController>(StoryEventController);
		// Runs once every view model and controller above is registered.
		Container.InjectAll();		
		// Each of the four controllers is initialized with the view model it created in the
		// matching getter.
		BattleRootController.Initialize(BattleRoot);
		GameRootManagerController.Initialize(GameRootManager);
		SelectionSystemController.Initialize(SelectionSystem);
		InventoryManagerController.Initialize(InventoryManager);
	}

	/// <summary>
	/// Runs in the transition callback after the travel scene has received _FinishTransition; it is
	/// empty here so that subclasses can add work.
	/// </summary>
	public virtual void FinishTransitionComplete(TravelSceneManager sceneManager) {
	}

	/// <summary>
	/// Returns the configured list as it is; Finish calls ToArray on the result, so a null _Scenes
	/// makes Finish throw.
	/// </summary>
	public virtual IEnumerable<string> GetFinishScenes() {
		return _FinishTransition._Scenes;
	}	
	
	/// <summary>
	/// Starts the transition to a TravelSceneManager with the scenes from GetFinishScenes.
	/// </summary>
	public virtual void Finish() {
		GameManager.TransitionLevel<TravelSceneManager>(( container ) => { 
			// The new manager receives this settings object itself rather than a copy, so writes
			// made to _FinishTransition before the callback runs reach the travel scene.
			container._TravelSceneManagerSettings = _FinishTransition;
			// Called after the settings are assigned, so overrides can rely on them.
			FinishTransitionComplete(container);
		}, GetFinishScenes().ToArray());
	}

	public override void Initialize() {
		base.Initialize();
		// Any Finish signal from the battle root triggers the transition; DisposeWith ties the
		// subscription to gameObject.
		BattleRoot.Finish.Subscribe( _ => Finish() ).DisposeWith(gameObject);
	}
}
