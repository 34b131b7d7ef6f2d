/*
 * View base for planets: CreateModel resolves a PlanetController from the container to request a
 * view model, and InitializeViewModel, after the base fields, copies the hidden serialized _Orbit
 * and _Angle values into it.
 */
using System;
using UnityEngine;

[Serializable]
[DiagramInfo("SpaceStrategy")]
public abstract class PlanetViewBase : ExplorableBodyViewBase 
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public float _Orbit;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public float _Angle;
    public override Type ViewModelType
    {        
        get { return typeof(PlanetViewModel); }
    }

    public PlanetViewModel Planet
    {
        // The explicit cast throws InvalidCastException if the bound view model is not a
        // PlanetViewModel.
        get { return (PlanetViewModel) ViewModelObject; }
        set { ViewModelObject = (PlanetViewModel) value; }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<PlanetController>());
    }
    protected override void InitializeViewModel (ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var viewModelCasted = (PlanetViewModel) viewModel;
        viewModelCasted.Orbit = _Orbit;
        viewModelCasted.Angle = _Angle;

    }
}
