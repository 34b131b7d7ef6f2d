/*
 * Abstract view base for a PlanetaryBuildingViewModel. CreateModel requests the model via a
 * PlanetaryBuildingController resolved from GameManager.Container, and InitializeViewModel copies
 * the inspector level, name key and planet link into it. Two Execute methods forward the model's
 * UpgradeBuilding and FinishMonth commands through ExecuteCommand.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class PlanetaryBuildingViewBase : ViewBase
{
  [HideInInspector] [UFGroup("View Model Properties")]
  public int _Level;

  [HideInInspector] [UFGroup("View Model Properties")]
  public string _NameKey;

  [HideInInspector] [UFGroup("View Model Properties")]
  public ViewBase _Planet;

//---------------------------------------------------------------- 

  public override System.Type ViewModelType {
    get { return typeof(PlanetaryBuildingViewModel); }
  }

  public PlanetaryBuildingViewModel PlanetaryBuilding {
    get { return (PlanetaryBuildingViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<PlanetaryBuildingController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {
    var vm = (PlanetaryBuildingViewModel) viewModel;

    vm.Level = _Level;
    vm.NameKey = _NameKey;
    // Takes the planet view's model only if it is an ExplorableBodyViewModel, so an unset view or
    // a model of another type leaves Planet null.
    vm.Planet = (_Planet == null) ? null : _Planet.ViewModelObject as ExplorableBodyViewModel;
  }

//---------------------------------------------------------------- 

  public virtual void ExecuteUpgradeBuilding() {
    ExecuteCommand(PlanetaryBuilding.UpgradeBuilding);
  }

  public virtual void ExecuteFinishMonth() {
    ExecuteCommand(PlanetaryBuilding.FinishMonth);
  }
}
