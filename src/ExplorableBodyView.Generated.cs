using UnityEngine;

/// <summary>
/// This is a <see cref="UFCodeGenView"/> generated class. It is the base class for <see cref="ExplorableBodyView"/>.<br/>
/// This class implements the abstract methods in <see cref="ViewBase"/> and <see cref="DiagramInfo"/> that is not intended for user overrides. Subclasses <b>should</b> use <see cref="ViewModelType"/>, <see cref="CreateModel"/> or <see cref="InitializeViewModel"/> if initializing, overriding or adding new properties to a model.<br/>
/// Subclasses can use <see cref="ViewBinder"/>:s or UFWatches to bind to properties in the <see cref="ExplorableBodyViewModel"/>.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public abstract class ExplorableBodyViewBase : ViewBase {
	/// <summary>
	/// Hidden inspector values that InitializeViewModel copies into a freshly created
	/// ExplorableBodyViewModel.
	/// </summary>
	[HideInInspector]
	[UFGroup("View Model Properties")]
	public string _PrefabName;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public string _NameKey;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public bool _Selected;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _Faction;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _OrbitStatus;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public float _PatrolRadius;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public PlanetForces _PlanetForces;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _Building;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public int _ProcessedVersion;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _FleetOwner;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public float _DangerLevel;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public bool _NonColonizable;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public Rarity _Rareness;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _DangerFaction;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public float _AttackPower;


	/// <summary>Returns <c>typeof(<see cref="ExplorableBodyViewModel"/>)</c></summary>
	public override System.Type ViewModelType { get { return typeof(ExplorableBodyViewModel); } }
	/// <summary>Convenience getter for <c>(<see cref="ExplorableBodyViewModel"/>)<see cref="ViewModelObject"/></c>. Setting returns sets the wrapped model (<see cref="ViewModelObject"/>) to the parsed value.</summary>
	public new ExplorableBodyViewModel ExplorableBody { get { return (ExplorableBodyViewModel)ViewModelObject; } set { ViewModelObject = value; } }

	/// <summary>Implementation of <see cref="ViewBase.CreateModel"/></summary>
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<ExplorableBodyController>()); }

	/// <summary>
	/// Reference fields take the model of the assigned view; an empty slot, or a model of another
	/// type, gives null.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel) {
		ExplorableBodyViewModel explorableBodyViewModel = (ExplorableBodyViewModel) viewModel;
		explorableBodyViewModel.PrefabName = _PrefabName;
		explorableBodyViewModel.NameKey = _NameKey;
		explorableBodyViewModel.Selected = _Selected;
		explorableBodyViewModel.Faction = (_Faction == null ? null : _Faction.ViewModelObject)				as FactionViewModel;
		explorableBodyViewModel.OrbitStatus = (_OrbitStatus == null ? null : _OrbitStatus.ViewModelObject)				as StatusViewModel;
		explorableBodyViewModel.PatrolRadius = _PatrolRadius;
		explorableBodyViewModel.PlanetForces = _PlanetForces;
		explorableBodyViewModel.Building = (_Building == null ? null : _Building.ViewModelObject)				as PlanetaryBuildingViewModel;
		explorableBodyViewModel.ProcessedVersion = _ProcessedVersion;
		explorableBodyViewModel.FleetOwner = (_FleetOwner == null ? null : _FleetOwner.ViewModelObject)				as FleetViewModel;
		// DangerLevel is read elsewhere against PLANET_BLOCKADE_LEVEL and 1 to tell blockade from
		// capture.
		explorableBodyViewModel.DangerLevel = _DangerLevel;
		explorableBodyViewModel.NonColonizable = _NonColonizable;
		explorableBodyViewModel.Rareness = _Rareness;
		explorableBodyViewModel.DangerFaction = (_DangerFaction == null ? null : _DangerFaction.ViewModelObject)				as FactionViewModel;
		explorableBodyViewModel.AttackPower = _AttackPower;
	}


	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.NextStep"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteNextStep() { ExecuteCommand(ExplorableBody.NextStep); }
	
	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.Select"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteSelect() { ExecuteCommand(ExplorableBody.Select); }
	
	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.Deselect"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteDeselect() { ExecuteCommand(ExplorableBody.Deselect); }
	
	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.InstallBuilding"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteInstallBuilding(string arg) { ExecuteCommand(ExplorableBody.InstallBuilding, arg); }
	
	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.AbandonPlanet"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteAbandonPlanet() { ExecuteCommand(ExplorableBody.AbandonPlanet); }
	
	/// <summary>The method executed by <see cref="ExplorableBody"/>.<see cref="ExplorableBodyViewModel.DemolishBuilding"/> command. By default it exeutes that command on its execution context.</summary>
	public virtual void ExecuteDemolishBuilding() { ExecuteCommand(ExplorableBody.DemolishBuilding); }
}
