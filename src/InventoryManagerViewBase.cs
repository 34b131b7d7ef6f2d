/*
 * Abstract view base for the InventoryManagerViewModel, registered under the fixed default
 * identifier "InventoryManager". CreateModel requests the model through an
 * InventoryManagerController resolved from GameManager.Container. InitializeViewModel sets nothing
 * because the view has no inspector fields, and ExecuteInitializeFromXml forwards the model's
 * InitializeFromXml command.
 */
using UnityEngine;
using System;

[DiagramInfoAttribute("SpaceStrategy")]
public abstract class InventoryManagerViewBase : ViewBase
{
//---------------------------------------------------------------- 

  public override string DefaultIdentifier {
    get { return "InventoryManager"; }
  }

  public override System.Type ViewModelType {
    get { return typeof(InventoryManagerViewModel); }
  }

  public InventoryManagerViewModel InventoryManager {
    get { return (InventoryManagerViewModel) ViewModelObject; }
    set { ViewModelObject = value; }
  }

  public override ViewModel CreateModel() {
    return RequestViewModel(GameManager.Container.Resolve<InventoryManagerController>());
  }

  protected override void InitializeViewModel(ViewModel viewModel) {}

//---------------------------------------------------------------- 

  public virtual void ExecuteInitializeFromXml() {
    ExecuteCommand(InventoryManager.InitializeFromXml);
  }
}
