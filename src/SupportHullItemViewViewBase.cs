/*
 * Hull item view for a support item. It resolves its SupportItemViewModel through the
 * SupportItemController, exposes it as SupportItem, and seeds a new view model's Type and Global
 * from values set on the view.
 */
using UnityEngine;
using UniRx;
using System;

public class SupportHullItemViewViewBase : HullItemView
{
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public SupportItemType _Type;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _Global;

    /// <summary>
    /// Casts the shared view model object, so it throws if a different view model type has been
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
    /// The base initialisation runs first, and then the view's own values overwrite Type and
    /// Global.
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
    /// Sends the item's NextStep command through the view's command path.
    /// </summary>
    public virtual void ExecuteNextStep()
    {
        ExecuteCommand(SupportItem.NextStep);
    }

}
