/*
 * UI-side slot view base for a WeaponSlotViewModel, with the same three hidden fields and
 * initialization as WeaponSlotHullViewViewBase but derived from ShipSlotUiView and not abstract;
 * WeaponSlotView builds on it.
 */
using UnityEngine;

public class WeaponSlotViewViewBase : ShipSlotUiView {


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
    /// After the base initialization, copies the serialized weapon size, direction and angles so
    /// the view model starts with them; WeaponSlotView later reads WeaponSize for its slot rules.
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
