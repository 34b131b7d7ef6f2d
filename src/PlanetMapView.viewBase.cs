/*
 * Base for the planet map view. It types the view model as PlanetViewModel, requests it from
 * PlanetController, and seeds Orbit and Angle from inspector fields when the view model is
 * initialized. When _BindPosition is set, Bind subscribes PositionChanged to the planet's position
 * property.
 */
using System;
using UnityEngine;
using NUnit.Framework;

public class PlanetMapViewViewBase : MapExplorableBodyView
{
[HideInInspector]
[UFToggleGroup("Position")]
public bool _BindPosition = true;
[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public float _Orbit;

[UFGroup("View Model Properties")]
[UnityEngine.HideInInspector]
public float _Angle;
public PlanetMapViewViewBase()
: base()
{
}

public PlanetViewModel Planet
{
// This is an explicit cast, so assigning any other view model type makes this getter throw
// InvalidCastException.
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

public virtual void PositionChanged(UnityEngine.Vector3 value)
{
}

public override void Bind()
{
    base.Bind();
    // PositionChanged is empty here, so the reaction to a position change comes only from
    // subclasses such as PlanetMapView.
    if (_BindPosition)
        ViewBindings.BindProperty(this, Planet._PositionProperty, PositionChanged, true);
}

protected override void InitializeViewModel(ViewModel viewModel)
{
    base.InitializeViewModel(viewModel);
    var viewModelSubType = (PlanetViewModel)viewModel;
    viewModelSubType.Orbit = _Orbit;
    viewModelSubType.Angle = _Angle;
}

}
