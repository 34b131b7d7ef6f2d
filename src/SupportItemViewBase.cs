/*
 * Abstract view base that extends ItemViewBase for a SupportItemViewModel. It requests the model
 * via a SupportItemController resolved from GameManager.Container and forwards the model's
 * NextStep command through ExecuteNextStep.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class SupportItemViewBase : ItemViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public SupportItemType _Type;

  [HideInInspector] [UFGroup("View Model Properties")]
  public bool _Global;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(SupportItemViewModel); }
  }

  public SupportItemViewModel SupportItem {
    get { return (SupportItemViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<SupportItemController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    // The ItemViewBase initialization runs first, then the support item's Type and Global flag are
    // written onto the same model.
    base.InitializeViewModel(viewModel);

    var vm = (SupportItemViewModel) viewModel;

    vm.Type = _Type;
    vm.Global = _Global;
  }

//---------------------------------------------------------------- 

  public virtual void ExecuteNextStep() {
    ExecuteCommand(SupportItem.NextStep);
  }
}
