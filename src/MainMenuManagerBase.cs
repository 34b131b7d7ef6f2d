/*
 * Sets up the main menu scene. It lazily creates the MainMenu view model and its controller, then
 * registers, injects and initializes them in Setup. Initialize subscribes the menu's three
 * commands to three transitions, and each transition hands its own settings object to the next
 * scene manager before calling an overridable hook.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using System;


public class MainMenuManagerBase : SceneManager {		
	
	/// <summary>
	/// Each transition owns one settings object, and the destination scene receives that object
	/// itself, so later edits to it remain visible there.
	/// </summary>
	public PlayerBaseSceneManagerSettings _StartNewGameTransition = new PlayerBaseSceneManagerSettings();
	public PlayerBaseSceneManagerSettings _LoadGameTransition = new PlayerBaseSceneManagerSettings();
	public TravelSceneManagerSettings _LoadTravelGameTransition = new TravelSceneManagerSettings();
	public MainMenuManagerSettings _MainMenuManagerSettings = new MainMenuManagerSettings();
	
	//Backing fields
	private MainMenuViewModel _MainMenu;
	private MainMenuController _MainMenuController;
	
	[Inject("MainMenu")]	
	public virtual MainMenuViewModel MainMenu {
		get {
			if ( _MainMenu == null )
				  _MainMenu = CreateInstanceViewModel<MainMenuViewModel>(
                                          MainMenuController, "MainMenu");
			return _MainMenu;
		} 
		set {
			_MainMenu = value;
		} 
	}

	[Inject]
	public virtual MainMenuController MainMenuController {
		get {
			if ( _MainMenuController == null )
				_MainMenuController = new MainMenuController{ Container = this.Container };
			return _MainMenuController;
		}
		set {
			_MainMenuController = value;			
		}
	}

	/// <summary>
	/// Registration comes before InjectAll, and Initialize comes last, so the controller works on
	/// the registered and injected view model.
	/// </summary>
	public override void Setup() {
		base.Setup();
		//ViewModel Registrations
		Container.RegisterViewModel<MainMenuViewModel>(MainMenu, "MainMenu");
		//Controller Registrations
		Container.RegisterController<MainMenuController>(MainMenuController);
		Container.InjectAll();		
		MainMenuController.Initialize(MainMenu);
	}

	public virtual void StartNewGameTransitionComplete(PlayerBaseSceneManager sceneManager) {
	}

	public virtual IEnumerable<string> GetStartNewGameScenes() {
		return _StartNewGameTransition._Scenes;
	}	
	
	/// <summary>
	/// The scene list must be non-null because ToArray is called on it; the callback assigns the
	/// settings before the hook runs.
	/// </summary>
	public virtual void StartNewGame() {
		GameManager.TransitionLevel<PlayerBaseSceneManager>(( container ) => { 
			container._PlayerBaseSceneManagerSettings = _StartNewGameTransition;
			StartNewGameTransitionComplete(container);
		}, GetStartNewGameScenes().ToArray());

	}

	public virtual void LoadGameTransitionComplete(PlayerBaseSceneManager sceneManager) {
	}

	public virtual IEnumerable<string> GetLoadGameScenes() {
		return _LoadGameTransition._Scenes;
	}	
	
	public virtual void LoadGame() {
		GameManager.TransitionLevel<PlayerBaseSceneManager>(( container ) => { 
			container._PlayerBaseSceneManagerSettings = _LoadGameTransition;
			LoadGameTransitionComplete(container);
		}, GetLoadGameScenes().ToArray());

	}

	public virtual void LoadTravelGameTransitionComplete(TravelSceneManager sceneManager) {
	}

	public virtual IEnumerable<string> GetLoadTravelGameScenes() {
		return _LoadTravelGameTransition._Scenes;
	}	
	
	/// <summary>
	/// Unlike the other two transitions, this one targets TravelSceneManager and passes
	/// TravelSceneManagerSettings.
	/// </summary>
	public virtual void LoadTravelGame() {
		GameManager.TransitionLevel<TravelSceneManager>(( container ) => { 
			container._TravelSceneManagerSettings = _LoadTravelGameTransition;
			LoadTravelGameTransitionComplete(container);
		}, GetLoadTravelGameScenes().ToArray());

	}

	/// <summary>
	/// Each command is mapped to one transition, and the subscriptions are tied to gameObject
	/// through DisposeWith.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		MainMenu.StartNewGame.Subscribe( _ => StartNewGame() ).DisposeWith(gameObject);
		MainMenu.LoadGame.Subscribe( _ => LoadGame() ).DisposeWith(gameObject);
		MainMenu.LoadTravelGame.Subscribe( _ => LoadTravelGame() ).DisposeWith(gameObject);
	}
}
