/*
 * Sets up the player-base scene's dependency container and moves the player on to the travel or
 * menu scene. Every view model and controller property creates its object lazily on first read, so
 * whichever of injection, a setter or Setup touches it first fixes the instance. Setup registers
 * the three named view models, then all controllers, runs InjectAll, and only then initializes
 * each view model with its controller. Initialize subscribes to two game-root commands. Each
 * command builds a transition: the outgoing settings object is handed to the new scene manager
 * before an overridable completion hook runs, and the scene list is taken from the same settings.
 */
using System.Linq;
using UniRx;

/// <summary>
/// Subclasses override Setup and StartSelectedQuest to decide where the game root comes from and
/// what the next scene receives; the base members here supply the defaults those overrides call
/// into.
/// </summary>
public class PlayerBaseSceneManagerBase : SceneManager
{
    /// <summary>
    /// Settings given to the travel scene manager when StartSelectedQuest runs; its _Scenes list
    /// also decides which scenes that transition loads.
    /// </summary>
    public TravelSceneManagerSettings _StartSelectedQuestTransition = new TravelSceneManagerSettings();
    /// <summary>
    /// Settings given to the main menu manager by GoLoading; its _Scenes list is the set of scenes
    /// loaded for that transition.
    /// </summary>
    public MainMenuManagerSettings _GoToMenuTransition = new MainMenuManagerSettings();
    /// <summary>
    /// Settings for this scene, read by the derived Setup to choose between a game root it was
    /// given, a save slot to load, or a new game.
    /// </summary>
    public PlayerBaseSceneManagerSettings _PlayerBaseSceneManagerSettings = new PlayerBaseSceneManagerSettings();

    /// <summary>
    /// The key here matches the name used in Setup's RegisterViewModel call, so injection can
    /// resolve this view model by name. On first read the getter builds the instance through
    /// CreateInstanceViewModel with GameRootManagerController, which creates that controller as
    /// well if it does not exist yet.
    /// </summary>
    [Inject("GameRootManager")]
    public virtual GameRootManagerViewModel GameRootManager { get { if (_GameRootManager == null)
           _GameRootManager = CreateInstanceViewModel<GameRootManagerViewModel>(GameRootManagerController, "GameRootManager"); return _GameRootManager; } set { _GameRootManager = value; } }
    private GameRootManagerViewModel _GameRootManager;

    /// <summary>
    /// Lazily created like GameRootManager; SelectionSystemController is passed to the factory, and
    /// reading this property first also creates that controller.
    /// </summary>
    [Inject("SelectionSystem")]
    public virtual SelectionSystemViewModel SelectionSystem { get { if (_SelectionSystem == null)
           _SelectionSystem = CreateInstanceViewModel<SelectionSystemViewModel>(SelectionSystemController, "SelectionSystem"); return _SelectionSystem; } set { _SelectionSystem = value; } }
    private SelectionSystemViewModel _SelectionSystem;

    /// <summary>
    /// Lazily created like GameRootManager, with InventoryManagerController as the controller
    /// passed to the factory.
    /// </summary>
    [Inject("InventoryManager")]
    public virtual InventoryManagerViewModel InventoryManager { get { if (_InventoryManager == null)
           _InventoryManager = CreateInstanceViewModel<InventoryManagerViewModel>(InventoryManagerController, "InventoryManager"); return _InventoryManager; } set { _InventoryManager = value; } }
    private InventoryManagerViewModel _InventoryManager;

    /// <summary>
    /// Each controller property below copies the current Container value into the controller when
    /// it is first read. A controller first read before Container is assigned keeps that earlier
    /// value. The setter lets injection or a subclass supply a different instance before the first
    /// read.
    /// </summary>
    [Inject]
    public virtual PlayerBaseController PlayerBaseController { get { if (_PlayerBaseController == null)
           _PlayerBaseController = new PlayerBaseController() { Container = Container }; return _PlayerBaseController; } set { _PlayerBaseController = value; } }
    private PlayerBaseController _PlayerBaseController;

    [Inject]
    public virtual QuestController QuestController { get { if (_QuestController == null)
           _QuestController = new QuestController() { Container = Container }; return _QuestController; } set { _QuestController = value; } }
    private QuestController _QuestController;

