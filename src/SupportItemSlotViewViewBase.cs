/*
 * Slot item view for support items. It resolves a SupportItemViewModel through the
 * SupportItemController, initialises Type and Global from the view's fields, and offers
 * SupportItem as a typed accessor plus ExecuteNextStep to send the NextStep command.
 */
using UnityEngine;
using UniRx;
using System;

public class SupportItemSlotViewViewBase : SlotItemView
{
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public SupportItemType _Type;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _Global;

    /// <summary>
    /// Reads and writes the same ViewModelObject as the base view, cast to the support item type.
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
    /// The cast assumes the controller produced a SupportItemViewModel; the view's values then
    /// replace the base defaults.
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
    /// Forwards the item's NextStep command.
    /// </summary>
    public virtual void ExecuteNextStep()
    {
        ExecuteCommand(SupportItem.NextStep);
    }

}
