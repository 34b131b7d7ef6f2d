/*
 * Item popup view bound to a SupportItemViewModel from the SupportItemController. A new view model
 * gets Type and Global from fields on the view. SupportItem casts the shared view model, and
 * ExecuteNextStep sends the NextStep command.
 */
using UnityEngine;
using UniRx;
using System;

public class SupportPopupViewViewBase : ItemPopupView
{
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public SupportItemType _Type;
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public bool _Global;

    /// <summary>
    /// Throws an invalid cast if the popup is given a view model of another kind.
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
    /// Writes Type and Global after base initialisation, so these view values win over any
    /// defaults.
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

    /// <summary>
    /// Routes NextStep through ExecuteCommand.
    /// </summary>
    public virtual void ExecuteNextStep()
    {
        ExecuteCommand(SupportItem.NextStep);
    }

}
