/*
 * Holds a fleet's observable state and prepares its computed values. Bind creates every P<>
 * property and ModelCollection, subscribes the collection handlers, and only then calls the five
 * Reset methods. Each Reset disposes the previous computation and builds a new one with ToComputed
 * from the matching Compute method and a snapshot of its dependents. In this class every Compute
 * returns its type's default, every dependents list is empty and every collection handler does
 * nothing, so the actual behaviour comes from overrides.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

/// <summary>
/// Generated base for FleetViewModel. It holds the reactive properties, collections and command
/// slots; IsActive, FleetTravelSpeed, FleetReaction, FleetPower and IsOverpopulated are computed
/// properties that subclasses define by overriding the Compute and Get...Dependents methods.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class FleetViewModelBase : ViewModel
{
    #region Fields

    /// <summary>
    /// Each field keeps the subscription returned by ToComputed for one computed property, so the
    /// matching Reset method can dispose the old computation before installing another.
    /// </summary>
    private IDisposable _IsActiveDisposable;
    private IDisposable _FleetTravelSpeedDisposable;
    private IDisposable _FleetReactionDisposable;
    private IDisposable _FleetPowerDisposable;
    private IDisposable _IsOverpopulatedDisposable;

    /// <summary>
    /// The public property and collection fields stay null until Bind runs, so reading them before
    /// binding fails with a null reference.
    /// </summary>
    public P<string> _NameProperty;
    public P<bool> _SelectedProperty;
    public P<FactionViewModel> _FactionProperty;
    public P<FleetPosition> _CurrentPositionProperty;
    public P<FleetPosition> _TargetPositionProperty;
    public P<bool> _PlayerControlledProperty;
    public P<FleetPosition> _LastStepPositionProperty;
    public P<BattleDescription> _CausedByProperty;
    public P<StatusViewModel> _PlanetStatusTriggerProperty;
    public P<StatusViewModel> _SystemStatusTriggerProperty;
    public P<ActiveStatusViewModel> _OtherStatusTriggerProperty;
    public P<bool> _NoNotificationOnLowFuelProperty;
    /// <summary>
    /// These five properties get their values from ToComputed in the Reset methods, not from any
    /// setter here.
    /// </summary>
    public P<bool> _IsActiveProperty;
    public P<float> _FleetTravelSpeedProperty;
    public P<float> _FleetReactionProperty;
    public P<float> _FleetPowerProperty;
    public P<bool> _IsOverpopulatedProperty;
    public ModelCollection<ShipViewModel> _ShipsProperty;
    public ModelCollection<ActiveStatusViewModel> _StatusesProperty;
    public ModelCollection<ItemViewModel> _InventoryProperty;
    public ModelCollection<ItemEffect> _StatsProperty;
    public ModelCollection<ResearchableTechViewModel> _TechsProperty;
    public ModelCollection<JournalEntry> _JournalProperty;
    public ModelCollection<PlanetaryBuildingViewModel> _AvailableBuildingsProperty;
    public ModelCollection<ExplorableBodyViewModel> _OwnedPlanetsProperty;

    /// <summary>
    /// Command slots are protected fields, and no code in this class assigns them.
    /// </summary>
    protected CommandWithSender<FleetViewModel> _NextStep;
    protected CommandWithSenderAndArgument<FleetViewModel, FleetPosition> _Travel;
    protected CommandWithSenderAndArgument<FleetViewModel, ActiveStatusViewModel> _AddFleetStatus;
    protected CommandWithSender<FleetViewModel> _Select;
    protected CommandWithSender<FleetViewModel> _Deselect;
    protected CommandWithSender<FleetViewModel> _ConfigurationChanged;
    protected CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> _EnterOrbit;
    protected CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> _LeaveOrbit;
    protected CommandWithSenderAndArgument<FleetViewModel, StellarSystemViewModel> _JumpToSystem;
    protected CommandWithSender<FleetViewModel> _Remove;
    protected CommandWithSender<FleetViewModel> _UpdateResearches;
    protected CommandWithSenderAndArgument<FleetViewModel, ShipHullViewModel> _ConstructShip;
    protected CommandWithSender<FleetViewModel> _UpdateFleetVariables;
    protected CommandWithSenderAndArgument<FleetViewModel, ItemEffect> _ConsumeFleetVariable;
    protected CommandWithSenderAndArgument<FleetViewModel, string> _RemoveFleetStatus;
    protected CommandWithSenderAndArgument<FleetViewModel, float> _RaidPlanet;
    protected CommandWithSenderAndArgument<FleetViewModel, float> _ProbePlanet;
    protected CommandWithSenderAndArgument<FleetViewModel, ItemViewModel> _DismantleItem;
    protected CommandWithSenderAndArgument<FleetViewModel, ShipViewModel> _DismantleShip;
    protected CommandWithSender<FleetViewModel> _CapturePlanet;
    protected CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> _AbandonPlanet;
    protected CommandWithSenderAndArgument<FleetViewModel, ExplorableBodyViewModel> _TakePlanet;
    protected CommandWithSenderAndArgument<FleetViewModel, FleetViewModel> _LootByOtherFleet;

    #endregion

    #region Instantiating View Models

    /// <summary>
    /// Both constructors only call the base ViewModel constructors.
    /// </summary>
    public FleetViewModelBase(FleetControllerBase controller, bool initialize = true) : base(controller, initialize) { }

    public FleetViewModelBase() { }

    #endregion

    #region Binding during initialization

    /// <summary>
    /// Every property and collection is created before the Reset calls, because the computations
    /// read the ships, planets and stats.
    /// </summary>
    public override void Bind()
    {
        // The base binding runs first, before any field of this class exists.
        base.Bind();

        // Initializing emissions.
        _NameProperty = new P<string>(this, "Name");
        _SelectedProperty = new P<bool>(this, "Selected");
        _FactionProperty = new P<FactionViewModel>(this, "Faction");
        _CurrentPositionProperty = new P<FleetPosition>(this, "CurrentPosition");
        _TargetPositionProperty = new P<FleetPosition>(this, "TargetPosition");
        _PlayerControlledProperty = new P<bool>(this, "PlayerControlled");
        _LastStepPositionProperty = new P<FleetPosition>(this, "LastStepPosition");
        _CausedByProperty = new P<BattleDescription>(this, "CausedBy");
        _PlanetStatusTriggerProperty = new P<StatusViewModel>(this, "PlanetStatusTrigger");
        _SystemStatusTriggerProperty = new P<StatusViewModel>(this, "SystemStatusTrigger");
        _OtherStatusTriggerProperty = new P<ActiveStatusViewModel>(this, "OtherStatusTrigger");
        _NoNotificationOnLowFuelProperty = new P<bool>(this, "NoNotificationOnLowFuel");
        _IsActiveProperty = new P<bool>(this, "IsActive");
        _FleetTravelSpeedProperty = new P<float>(this, "FleetTravelSpeed");
        _FleetReactionProperty = new P<float>(this, "FleetReaction");
        _FleetPowerProperty = new P<float>(this, "FleetPower");
        _IsOverpopulatedProperty = new P<bool>(this, "IsOverpopulated");
        _ShipsProperty = new ModelCollection<ShipViewModel>(this, "Ships");
        // Each handler is attached right after its collection is created. The handlers are virtual
        // and empty here, so a subclass reacts to additions and removals by overriding them.
        _ShipsProperty.CollectionChanged += ShipsCollectionChanged;
        _StatusesProperty = new ModelCollection<ActiveStatusViewModel>(this, "Statuses");
        _StatusesProperty.CollectionChanged += StatusesCollectionChanged;
        _InventoryProperty = new ModelCollection<ItemViewModel>(this, "Inventory");
        _InventoryProperty.CollectionChanged += InventoryCollectionChanged;
        // Stats and Journal get no CollectionChanged handler, so changes to them raise no callback
        // in this model.
        _StatsProperty = new ModelCollection<ItemEffect>(this, "Stats");
        _TechsProperty = new ModelCollection<ResearchableTechViewModel>(this, "Techs");
        _TechsProperty.CollectionChanged += TechsCollectionChanged;
        _JournalProperty = new ModelCollection<JournalEntry>(this, "Journal");
        _AvailableBuildingsProperty = new ModelCollection<PlanetaryBuildingViewModel>(this, "AvailableBuildings");
        _AvailableBuildingsProperty.CollectionChanged += AvailableBuildingsCollectionChanged;
        _OwnedPlanetsProperty = new ModelCollection<ExplorableBodyViewModel>(this, "OwnedPlanets");
        _OwnedPlanetsProperty.CollectionChanged += OwnedPlanetsCollectionChanged;

        // Initializing computeable properties.
        ResetIsActive();
        ResetFleetTravelSpeed();
        ResetFleetReaction();
        ResetFleetPower();
        ResetIsOverpopulated();
    }

    #endregion

    #region Binding methods

    // Property FleetViewModel.IsActive setter.
    public virtual void ResetIsActive()
    {
        // Disposing the old subscription first keeps a single computation writing IsActive when
        // ResetIsActive is called again.
        if (_IsActiveDisposable != null) _IsActiveDisposable.Dispose();
        // GetIsActiveDependents is materialized with ToArray at this moment, so changes to what it
        // yields only take effect after the next ResetIsActive. The disposable returned through
        // DisposeWith(this) is what the next reset disposes.
        _IsActiveDisposable = _IsActiveProperty.ToComputed(ComputeIsActive, GetIsActiveDependents().ToArray()).DisposeWith(this);
    }

    // Property FleetViewModel.FleetTravelSpeed setter.
    public virtual void ResetFleetTravelSpeed()
    {
        // Same pattern as ResetIsActive, for FleetTravelSpeed: dispose the old computation, then
        // recompute from ComputeFleetTravelSpeed and a fresh snapshot of its dependents.
        if (_FleetTravelSpeedDisposable != null) _FleetTravelSpeedDisposable.Dispose();
        _FleetTravelSpeedDisposable = _FleetTravelSpeedProperty.ToComputed(ComputeFleetTravelSpeed, GetFleetTravelSpeedDependents().ToArray()).DisposeWith(this);
    }

    // Property FleetViewModel.FleetReaction setter.
    public virtual void ResetFleetReaction()
    {
        // Same dispose-then-rebuild pattern, for FleetReaction and its dependents.
        if (_FleetReactionDisposable != null) _FleetReactionDisposable.Dispose();
        _FleetReactionDisposable = _FleetReactionProperty.ToComputed(ComputeFleetReaction, GetFleetReactionDependents().ToArray()).DisposeWith(this);
    }

    // Property FleetViewModel.FleetPower setter.
    public virtual void ResetFleetPower()
    {
        // Same dispose-then-rebuild pattern, for FleetPower and its dependents.
        if (_FleetPowerDisposable != null) _FleetPowerDisposable.Dispose();
        _FleetPowerDisposable = _FleetPowerProperty.ToComputed(ComputeFleetPower, GetFleetPowerDependents().ToArray()).DisposeWith(this);
    }

    // Property FleetViewModel.IsOverpopulated setter.
    public virtual void ResetIsOverpopulated()
    {
        // Same dispose-then-rebuild pattern, for IsOverpopulated and its dependents.
        if (_IsOverpopulatedDisposable != null) _IsOverpopulatedDisposable.Dispose();
        _IsOverpopulatedDisposable = _IsOverpopulatedProperty.ToComputed(ComputeIsOverpopulated, GetIsOverpopulatedDependents().ToArray()).DisposeWith(this);
    }

    #endregion

    #region FleetViewModel methods

    /// <summary>
    /// Called for every change to Ships. It is empty here, so overriding it is the only way to
    /// react to ships joining or leaving the fleet.
    /// </summary>
    protected virtual void ShipsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    protected virtual void StatusesCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    protected virtual void InventoryCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    protected virtual void TechsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    protected virtual void AvailableBuildingsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    /// <summary>
    /// Changes to OwnedPlanets, whether a body is added or removed, reach this hook; the base
    /// version does nothing.
    /// </summary>
    protected virtual void OwnedPlanetsCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    // Property FleetViewModel.IsActive way of computing.
    public virtual bool ComputeIsActive()
    {
        // Without an override, IsActive is always false, because the computation returns
        // default(bool).
        return default(bool);
    }

    // Property FleetViewModel.IsActive's dependents.
    public virtual IEnumerable<IObservableProperty> GetIsActiveDependents()
    {
        // Yields no properties to watch. An override lists the properties whose changes should
        // recompute IsActive.
        yield break;
    }

    // Property FleetViewModel.FleetTravelSpeed way of computing.
    public virtual float ComputeFleetTravelSpeed()
    {
        // Returns 0 unless overridden, so a base fleet reports a travel speed of 0.
        return default(float);
    }

    // Property FleetViewModel.FleetTravelSpeed's dependents.
    public virtual IEnumerable<IObservableProperty> GetFleetTravelSpeedDependents()
    {
        yield break;
    }

    // Property FleetViewModel.FleetReaction way of computing.
    public virtual float ComputeFleetReaction()
    {
        // FleetReaction is 0 unless a subclass computes it.
        return default(float);
    }

    // Property FleetViewModel.FleetReaction's dependents.
    public virtual IEnumerable<IObservableProperty> GetFleetReactionDependents()
    {
        yield break;
    }

    // Property FleetViewModel.FleetPower way of computing.
    public virtual float ComputeFleetPower()
    {
        // FleetPower is 0 unless a subclass computes it.
        return default(float);
    }

    // Property FleetViewModel.FleetPower's dependents.
    public virtual IEnumerable<IObservableProperty> GetFleetPowerDependents()
    {
        yield break;
    }

    // Property FleetViewModel.IsOverpopulated way of computing.
    public virtual bool ComputeIsOverpopulated()
    {
        // IsOverpopulated is false unless a subclass computes it.
        return default(bool);
    }

    // Property FleetViewModel.IsOverpopulated's dependents.
    public virtual IEnumerable<IObservableProperty> GetIsOverpopulatedDependents()
    {
        // Like the other dependents methods here, this yields nothing by default.
        yield break;
    }

    #endregion
}
