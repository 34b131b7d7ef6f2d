/*
 * Item popup view base bound to a WeaponItemViewModel, carrying the same seven hidden weapon
 * fields as WeaponItemSlotViewViewBase. CreateModel resolves a WeaponItemController from the
 * container to request the view model, and InitializeViewModel copies each field onto it after the
 * base, so both classes set the same view model properties.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPopupViewViewBase : ItemPopupView 
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public WeaponSize _size;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ViewBase _Target;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _TargetsAllyOnly;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public float _ShotsDelta;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _Shots;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _RowDeepness;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public EffectType _SubsystemTarget;

    public WeaponItemViewModel WeaponItem
    {
        get { return (WeaponItemViewModel) ViewModelObject; }
        set { ViewModelObject = (WeaponItemViewModel) value; }
    }

    public override Type ViewModelType
    {        
        get { return typeof(WeaponItemViewModel); }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponItemController>());
    }

    public override void Bind()
    {
        base.Bind();
    }

    /// <summary>
    /// Runs after base.InitializeViewModel, so these values overwrite anything the base set for the
    /// same properties.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var viewModelCasted = (WeaponItemViewModel)viewModel;
        viewModelCasted.size = _size;
        // A missing target, or a target whose view model is not a ShipViewModel, yields a null
        // Target rather than an exception.
        viewModelCasted.Target = _Target == null ? null as ShipViewModel : _Target.ViewModelObject as ShipViewModel;
        viewModelCasted.TargetsAllyOnly = _TargetsAllyOnly;
        viewModelCasted.ShotsDelta = _ShotsDelta;
        viewModelCasted.Shots = _Shots;
        viewModelCasted.RowDeepness = _RowDeepness;
        viewModelCasted.SubsystemTarget = _SubsystemTarget;

    }
}
