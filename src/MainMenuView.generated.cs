/*
 * Exposes a typed MainMenuViewModel over the generic ViewModelObject and routes the menu commands
 * to it. The Execute methods forward the start, load and travel-load commands through
 * ExecuteCommand, and subclasses such as the menu UI call them after preparing state.
 */
using System;
using UnityEngine;

/// <summary>
/// Automatically generated view base class for MainMenuView
/// Bindings: 
/// </summary>
[DiagramInfo("SpaceStrategy")]
public abstract class MainMenuViewBase : ViewBase {
	public override string DefaultIdentifier { get { return "MainMenu"; } }
	
	public override Type ViewModelType { get { return typeof(MainMenuViewModel); } }
	public MainMenuViewModel MainMenu {
		// The cast throws if some other model type is bound.
		get { return (MainMenuViewModel) ViewModelObject; }
		set { ViewModelObject = value; }
	} 
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<MainMenuController>() );
	
	protected override void InitializeViewModel(ViewModel viewModel) {
	}
	
	public virtual void ExecuteStartNewGame() => ExecuteCommand( MainMenu.StartNewGame );
	public virtual void ExecuteLoadGame() => ExecuteCommand( MainMenu.LoadGame );
	public virtual void ExecuteLoadTravelGame() => ExecuteCommand( MainMenu.LoadTravelGame );
}
