/*
 * Main menu scene whose overrides adjust each transition's settings after the base class has
 * started that transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class MainMenuManager : MainMenuManagerBase {
	
	public string LoadSlotName;
	
	public MainMenuManager () : base() {
	}
	
	public override void OnLoading() {
		base.OnLoading();
	}

	public override IEnumerator Load(UpdateProgressDelegate progress) {
        yield break;
    }
	
	public override void OnLoaded() {
		base.OnLoaded();
	}
	
	public override void Unload() {
		base.Unload();
	}
	
	public override void Setup() {
		base.Setup();
	}
	
	/// <summary>
	/// These values are written after base.StartNewGame has begun the transition. The callback
	/// hands over this same settings object, so they take effect only if the callback runs after
	/// this point.
	/// </summary>
	public override void StartNewGame() {
		base.StartNewGame();
		
		_StartNewGameTransition.GameRoot = null;
		_StartNewGameTransition.LoadSlotName = null;
	}
	
	public override void LoadGame() {
		base.LoadGame();

		_LoadGameTransition.GameRoot = null;
		_LoadGameTransition.LoadSlotName = LoadSlotName;
	}
	
	public override void LoadTravelGame() {
		base.LoadTravelGame();
		
		_LoadTravelGameTransition.GameRoot = null;
		_LoadTravelGameTransition.GenerateMapForQuest = false;
		_LoadTravelGameTransition.LoadSlotName = LoadSlotName;
	}
	
}
