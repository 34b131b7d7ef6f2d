/*
 * Abstract view base that binds inspector-set values to an ActiveStatusViewModel. CreateModel
 * resolves an ActiveStatusController from GameManager.Container and requests the model from it.
 * InitializeViewModel then copies the hidden serialized fields into that model, and
 * ExecuteNextStep forwards the model's NextStep command through ExecuteCommand.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class ActiveStatusViewBase : ViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public ViewBase _Status;

  [HideInInspector] [UFGroup("View Model Properties")]
  public bool _InBattle;

  [HideInInspector] [UFGroup("View Model Properties")]
  public int _TimeLeft;

  [HideInInspector] [UFGroup("View Model Properties")]
  public string _SpecialStatusId;

  [HideInInspector] [UFGroup("View Model Properties")]
  public bool _Reported;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(ActiveStatusViewModel); }
  }

  public ActiveStatusViewModel ActiveStatus {
    get { return (ActiveStatusViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<ActiveStatusController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    var vm = (ActiveStatusViewModel) viewModel;

    // An unset _Status view yields null, and so does a view whose ViewModelObject is not a
    // StatusViewModel, because of the as cast.
    vm.Status = (_Status == null) ? null : _Status.ViewModelObject as StatusViewModel;
    vm.InBattle = _InBattle;
    vm.TimeLeft = _TimeLeft;
    vm.SpecialStatusId = _SpecialStatusId;
    vm.Reported = _Reported;
  }

//---------------------------------------------------------------- 

  public virtual void ExecuteNextStep() {
    ExecuteCommand(ActiveStatus.NextStep);
  }
}