    [Inject]
    public virtual ResearchableTechController ResearchableTechController { get { if (_ResearchableTechController == null)
           _ResearchableTechController = new ResearchableTechController() { Container = Container }; return _ResearchableTechController; } set { _ResearchableTechController = value; } }
    private ResearchableTechController _ResearchableTechController;

    [Inject]
    public virtual GalaxyController GalaxyController { get { if (_GalaxyController == null)
           _GalaxyController = new GalaxyController() { Container = Container }; return _GalaxyController; } set { _GalaxyController = value; } }
    private GalaxyController _GalaxyController;

    [Inject]
    public virtual StellarSystemController StellarSystemController { get { if (_StellarSystemController == null)
           _StellarSystemController = new StellarSystemController() { Container = Container }; return _StellarSystemController; } set { _StellarSystemController = value; } }
    private StellarSystemController _StellarSystemController;

    [Inject]
    public virtual PlanetController PlanetController { get { if (_PlanetController == null)
           _PlanetController = new PlanetController() { Container = Container }; return _PlanetController; } set { _PlanetController = value; } }
    private PlanetController _PlanetController;

    [Inject]
    public virtual StarController StarController { get { if (_StarController == null)
           _StarController = new StarController() { Container = Container }; return _StarController; } set { _StarController = value; } }
    private StarController _StarController;

    [Inject]
    public virtual ExplorableBodyController ExplorableBodyController { get { if (_ExplorableBodyController == null)
           _ExplorableBodyController = new ExplorableBodyController() { Container = Container }; return _ExplorableBodyController; } set { _ExplorableBodyController = value; } }
    private ExplorableBodyController _ExplorableBodyController;

    [Inject]
    public virtual FactionController FactionController { get { if (_FactionController == null)
           _FactionController = new FactionController() { Container = Container }; return _FactionController; } set { _FactionController = value; } }
    private FactionController _FactionController;

    [Inject]
    public virtual PlanetaryBuildingController PlanetaryBuildingController { get { if (_PlanetaryBuildingController == null)
           _PlanetaryBuildingController = new PlanetaryBuildingController() { Container = Container }; return _PlanetaryBuildingController; } set { _PlanetaryBuildingController = value; } }
    private PlanetaryBuildingController _PlanetaryBuildingController;

    [Inject]
    public virtual StatusController StatusController { get { if (_StatusController == null)
           _StatusController = new StatusController() { Container = Container }; return _StatusController; } set { _StatusController = value; } }
    private StatusController _StatusController;

    [Inject]
    public virtual ActiveStatusController ActiveStatusController { get { if (_ActiveStatusController == null)
           _ActiveStatusController = new ActiveStatusController() { Container = Container }; return _ActiveStatusController; } set { _ActiveStatusController = value; } }
    private ActiveStatusController _ActiveStatusController;

    [Inject]
    public virtual FleetController FleetController { get { if (_FleetController == null)
           _FleetController = new FleetController() { Container = Container }; return _FleetController; } set { _FleetController = value; } }
    private FleetController _FleetController;

    [Inject]
    public virtual ShipController ShipController { get { if (_ShipController == null)
           _ShipController = new ShipController() { Container = Container }; return _ShipController; } set { _ShipController = value; } }
    private ShipController _ShipController;

    [Inject]
    public virtual ItemController ItemController { get { if (_ItemController == null)
           _ItemController = new ItemController() { Container = Container }; return _ItemController; } set { _ItemController = value; } }
    private ItemController _ItemController;

    [Inject]
    public virtual WeaponItemController WeaponItemController { get { if (_WeaponItemController == null)
           _WeaponItemController = new WeaponItemController() { Container = Container }; return _WeaponItemController; } set { _WeaponItemController = value; } }
    private WeaponItemController _WeaponItemController;

    [Inject]
    public virtual SupportItemController SupportItemController { get { if (_SupportItemController == null)
           _SupportItemController = new SupportItemController() { Container = Container }; return _SupportItemController; } set { _SupportItemController = value; } }
    private SupportItemController _SupportItemController;

