/*
 * Abstract view base for a StoryEventViewModel. CreateModel requests the model through a
 * StoryEventController resolved from GameManager.Container, and InitializeViewModel seeds it from
 * the hidden inspector fields, turning referenced views into their view models. The three Execute
 * methods each pass a StoryEventOption argument to the matching model command via the generic
 * ExecuteCommand.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class StoryEventViewBase : ViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public string _Id;

  [HideInInspector] [UFGroup("View Model Properties")]
  public ViewBase _Origin;

  [HideInInspector] [UFGroup("View Model Properties")]
  public ViewBase _ChainEvent;

  [HideInInspector] [UFGroup("View Model Properties")]
  public string _StoryFlagActivator;

  [HideInInspector] [UFGroup("View Model Properties")]
  public bool _Quest;

  /// <summary>
  /// Planet here is a plain string, unlike the ViewBase references above, and is copied as is.
  /// </summary>
  [HideInInspector] [UFGroup("View Model Properties")]
  public string _Planet;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(StoryEventViewModel); }
  }

  public StoryEventViewModel StoryEvent {
    get { return (StoryEventViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<StoryEventController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    var vm = (StoryEventViewModel) viewModel;

    vm.Id = _Id;
    // Origin and ChainEvent take the linked views' models by an as cast, so a missing view or a
    // model of another type becomes null.
    vm.Origin = (_Origin == null) ? null : _Origin.ViewModelObject as ExplorableBodyViewModel;
    vm.ChainEvent = (_ChainEvent == null) ? null : _ChainEvent.ViewModelObject as StoryEventViewModel;
    vm.StoryFlagActivator = _StoryFlagActivator;
    vm.Quest = _Quest;
    vm.Planet = _Planet;
  }

//---------------------------------------------------------------- 

  public virtual void ExecuteEventIsFinished(StoryEventOption arg) {
    this.ExecuteCommand<StoryEventOption>(StoryEvent.EventIsFinished, arg);
  }

  public virtual void ExecuteBattleEventIsFinished(StoryEventOption arg) {
    this.ExecuteCommand<StoryEventOption>(StoryEvent.BattleEventIsFinished, arg);
  }

  public virtual void ExecuteApplyOption(StoryEventOption arg) {
    this.ExecuteCommand<StoryEventOption>(StoryEvent.ApplyOption, arg);
  }
}
