/*
 * Base for the planet map marker. It exposes the marker's view model as PlanetViewModel, requests
 * it from PlanetController, and copies the inspector's Orbit and Angle into the view model when it
 * is initialized.
 */
using System;
using UnityEngine;
using NUnit.Framework;

public class PlanetUiMapMarkerViewBase : ExplorableBodyUiMapMarker
{
[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public float _Orbit;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public float _Angle;
public PlanetUiMapMarkerViewBase()
: base()
{
}

public PlanetViewModel Planet
{
get { return (PlanetViewModel)ViewModelObject; }
set { ViewModelObject = value; }
}

public override Type ViewModelType
{
get { return typeof(PlanetViewModel); }
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<PlanetController>(null, false));
}

public override void Bind()
{
    base.Bind();
}

protected override void InitializeViewModel(ViewModel viewModel)
{
    // The base initialization runs first, and then the planet-specific values are written on top
    // of it.
    base.InitializeViewModel(viewModel);
    var viewModelSubType = (PlanetViewModel)viewModel;
    viewModelSubType.Orbit = _Orbit;
    viewModelSubType.Angle = _Angle;
}

}