    [Inject]
    public virtual ShipHullController ShipHullController { get { if (_ShipHullController == null)
           _ShipHullController = new ShipHullController() { Container = Container }; return _ShipHullController; } set { _ShipHullController = value; } }
    private ShipHullController _ShipHullController;

    [Inject]
    public virtual InventoryManagerController InventoryManagerController { get { if (_InventoryManagerController == null)
           _InventoryManagerController = new InventoryManagerController() { Container = Container }; return _InventoryManagerController; } set { _InventoryManagerController = value; } }
    private InventoryManagerController _InventoryManagerController;

    [Inject]
    public virtual ShipSlotController ShipSlotController { get { if (_ShipSlotController == null)
           _ShipSlotController = new ShipSlotController() { Container = Container }; return _ShipSlotController; } set { _ShipSlotController = value; } }
    private ShipSlotController _ShipSlotController;

    [Inject]
    public virtual WeaponSlotController WeaponSlotController { get { if (_WeaponSlotController == null)
           _WeaponSlotController = new WeaponSlotController() { Container = Container }; return _WeaponSlotController; } set { _WeaponSlotController = value; } }
    private WeaponSlotController _WeaponSlotController;

    [Inject]
    public virtual ItemSlotController ItemSlotController { get { if (_ItemSlotController == null)
           _ItemSlotController = new ItemSlotController() { Container = Container }; return _ItemSlotController; } set { _ItemSlotController = value; } }
    private ItemSlotController _ItemSlotController;

    [Inject]
    public virtual SelectionSystemController SelectionSystemController { get { if (_SelectionSystemController == null)
           _SelectionSystemController = new SelectionSystemController() { Container = Container }; return _SelectionSystemController; } set { _SelectionSystemController = value; } }
    private SelectionSystemController _SelectionSystemController;

    [Inject]
    public virtual BattleRootController BattleRootController { get { if (_BattleRootController == null)
           _BattleRootController = new BattleRootController() { Container = Container }; return _BattleRootController; } set { _BattleRootController = value; } }
    private BattleRootController _BattleRootController;

    [Inject]
    public virtual StoryEventManagerController StoryEventManagerController { get { if (_StoryEventManagerController == null)
           _StoryEventManagerController = new StoryEventManagerController() { Container = Container }; return _StoryEventManagerController; } set { _StoryEventManagerController = value; } }
    private StoryEventManagerController _StoryEventManagerController;

    [Inject]
    public virtual GameRootManagerController GameRootManagerController { get { if (_GameRootManagerController == null)
           _GameRootManagerController = new GameRootManagerController() { Container = Container }; return _GameRootManagerController; } set { _GameRootManagerController = value; } }
    private GameRootManagerController _GameRootManagerController;

    [Inject]
    public virtual StoryEventController StoryEventController { get { if (_StoryEventController == null)
           _StoryEventController = new StoryEventController() { Container = Container }; return _StoryEventController; } set { _StoryEventController = value; } }
    private StoryEventController _StoryEventController;

