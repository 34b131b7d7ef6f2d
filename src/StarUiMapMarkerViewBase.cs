using UnityEngine;
using System;
using UFrame;

/// <summary>
/// Map marker base typed to StarViewModel; Bind and InitializeViewModel only pass through to the
/// base.
/// </summary>
public class StarUiMapMarkerViewBase : ExplorableBodyUiMapMarker
{
    public StarUiMapMarkerViewBase()
        :base()
    {
    }
    public StarViewModel Star
    {
        // Direct cast of the base view model object, so any other view model type throws.
        get{ return (StarViewModel)base.ViewModelObject; }
        set{ base.ViewModelObject = value; }
    }
    public override System.Type ViewModelType
    {
        get {return typeof (StarViewModel);}
    }

    public override UFrame.ViewModel CreateModel()
    {
        // Requests a view model from the StarController resolved from the game container.
        return RequestViewModel(GameManager.Container.Resolve<StarController>());
    }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
    }
    protected override void InitializeViewModel (ViewModel viewModel)
    {
        base.InitializeViewModel (viewModel);
    }
}
