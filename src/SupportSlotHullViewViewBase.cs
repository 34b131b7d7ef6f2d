/*
 * Abstract base for hull views of support slots. It binds to an ItemSlotViewModel from the
 * ItemSlotController and stamps the slot's Type from the _Type set on the view.
 */
using UnityEngine;
using UniRx;
using System;

public abstract class SupportSlotHullViewViewBase : ShipSlotHullView
{
    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public SupportItemType _Type;

    /// <summary>
    /// Typed access to the slot view model; it casts ViewModelObject.
    /// </summary>
    public ItemSlotViewModel ItemSlot
    {
        get
        {
            return (ItemSlotViewModel)ViewModelObject;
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
            return typeof(ItemSlotViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ItemSlotController>());
    }

  
    public override void Bind()
    {
        base.Bind();
    }

    /// <summary>
    /// Only Type is seeded; other slot properties keep what base initialisation gives them.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var itemSlotViewModel = (ItemSlotViewModel)viewModel;
        {
            itemSlotViewModel.Type = _Type;
        }
    }

}
