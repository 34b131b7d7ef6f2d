/*
 * Editor-side base view for weapon items. Hidden serialized fields hold starting values that
 * InitializeViewModel copies onto a WeaponItemViewModel, which CreateModel requests through a
 * WeaponItemController resolved from GameManager.Container.
 */
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class WeaponItemViewBase : ItemViewBase {
	protected WeaponItemViewBase() {
	}

	[HideInInspector]
	[UFGroup("View Model Properties")]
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

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public int _Shots;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public int _RowDeepness;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public EffectType _SubsystemTarget;

	public override System.Type ViewModelType {
		get {
			return typeof(WeaponItemViewModel);
		}
	}

	/// <summary>
	/// Gives typed access to ViewModelObject; the cast throws if the bound model is not a
	/// WeaponItemViewModel.
	/// </summary>
	public WeaponItemViewModel WeaponItem {
		get {
			return (WeaponItemViewModel)ViewModelObject;
		}
		set {
			ViewModelObject = value;
		}
	}

	public override ViewModel CreateModel() {
		WeaponItemController controller = GameManager.Container.Resolve<WeaponItemController>();
		return RequestViewModel(controller);
	}
	
	/// <summary>
	/// The base initializer runs first, then each field is copied across; the target is kept only
	/// when the referenced view's model is a ShipViewModel, and is null otherwise or when no view
	/// is set.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel) {
		base.InitializeViewModel(viewModel);
		
		WeaponItemViewModel instance = (WeaponItemViewModel)viewModel;
		
		instance.size = _size;
		instance.Target = _Target == null ? null : _Target.ViewModelObject as ShipViewModel;
		instance.TargetsAllyOnly = _TargetsAllyOnly;
		instance.ShotsDelta = _ShotsDelta;
		instance.Shots = _Shots;
		instance.RowDeepness = _RowDeepness;
		instance.SubsystemTarget = _SubsystemTarget;
	}
	
}
