/*
 * Ship view base that connects the ship view model to handlers that subclasses can override. Bind
 * first runs the base binding. Then, for each enabled inspector toggle, it subscribes one handler:
 * property changes for Selected, IsAlive and DamageAppliedTrigger, command executions for
 * VariablesChanged, NextStep and NextBattleStep, and add and remove callbacks for the ShipStatuses
 * collection. Every handler is an empty virtual method, so a subclass overrides only the ones it
 * needs.
 */
using UnityEngine;

public class CommonShipViewViewBase : ShipViewBase
{
	/// <summary>
	/// Each _Bind flag defaults to true; switching one off in the inspector skips that subscription
	/// in Bind.
	/// </summary>
	[HideInInspector]
	[UFToggleGroup("Selected")]
	[UFRequireInstanceMethod("SelectedChanged")]
	public bool _BindSelected = true;

	[HideInInspector]
	[UFToggleGroup("IsAlive")]
	public bool _BindIsAlive = true;

	[UFToggleGroup("VariablesChanged")]
	[HideInInspector]
	public bool _BindVariablesChanged = true;

	[HideInInspector]
	[UFToggleGroup("NextStep")]
	public bool _BindNextStep = true;

	[HideInInspector]
	[UFToggleGroup("NextBattleStep")]
	public bool _BindNextBattleStep = true;

	[HideInInspector]
	[UFToggleGroup("ShipStatuses")]
	public bool _BindShipStatuses = true;

	[UFToggleGroup("DamageAppliedTrigger")]
	[HideInInspector]
	[UFRequireInstanceMethod("DamageAppliedTriggerChanged")]
	public bool _BindDamageAppliedTrigger = true;

	/// <summary>
	/// The ship model is requested through a ShipController resolved from the game container.
	/// </summary>
	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<ShipController>());
	}

	public virtual void SelectedChanged (bool value)
	{
	}

	public virtual void IsAliveChanged (bool value)
	{
	}

	/*
	 * Triggered when ship variables are changed
	 * */
	public virtual void VariablesChangedExecuted ()
	{

	}

	public virtual void NextStepExecuted ()
	{

	}

	public virtual void NextBattleStepExecuted ()
	{

	}

	/// <summary>
	/// Called for each status added to the ShipStatuses collection; ShipStatusesRemoved is its
	/// counterpart for removals.
	/// </summary>
	public virtual void ShipStatusesAdded (ActiveStatusViewModel item)
	{

	}

	public virtual void ShipStatusesRemoved (ActiveStatusViewModel item)
	{

	}

	public virtual void DamageAppliedTriggerChanged (DamageEffect value)
	{
	}



	public override void Bind ()
	{
		base.Bind ();
		
		if (_BindSelected)
			this.BindProperty(Ship._SelectedProperty, SelectedChanged, true);

		if (_BindIsAlive)
			this.BindProperty(Ship._IsAliveProperty, IsAliveChanged, true);
		
		if (_BindVariablesChanged)
			this.BindCommandExecuted(Ship.VariablesChanged, VariablesChangedExecuted);
		
		if (_BindNextStep)
			this.BindCommandExecuted(Ship.NextStep, NextStepExecuted);
		
		if (_BindNextBattleStep)
			this.BindCommandExecuted(Ship.NextBattleStep, NextBattleStepExecuted);
		
		if (_BindShipStatuses)
			this.BindCollection(Ship._ShipStatusesProperty, ShipStatusesAdded, ShipStatusesRemoved);

		if (_BindDamageAppliedTrigger)
			this.BindProperty(Ship._DamageAppliedTriggerProperty, DamageAppliedTriggerChanged, true);
	}
}
