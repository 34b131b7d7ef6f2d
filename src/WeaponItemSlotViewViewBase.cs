/*
 * Slot item view base bound to a WeaponItemViewModel. CreateModel requests the view model through
 * a WeaponItemController from the container, and InitializeViewModel, after the base
 * initialization, copies the seven hidden serialized fields into it as starting values. WeaponItem
 * casts ViewModelObject for typed access and throws if the bound model is of another type.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponItemSlotViewViewBase : SlotItemView 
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

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var viewModelCasted = (WeaponItemViewModel)viewModel;
        viewModelCasted.size = _size;
        // A null _Target, or one whose view model is not a ShipViewModel, leaves Target null; the
        // as cast never throws.
        viewModelCasted.Target = _Target == null ? null as ShipViewModel : _Target.ViewModelObject as ShipViewModel;
        viewModelCasted.TargetsAllyOnly = _TargetsAllyOnly;
        viewModelCasted.ShotsDelta = _ShotsDelta;
        viewModelCasted.Shots = _Shots;
        viewModelCasted.RowDeepness = _RowDeepness;
        viewModelCasted.SubsystemTarget = _SubsystemTarget;

    }
}
