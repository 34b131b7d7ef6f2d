/*
 * Inventory item view bound to a SupportItemViewModel resolved through the SupportItemController.
 * Values set on the view seed a fresh view model's Type and Global. SupportItem gives typed
 * access, and ExecuteNextStep forwards the NextStep command.
 */
using UnityEngine;
using UniRx;
using System;

public class SupportInventoryItemViewViewBase : InventoryItemView
{
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public SupportItemType _Type;
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public bool _Global;

    /// <summary>
    /// Cast of ViewModelObject; it throws if a view model that is not a support item has been
    /// assigned.
    /// </summary>
    public SupportItemViewModel SupportItem
    {
        get
        {
            return (SupportItemViewModel)ViewModelObject;
        }
        set
        {
            ViewModelObject = value;
        }
    }

    public override Type ViewModelType
    {
        get
        {
            return typeof(SupportItemViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<SupportItemController>());
    }

  
    public override void Bind()
    {
        base.Bind();
    }

    /// <summary>
    /// Type and Global are written after the base initialisation, so they replace whatever it set.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var supportItemViewModel = (SupportItemViewModel)viewModel;
        {
            supportItemViewModel.Type = _Type;
            supportItemViewModel.Global = _Global;
        }
    }

    public virtual void ExecuteNextStep()
    {
        // Uses ExecuteCommand rather than invoking the command directly, so it passes through the
        // view's command handling.
        ExecuteCommand(SupportItem.NextStep);
    }

}
