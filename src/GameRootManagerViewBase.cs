/*
 * Two abstract view bases, one for the player base and one for the game root manager. Each
 * resolves its controller to request a view model and, in InitializeViewModel, copies inspector
 * fields into that model. Each ViewBase field supplies the model of another view. If the field is
 * null, or the view's model is of a different type, the matching property is left null because of
 * the null check and the as cast. The root manager base also exposes one Execute method per
 * command, which passes the command, with any argument, to ExecuteCommand.
 */
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class PlayerBaseViewBase : ViewBase
{
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _PlayerFleet;

	public override System.Type ViewModelType {
		get {
			return typeof(PlayerBaseViewModel);
		}
	}

	public PlayerBaseViewModel PlayerBase {
		get {
			return (PlayerBaseViewModel)ViewModelObject;
		}
		set {
			ViewModelObject = value;
		}
	}
	
	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<PlayerBaseController>());
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		PlayerBaseViewModel _playerBaseViewModel = (PlayerBaseViewModel)viewModel;
		// Example: if _PlayerFleet is unset, PlayerFleet becomes null; if it points at a view
		// whose model is a FleetViewModel, that model is assigned.
		_playerBaseViewModel.PlayerFleet = _PlayerFleet == null ? (FleetViewModel)null : _PlayerFleet.ViewModelObject as FleetViewModel;
	}

}

/// <summary>
/// Holds one ViewBase reference for each related model the root manager refers to.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public abstract class GameRootManagerViewBase : ViewBase
{
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _PlayerFleet;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _Galaxy;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _CurrentQuest;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _PlayerBase;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _StoryEventManager;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public bool _PlayedEnding;

	/// <summary>
	/// Every instance reports the same fixed identifier, "GameRootManager".
	/// </summary>
	public override string DefaultIdentifier {
		get {
			return "GameRootManager";
		}
	}

	public override System.Type ViewModelType {
		get {
			return typeof(GameRootManagerViewModel);
		}
	}

	/// <summary>
	/// Typed access to ViewModelObject; the getter's cast throws if a model of another type was
	/// assigned.
	/// </summary>
	public GameRootManagerViewModel GameRootManager {
		get {
			return (GameRootManagerViewModel)ViewModelObject;
		}
		set {
			ViewModelObject = value;
		}
	}

	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>());
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		GameRootManagerViewModel _gameRootManagerViewModel = (GameRootManagerViewModel)viewModel;
		_gameRootManagerViewModel.PlayerFleet = _PlayerFleet == null ? (FleetViewModel)null : _PlayerFleet.ViewModelObject as FleetViewModel;
		_gameRootManagerViewModel.Galaxy = _Galaxy == null ? (GalaxyViewModel)null : _Galaxy.ViewModelObject as GalaxyViewModel;
		_gameRootManagerViewModel.CurrentQuest = _CurrentQuest == null ? (QuestViewModel)null : _CurrentQuest.ViewModelObject as QuestViewModel;
		_gameRootManagerViewModel.PlayerBase = _PlayerBase == null ? (PlayerBaseViewModel)null : _PlayerBase.ViewModelObject as PlayerBaseViewModel;
		_gameRootManagerViewModel.StoryEventManager = _StoryEventManager == null ? (StoryEventManagerViewModel)null : _StoryEventManager.ViewModelObject as StoryEventManagerViewModel;
		// PlayedEnding is a plain bool, so it is copied directly, without the null check used for
		// the view references.
		_gameRootManagerViewModel.PlayedEnding = _PlayedEnding;
	}

	public virtual void ExecuteNextStep (){
		ExecuteCommand(GameRootManager.NextStep);
	}
	
	public virtual void ExecuteGeneratetNewGame (){
		ExecuteCommand(GameRootManager.GeneratetNewGame);
	}

	public virtual void ExecuteStartDetailedBattle (){
		ExecuteCommand(GameRootManager.StartDetailedBattle);
	}

	public virtual void ExecuteStartSelectedQuest (){
		ExecuteCommand(GameRootManager.StartSelectedQuest);
	}

	public virtual void ExecuteReturnToHomeBase (){
		ExecuteCommand(GameRootManager.ReturnToHomeBase);
	}

	public virtual void ExecuteNextBattle (){
		ExecuteCommand(GameRootManager.NextBattle);
	}

	public virtual void ExecuteFinishCurrentQuest (){
		ExecuteCommand(GameRootManager.FinishCurrentQuest);
	}

	/// <summary>
	/// LaunchAttack and AutoSave are the only commands here that pass an argument along with the
	/// command.
	/// </summary>
	public virtual void ExecuteLaunchAttack (FleetViewModel fleet){
		ExecuteCommand(GameRootManager.LaunchAttack, fleet);
	}

	public virtual void ExecuteGoLoading (){
		ExecuteCommand(GameRootManager.GoLoading);
	}

	public virtual void ExecuteAutoSave (bool arg){
		ExecuteCommand(GameRootManager.AutoSave, arg);
	}

	public virtual void ExecutePreMissionSave (){
		ExecuteCommand(GameRootManager.PreMissionSave);
	}
}
