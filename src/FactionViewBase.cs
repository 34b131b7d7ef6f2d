/*
 * Abstract view base for a FactionViewModel. CreateModel requests the model through a
 * FactionController resolved from GameManager.Container, and InitializeViewModel copies the hidden
 * inspector fields for name key, skin id and player flag onto it.
 */
using System;
using UnityEngine;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class FactionViewBase : ViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public FactionNameEnum _NameKey;

  [HideInInspector] [UFGroup("View Model Properties")]
  public int _SkinId;

  [HideInInspector] [UFGroup("View Model Properties")]
  public bool _Player;

//---------------------------------------------------------------- 

  public override Type ViewModelType {
    get { return typeof(FactionViewModel); }
  }

  public FactionViewModel Faction {
    // The cast throws InvalidCastException if ViewModelObject holds another view model type, and
    // passes null through.
    get { return (FactionViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<FactionController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    FactionViewModel vm = (FactionViewModel) viewModel;

    vm.NameKey = _NameKey;
    vm.SkinId = _SkinId;
    vm.Player = _Player;
  }
}
