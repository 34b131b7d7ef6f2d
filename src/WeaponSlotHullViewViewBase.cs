/*
 * Abstract hull-side slot view base for a WeaponSlotViewModel: it resolves a WeaponSlotController
 * to request its view model and, in InitializeViewModel, copies the hidden weapon size, direction
 * vector and angle pair into it.
 */
using UnityEngine;

public abstract class WeaponSlotHullViewViewBase : ShipSlotHullView {


    [UFGroup("View Model Properties")]
    [HideInInspector]
    public WeaponSize _WeaponSize;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public Vector3 _Direction;
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public Vector2 _Angles;

    public WeaponSlotViewModel WeaponSlot
    {
        get { return (WeaponSlotViewModel) ViewModelObject; }
        set { ViewModelObject = (WeaponSlotViewModel) value; }
    }

    public override System.Type ViewModelType
    {        
        get { return typeof(WeaponSlotViewModel); }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WeaponSlotController>());
    }

    public override void Bind()
    {
        base.Bind();
    }

    /// <summary>
    /// The cast throws if the model passed is not a WeaponSlotViewModel, so only models matching
    /// ViewModelType should arrive here.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        var viewModelCasted = (WeaponSlotViewModel)viewModel;
        viewModelCasted.WeaponSize = _WeaponSize;
        viewModelCasted.Direction = _Direction;
        viewModelCasted.Angles = _Angles;

    }
}
