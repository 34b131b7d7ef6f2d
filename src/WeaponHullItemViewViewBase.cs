/*
 * Hull item view bound to a WeaponItemViewModel resolved through the WeaponItemController. Fields
 * set on the view seed a new view model's size, target, shot settings, row depth and subsystem
 * target, and WeaponItem gives typed access to it.
 */
using UnityEngine;
using UniRx;
using System;

public class WeaponHullItemViewViewBase : HullItemView
{
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public WeaponSize _size;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public ViewBase _Target;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _TargetsAllyOnly;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public float _ShotsDelta;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Shots;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public int _RowDeepness;
    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public EffectType _SubsystemTarget;

    /// <summary>
    /// Cast of ViewModelObject; WeaponHullItemView passes this value on to its manager view.
    /// </summary>
    public WeaponItemViewModel WeaponItem
    {
        get
        {
            return (WeaponItemViewModel)ViewModelObject;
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
            return typeof(WeaponItemViewModel);
        }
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
    /// Copies each view field into the new view model after base initialisation, so these values
    /// replace the base defaults.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var weaponItemViewModel = (WeaponItemViewModel)viewModel;
        {
            weaponItemViewModel.size = _size;
            // Target stays null when no view is set, and also when the set view's model is not a
            // ShipViewModel, because the as cast yields null rather than throwing.
            weaponItemViewModel.Target = _Target == null ? null : _Target.ViewModelObject as ShipViewModel;
            weaponItemViewModel.TargetsAllyOnly = _TargetsAllyOnly;
            weaponItemViewModel.ShotsDelta = _ShotsDelta;
            weaponItemViewModel.Shots = _Shots;
            weaponItemViewModel.RowDeepness = _RowDeepness;
            weaponItemViewModel.SubsystemTarget = _SubsystemTarget;
        }
    }

}
