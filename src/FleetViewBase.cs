/*
 * Base view for a FleetViewModel. Its hidden underscore fields hold design-time values that
 * InitializeViewModel copies into a model obtained through FleetController. Each Execute method
 * forwards to the matching command on the bound model, passing its argument when it has one. The
 * Execute methods are virtual, so a subclass can intercept a command before it is sent.
 */
using System;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public abstract class FleetViewBase : ViewBase
{
	/// <summary>
	/// The underscore fields are hidden in the inspector and read only by InitializeViewModel,
	/// which copies them into the model.
	/// </summary>
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public string _Name;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public bool _Selected;

	/// <summary>
	/// Refers to another view; that view's model becomes the fleet's Faction, or null when the
	/// reference is empty or holds another model type.
	/// </summary>
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public ViewBase _Faction;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public bool _PlayerControlled;

	/// <summary>
	/// The three trigger views work like _Faction: each one's model is cast to a status type and
	/// stored, or left null.
	/// </summary>
	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _PlanetStatusTrigger;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _SystemStatusTrigger;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public ViewBase _OtherStatusTrigger;

	[UFGroup("View Model Properties")]
	[HideInInspector]
	public bool _NoNotificationOnLowFuel;

	public override Type ViewModelType
	{
		get
		{
			return typeof(FleetViewModel);
		}
	}

	/// <summary>
	/// Gives typed access to ViewModelObject. The getter's cast throws if a model of a different
	/// type is bound.
	/// </summary>
	public FleetViewModel Fleet
	{
		get
		{
			return (FleetViewModel)ViewModelObject;
		}
		set
		{
			ViewModelObject = value;
		}
	}

	/// <summary>
	/// The model comes from the container's FleetController instead of being constructed here.
	/// </summary>
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		// This cast throws unless the binding system passes a FleetViewModel.
		FleetViewModel fleetViewModel = (FleetViewModel)viewModel;
		fleetViewModel.Name = _Name;
		fleetViewModel.Selected = _Selected;
		// Unity's overloaded == treats a destroyed view as null too. The "as" cast gives null when
		// the view holds another model type.
		fleetViewModel.Faction = ((!(_Faction == null)) ? (_Faction.ViewModelObject as FactionViewModel) : null);
		fleetViewModel.PlayerControlled = _PlayerControlled;
		fleetViewModel.PlanetStatusTrigger = ((!(_PlanetStatusTrigger == null)) ? (_PlanetStatusTrigger.ViewModelObject as StatusViewModel) : null);
		fleetViewModel.SystemStatusTrigger = ((!(_SystemStatusTrigger == null)) ? (_SystemStatusTrigger.ViewModelObject as StatusViewModel) : null);
		// Unlike the other two triggers, this one expects an ActiveStatusViewModel and gets null
		// for a plain status model.
		fleetViewModel.OtherStatusTrigger = ((!(_OtherStatusTrigger == null)) ? (_OtherStatusTrigger.ViewModelObject as ActiveStatusViewModel) : null);
		fleetViewModel.NoNotificationOnLowFuel = _NoNotificationOnLowFuel;
	}

	/// <summary>
	/// Commands without a payload go through the one-argument ExecuteCommand overload.
	/// </summary>
	public virtual void ExecuteNextStep()
	{
		ExecuteCommand(Fleet.NextStep);
	}

	/// <summary>
	/// Commands with a payload pass the argument on unchanged; no null check is made here.
	/// </summary>
	public virtual void ExecuteTravel(FleetPosition arg)
	{
		ExecuteCommand(Fleet.Travel, arg);
	}

	public virtual void ExecuteAddFleetStatus(ActiveStatusViewModel activeStatus)
	{
		ExecuteCommand(Fleet.AddFleetStatus, activeStatus);
	}

	public virtual void ExecuteSelect()
	{
		ExecuteCommand(Fleet.Select);
	}

	public virtual void ExecuteDeselect()
	{
		ExecuteCommand(Fleet.Deselect);
	}

	public virtual void ExecuteConfigurationChanged()
	{
		ExecuteCommand(Fleet.ConfigurationChanged);
	}

	public virtual void ExecuteEnterOrbit(ExplorableBodyViewModel explorableBody)
	{
		ExecuteCommand(Fleet.EnterOrbit, explorableBody);
	}

	public virtual void ExecuteLeaveOrbit(ExplorableBodyViewModel explorableBody)
	{
		ExecuteCommand(Fleet.LeaveOrbit, explorableBody);
	}

	public virtual void ExecuteJumpToSystem(StellarSystemViewModel stellarSystem)
	{
		ExecuteCommand(Fleet.JumpToSystem, stellarSystem);
	}

	public virtual void ExecuteRemove()
	{
		ExecuteCommand(Fleet.Remove);
	}

	public virtual void ExecuteUpdateResearches()
	{
		ExecuteCommand(Fleet.UpdateResearches);
	}

	public virtual void ExecuteConstructShip(ShipHullViewModel shipHull)
	{
		ExecuteCommand(Fleet.ConstructShip, shipHull);
	}

	public virtual void ExecuteUpdateFleetVariables()
	{
		ExecuteCommand(Fleet.UpdateFleetVariables);
	}

	public virtual void ExecuteConsumeFleetVariable(ItemEffect arg)
	{
		ExecuteCommand(Fleet.ConsumeFleetVariable, arg);
	}

	public virtual void ExecuteRemoveFleetStatus(string arg)
	{
		ExecuteCommand(Fleet.RemoveFleetStatus, arg);
	}

	/// <summary>
	/// The float goes to the RaidPlanet command as given; its handler decides what the value means.
	/// </summary>
	public virtual void ExecuteRaidPlanet(float arg)
	{
		ExecuteCommand(Fleet.RaidPlanet, arg);
	}

	public virtual void ExecuteProbePlanet(float arg)
	{
		ExecuteCommand(Fleet.ProbePlanet, arg);
	}

	public virtual void ExecuteDismantleItem(ItemViewModel item)
	{
		ExecuteCommand(Fleet.DismantleItem, item);
	}

	public virtual void ExecuteDismantleShip(ShipViewModel ship)
	{
		ExecuteCommand(Fleet.DismantleShip, ship);
	}

	public virtual void ExecuteCapturePlanet()
	{
		ExecuteCommand(Fleet.CapturePlanet);
	}

	public virtual void ExecuteAbandonPlanet(ExplorableBodyViewModel explorableBody)
	{
		ExecuteCommand(Fleet.AbandonPlanet, explorableBody);
	}

	public virtual void ExecuteTakePlanet(ExplorableBodyViewModel explorableBody)
	{
		ExecuteCommand(Fleet.TakePlanet, explorableBody);
	}

	/// <summary>
	/// Passes the other fleet as the payload of this fleet's LootByOtherFleet command.
	/// </summary>
	public virtual void ExecuteLootByOtherFleet(FleetViewModel fleet)
	{
		ExecuteCommand(Fleet.LootByOtherFleet, fleet);
	}
}
