/*
 * View base for stars that resolves a StarController to request its view model and adds no fields
 * of its own, so initialization is left wholly to the base class.
 */
using System;
using UnityEngine;

[Serializable]
[DiagramInfo("SpaceStrategy")]
public abstract class StarViewBase : ExplorableBodyViewBase 
{

    public override Type ViewModelType
    {
        get { return typeof (StarViewModel); }
    }

    public StarViewModel Star
    {
        get { return (StarViewModel) ViewModelObject; }
        set { ViewModelObject = (StarViewModel) value; }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StarController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}