    /// <summary>
    /// Order matters here: registrations come before InjectAll so the container can resolve them,
    /// and the Initialize calls come last so controllers and view models already have their
    /// injected members.
    /// </summary>
    public override void Setup()
    {
        // Runs the base scene setup before anything below reads Container.
        base.Setup();

        // Reading the view model properties here creates any instance not yet set, then registers
        // it under the same key its [Inject] attribute names. Other objects injected from this
        // container therefore receive these exact instances.
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(GameRootManager, "GameRootManager");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(SelectionSystem, "SelectionSystem");
        Container.RegisterViewModel(InventoryManager, "InventoryManager");
        Container.RegisterViewModel(InventoryManager, "InventoryManager");
        Container.RegisterViewModel(InventoryManager, "InventoryManager");
        Container.RegisterViewModel(InventoryManager, "InventoryManager");

        // Controllers are registered by type with no key, which matches their plain [Inject]
        // attributes. Each property read creates the controller if needed.
        Container.RegisterController(PlayerBaseController);
        Container.RegisterController(QuestController);
        Container.RegisterController(ResearchableTechController);
        Container.RegisterController(GalaxyController);
        Container.RegisterController(StellarSystemController);
        Container.RegisterController(PlanetController);
        Container.RegisterController(StarController);
        Container.RegisterController(ExplorableBodyController);
        Container.RegisterController(FactionController);
        Container.RegisterController(PlanetaryBuildingController);
        Container.RegisterController(StatusController);
        Container.RegisterController(ActiveStatusController);
        Container.RegisterController(FleetController);
        Container.RegisterController(ShipController);
        Container.RegisterController(ItemController);
        Container.RegisterController(WeaponItemController);
        Container.RegisterController(SupportItemController);
        Container.RegisterController(ShipHullController);
        Container.RegisterController(InventoryManagerController);
        Container.RegisterController(ShipSlotController);
        Container.RegisterController(WeaponSlotController);
        Container.RegisterController(ItemSlotController);
        Container.RegisterController(SelectionSystemController);
        Container.RegisterController(BattleRootController);
        Container.RegisterController(StoryEventManagerController);
        Container.RegisterController(GameRootManagerController);
        Container.RegisterController(StoryEventController);

        // Fills [Inject] members on everything registered so far; view models and controllers
        // created earlier only get their dependencies from this call.
        Container.InjectAll();

        // Each view model is initialized by the controller that was also passed to
        // CreateInstanceViewModel for it. This runs after injection, so the controller's own
        // dependencies are already filled.
        GameRootManagerController.Initialize(GameRootManager);
        SelectionSystemController.Initialize(SelectionSystem);
        InventoryManagerController.Initialize(InventoryManager);
    }

    /// <summary>
    /// Empty hook run inside the transition callback after the travel scene manager has received
    /// its settings. Override it to act on the new scene manager once those settings are in place.
    /// </summary>
    public virtual void StartSelectedQuestTransitionComplete(TravelSceneManager sceneManager) { }

    /// <summary>
    /// Virtual so a subclass can load a different scene list without changing the settings object.
    /// StartSelectedQuest takes this sequence into an array once, when the transition starts.
    /// </summary>
    public virtual System.Collections.Generic.IEnumerable<string> GetStartSelectedQuestScenes() => _StartSelectedQuestTransition._Scenes;

    /// <summary>
    /// The callback assigns the settings first so the completion hook already sees them on the new
    /// manager. Because the same settings object is handed over, any change a subclass makes before
    /// calling this, such as setting GameRoot, reaches the travel scene.
    /// </summary>
    public virtual void StartSelectedQuest() => GameManager.TransitionLevel<TravelSceneManager>(container => { container._TravelSceneManagerSettings = _StartSelectedQuestTransition; StartSelectedQuestTransitionComplete(container); }, GetStartSelectedQuestScenes().ToArray());

    /// <summary>
    /// Empty hook called after the main menu manager has received _GoToMenuTransition; override to
    /// act on it.
    /// </summary>
    public virtual void GoToMenuTransitionComplete(MainMenuManager sceneManager) { }

    /// <summary>
    /// Scene list for the menu transition, read once per GoLoading call.
    /// </summary>
    public virtual System.Collections.Generic.IEnumerable<string> GetGoToMenuScenes() => _GoToMenuTransition._Scenes;

    /// <summary>
    /// Mirrors StartSelectedQuest but targets MainMenuManager with the menu settings. It is
    /// triggered by the GoLoading command subscribed in Initialize.
    /// </summary>
    public virtual void GoLoading() => GameManager.TransitionLevel<MainMenuManager>(container => { container._MainMenuManagerSettings = _GoToMenuTransition; GoToMenuTransitionComplete(container); }, GetGoToMenuScenes().ToArray());

    /// <summary>
    /// One StartSelectedQuest or GoLoading command runs its transition once. Both subscriptions are
    /// disposed together with this GameObject.
    /// </summary>
    public override void Initialize()
    {
        // The base initialization runs before the command subscriptions are added.
        base.Initialize();

        // Reading GameRootManager here returns whatever instance Setup left in place, which a
        // subclass may have replaced, so the subscription follows that instance.
        GameRootManager.StartSelectedQuest.Subscribe(_ => StartSelectedQuest()).DisposeWith(this.gameObject);
        GameRootManager.GoLoading.Subscribe(_ => GoLoading()).DisposeWith(this.gameObject);
    }
}
