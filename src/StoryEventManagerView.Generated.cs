using UnityEngine;

/// <summary>
/// This is a <see cref="UFCodeGenView"/> generated class. It is the base class for <see cref="StoryEventManagerView"/>.<br/>
/// This class implements the abstract methods in <see cref="ViewBase"/> and <see cref="DiagramInfo"/> that is not intended for user overrides. Subclasses <b>should</b> use <see cref="ViewModelType"/>, <see cref="CreateModel"/> or <see cref="InitializeViewModel"/> if initializing, overriding or adding new properties to a model.<br/>
/// Subclasses can use <see cref="ViewBinder"/>:s or UFWatches to bind to properties in the <see cref="StoryEventManagerViewModel"/>.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public abstract class StoryEventManagerViewBase : ViewBase {
	/// <summary>
	/// Inspector slot for a view whose model becomes the current chain event when the model is
	/// initialized.
	/// </summary>
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _CurrentChainEvent;


	/// <summary>Returns <c>typeof(<see cref="StoryEventManagerViewModel"/>)</c></summary>
	public override System.Type ViewModelType { get { return typeof(StoryEventManagerViewModel); } }
	/// <summary>Convenience getter for <c>(<see cref="StoryEventManagerViewModel"/>)<see cref="ViewModelObject"/></c>. Setting returns sets the wrapped model (<see cref="ViewModelObject"/>) to the parsed value.</summary>
	public new StoryEventManagerViewModel StoryEventManager { get { return (StoryEventManagerViewModel)ViewModelObject; } set { ViewModelObject = value; } }

	/// <summary>Implementation of <see cref="ViewBase.CreateModel"/></summary>
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<StoryEventManagerController>()); }

	/// <summary>
	/// Copies inspector values into a new model; an empty slot, or a view whose model is not a
	/// StoryEventViewModel, leaves CurrentChainEvent null.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel) {
		StoryEventManagerViewModel storyEventManagerViewModel = (StoryEventManagerViewModel) viewModel;
		storyEventManagerViewModel.CurrentChainEvent = (_CurrentChainEvent == null ? null : _CurrentChainEvent.ViewModelObject)				as StoryEventViewModel;
	}


	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.GenerateRandomEvent"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteGenerateRandomEvent() { ExecuteCommand(StoryEventManager.GenerateRandomEvent); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.AddEvent"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteAddEvent(string arg) { ExecuteCommand(StoryEventManager.AddEvent, arg); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.RemoveCurrentEvent"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteRemoveCurrentEvent(StoryEventOption arg) { ExecuteCommand(StoryEventManager.RemoveCurrentEvent, arg); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.ApplyFleetStatus"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteApplyFleetStatus(StoryEventOption arg) { ExecuteCommand(StoryEventManager.ApplyFleetStatus, arg); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.ContinueEvent"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteContinueEvent(string arg) { ExecuteCommand(StoryEventManager.ContinueEvent, arg); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.AddCreatedEvent"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteAddCreatedEvent(StoryEventViewModel storyEvent) { ExecuteCommand(StoryEventManager.AddCreatedEvent, storyEvent); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.GeneratePlanetBattle"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteGeneratePlanetBattle(ExplorableBodyViewModel explorableBody) { ExecuteCommand(StoryEventManager.GeneratePlanetBattle, explorableBody); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.ApplySelectedOption"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteApplySelectedOption(StoryEventOption arg) { ExecuteCommand(StoryEventManager.ApplySelectedOption, arg); }
	
	/// <summary>The method executed by <see cref="StoryEventManager"/>.<see cref="StoryEventManagerViewModel.GeneratePlanetCaptureBattle"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteGeneratePlanetCaptureBattle(ExplorableBodyViewModel explorableBody) { ExecuteCommand(StoryEventManager.GeneratePlanetCaptureBattle, explorableBody); }
}
