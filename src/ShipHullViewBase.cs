/*
 * Base view for a ShipHullViewModel. Its hidden fields seed a model obtained through
 * ShipHullController, and its three virtual Execute methods forward select, deselect and
 * create-for-fleet to the bound hull's commands.
 */
using System;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class ShipHullViewBase : ViewBase
{
	/// <summary>
	/// The underscore fields are hidden in the inspector and read only by InitializeViewModel.
	/// </summary>
	[HideInInspector]
	[UFGroup("View Model Properties")]
	public string _NameKey;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public string _PrefabName;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public bool _Selected;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public string _ConfigurationNameKey;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public string _BuildNameKey;

	public override Type ViewModelType
	{
		get
		{
			return typeof(ShipHullViewModel);
		}
	}

	/// <summary>
	/// The getter's cast throws if a model other than a ShipHullViewModel is bound.
	/// </summary>
	public ShipHullViewModel ShipHull
	{
		get
		{
			return (ShipHullViewModel)ViewModelObject;
		}
		set
		{
			ViewModelObject = value;
		}
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<ShipHullController>());
	}

	/// <summary>
	/// This copies the string keys as they are; an unset key stays null or empty in the model.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel)
	{
		ShipHullViewModel shipHullViewModel = (ShipHullViewModel)viewModel;
		shipHullViewModel.NameKey = _NameKey;
		shipHullViewModel.PrefabName = _PrefabName;
		shipHullViewModel.Selected = _Selected;
		shipHullViewModel.ConfigurationNameKey = _ConfigurationNameKey;
		shipHullViewModel.BuildNameKey = _BuildNameKey;
	}

	public virtual void ExecuteSelect()
	{
		ExecuteCommand(ShipHull.Select);
	}

	public virtual void ExecuteDeselect()
	{
		ExecuteCommand(ShipHull.Deselect);
	}

	/// <summary>
	/// The target fleet is the command's payload, so the hull gets created for that fleet and not
	/// for any fleet bound to this view.
	/// </summary>
	public virtual void ExecuteCreateForFleet(FleetViewModel fleet)
	{
		ExecuteCommand(ShipHull.CreateForFleet, fleet);
	}
}
