/*
 * View base for the selection system. It resolves its model from the SelectionSystemController
 * and, when the model is initialized, seeds the four selected items from views assigned in the
 * inspector. The Execute methods forward a selection or a reset to the matching command on the
 * model.
 */
using System;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class SelectionSystemViewBase : ViewBase
{
    /// <summary>
    /// Each of these fields holds a view whose model becomes the initial selection; they are hidden
    /// in the inspector and grouped with the model properties.
    /// </summary>
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _SelectedStellarSystem;
    
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public ViewBase _SelectedExplorableBody;
    
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public ViewBase _SelectedFleet;
    
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _SelectedShip;

    public override string DefaultIdentifier
    {
        get {
            return "SelectionSystem";
        }
    }
    
    public override System.Type ViewModelType
    {
        get {
            return typeof(SelectionSystemViewModel);
        }
    }
    
    public SelectionSystemViewModel SelectionSystem
    {
        get {
            // This is a direct cast, so a model of any other type in ViewModelObject throws
            // InvalidCastException here.
            return ((SelectionSystemViewModel)(ViewModelObject));
        }
        set {
            ViewModelObject = value;
        }
    }
    
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<SelectionSystemController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        SelectionSystemViewModel typedViewModel = ((SelectionSystemViewModel)(viewModel));
        // An unassigned view gives null, and because of the `as` cast, so does a view whose model
        // has the wrong type.
        typedViewModel.SelectedStellarSystem = ((_SelectedStellarSystem == null) ? null : (_SelectedStellarSystem.ViewModelObject as StellarSystemViewModel));
        typedViewModel.SelectedExplorableBody = ((_SelectedExplorableBody == null) ? null : (_SelectedExplorableBody.ViewModelObject as ExplorableBodyViewModel));
        typedViewModel.SelectedFleet = ((_SelectedFleet == null) ? null : (_SelectedFleet.ViewModelObject as FleetViewModel));
        typedViewModel.SelectedShip = ((_SelectedShip == null) ? null : (_SelectedShip.ViewModelObject as ShipViewModel));
    }

    public virtual void ExecuteSelectStellarSystem(StellarSystemViewModel stellarSystem)
    {
        this.ExecuteCommand(SelectionSystem.SelectStellarSystem, stellarSystem);
    }
    
    public virtual void ExecuteSelectFleet(FleetViewModel fleet)
    {
        this.ExecuteCommand(SelectionSystem.SelectFleet, fleet);
    }
    
    public virtual void ExecuteSelectShip(ShipViewModel ship)
    {
        this.ExecuteCommand(SelectionSystem.SelectShip, ship);
    }
    
    public virtual void ExecuteSelectExplorableBody(ExplorableBodyViewModel explorableBody)
    {
        this.ExecuteCommand(SelectionSystem.SelectExplorableBody, explorableBody);
    }
    
    public virtual void ExecuteReset()
    {
        // Unlike the select commands, Reset takes no argument.
        ExecuteCommand(SelectionSystem.Reset);
    }
}
