/*
 * Holds the current selection of stellar system, explorable body, fleet and ship, and keeps a
 * computed SelectionChanged flag in step with it. Bind creates the properties and builds the
 * computed flag. It then binds each selection so that any change rebuilds the flag through
 * ResetSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public class SelectionSystemViewModelBase: ViewModel
{
	private IDisposable _SelectionChangedDisposable;
	public P<StellarSystemViewModel> _SelectedStellarSystemProperty;
	public P<ExplorableBodyViewModel> _SelectedExplorableBodyProperty;
	public P<FleetViewModel> _SelectedFleetProperty;
	public P<ShipViewModel> _SelectedShipProperty;
	public P<bool> _SelectionChangedProperty;


	public SelectionSystemViewModelBase(SelectionSystemControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public SelectionSystemViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_SelectedStellarSystemProperty = new P<StellarSystemViewModel>(this, "SelectedStellarSystem");
		_SelectedExplorableBodyProperty = new P<ExplorableBodyViewModel>(this, "SelectedExplorableBody");
		_SelectedFleetProperty = new P<FleetViewModel>(this, "SelectedFleet");
		_SelectedShipProperty = new P<ShipViewModel>(this, "SelectedShip");
		_SelectionChangedProperty = new P<bool>(this, "SelectionChanged");
		// Must come after the properties are created, because the dependents list reads their
		// values; the four bindings below repeat this on each selection change.
		ResetSelectionChanged();
		ViewBindings.BindProperty(this, _SelectedStellarSystemProperty, p => ResetSelectionChanged());
		ViewBindings.BindProperty(this, _SelectedExplorableBodyProperty, p => ResetSelectionChanged());
		ViewBindings.BindProperty(this, _SelectedFleetProperty, p => ResetSelectionChanged());
		ViewBindings.BindProperty(this, _SelectedShipProperty, p => ResetSelectionChanged());
	}

	protected CommandWithSender<SelectionSystemViewModel> _Reset;
	
	protected CommandWithSenderAndArgument<SelectionSystemViewModel, StellarSystemViewModel> _SelectStellarSystem;
	
	protected CommandWithSenderAndArgument<SelectionSystemViewModel, FleetViewModel> _SelectFleet;
	
	protected CommandWithSenderAndArgument<SelectionSystemViewModel, ShipViewModel> _SelectShip;
	
	protected CommandWithSenderAndArgument<SelectionSystemViewModel, ExplorableBodyViewModel> _SelectExplorableBody;
	

	public virtual void ResetSelectionChanged()
	{
		// Disposes the previous computed binding before replacing it, so only one stays live;
		// DisposeWith also ties the new one to this view model's lifetime.
		if (_SelectionChangedDisposable != null) _SelectionChangedDisposable.Dispose();
		_SelectionChangedDisposable = _SelectionChangedProperty.ToComputed(
			() => ComputeSelectionChanged(),
			GetSelectionChangedDependents().ToArray()
		).DisposeWith(this);
	}
	public virtual bool ComputeSelectionChanged()
	{
		// Returns false by default; subclasses override this to derive the flag.
		return false;
	}
	/// <summary>
	/// Only non-null selections become dependents. For example, with just a fleet selected the flag
	/// tracks SelectedFleet alone until another selection triggers a reset.
	/// </summary>
	public virtual IEnumerable<IObservableProperty> GetSelectionChangedDependents()
	{
		if (_SelectedStellarSystemProperty.Value != null) yield return _SelectedStellarSystemProperty;
		if (_SelectedExplorableBodyProperty.Value != null) yield return _SelectedExplorableBodyProperty;
		if (_SelectedFleetProperty.Value != null) yield return _SelectedFleetProperty;
		if (_SelectedShipProperty.Value != null) yield return _SelectedShipProperty;
	}
}
