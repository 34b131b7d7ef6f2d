/*
 * Base view model for a ship. Bind creates each observable property and collection under its name
 * and routes ShipStatuses changes to a virtual handler. It then sets up IsAlive, MilitaryPower and
 * BaseMilitaryPower as computed properties. Each one is built from a Compute method and a list of
 * dependent properties; here both are virtual and return false, 0 or nothing, so subclasses give
 * them meaning. The command fields are declared but not assigned in this class.
 */
using UniRx;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System;
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public class ShipViewModelBase : ViewModel
{
    
    #region Fields

    // Caches for computable property disposables.
    private IDisposable _IsAliveDisposable;
    private IDisposable _MilitaryPowerDisposable;
    private IDisposable _BaseMilitaryPowerDisposable;

    /// <summary>
    /// These backing fields stay null until Bind runs, so nothing may read them before then.
    /// </summary>
    public P<int> _LevelProperty;
    public P<ShipHullViewModel> _BaseProperty;
    public P<bool> _SelectedProperty;
    public P<PowerMode> _PowerModeProperty;
    public P<bool> _EscapedProperty;
    public P<DamageEffect> _DamageAppliedTriggerProperty;
    public P<bool> _IsAliveProperty;
    public P<float> _MilitaryPowerProperty;
    public P<float> _BaseMilitaryPowerProperty;
    public ModelCollection<ActiveStatusViewModel> _ShipStatusesProperty;
    public ModelCollection<ItemEffect> _ComputedStatusesProperty;

    protected CommandWithSenderAndArgument<ShipViewModel, DamageEffect> _ApplyProjectileEffect;
    protected CommandWithSender<ShipViewModel> _Dismantle;
    protected CommandWithSender<ShipViewModel> _Select;
    protected CommandWithSender<ShipViewModel> _Deselect;
    protected CommandWithSender<ShipViewModel> _ConfigurationChanged;
    protected CommandWithSender<ShipViewModel> _NextStep;
    protected CommandWithSender<ShipViewModel> _NextBattleStep;
    protected CommandWithSender<ShipViewModel> _DoAttackTargets;
    protected CommandWithSender<ShipViewModel> _BattleStart;
    protected CommandWithSenderAndArgument<ShipViewModel, FleetViewModel> _TargetingAiStep;
    protected CommandWithSender<ShipViewModel> _ResetBattle;
    protected CommandWithSender<ShipViewModel> _VariablesChanged;
    protected CommandWithSender<ShipViewModel> _DoDefense;
    protected CommandWithSender<ShipViewModel> _QuestStart;
    protected CommandWithSender<ShipViewModel> _BattleFinish;
    protected CommandWithSender<ShipViewModel> _QuestFinish;
    protected CommandWithSender<ShipViewModel> _Escape;
    protected CommandWithSenderAndArgument<ShipViewModel, float> _OverrideMilitaryPower;
    protected CommandWithSenderAndArgument<ShipViewModel, float> _OverrideDefensePower;

    #endregion

    #region Instantiating View Models

    public ShipViewModelBase(ShipControllerBase controller, bool initialize = true) : base(controller, initialize) { }

    public ShipViewModelBase() { }

    #endregion

    #region Binding during initialization

    public override void Bind()
    {
        base.Bind();

        // Initializing emissions.
        _LevelProperty = new P<int>(this, "Level");
        _BaseProperty = new P<ShipHullViewModel>(this, "Base");
        _SelectedProperty = new P<bool>(this, "Selected");
        _PowerModeProperty = new P<PowerMode>(this, "PowerMode");
        _EscapedProperty = new P<bool>(this, "Escaped");
        _DamageAppliedTriggerProperty = new P<DamageEffect>(this, "DamageAppliedTrigger");
        _IsAliveProperty = new P<bool>(this, "IsAlive");
        _MilitaryPowerProperty = new P<float>(this, "MilitaryPower");
        _BaseMilitaryPowerProperty = new P<float>(this, "BaseMilitaryPower");
        _ShipStatusesProperty = new ModelCollection<ActiveStatusViewModel>(this, "ShipStatuses");
        // Every change to ShipStatuses reaches the virtual ShipStatusesCollectionChanged, which is
        // empty in this class.
        _ShipStatusesProperty.CollectionChanged += ShipStatusesCollectionChanged;
        _ComputedStatusesProperty = new ModelCollection<ItemEffect>(this, "ComputedStatuses");

        // Initializing computeable properties.
        ResetIsAlive();
        // The resets must stay after the property creation above, because each one calls
        // ToComputed on its backing field and gathers dependents that may be among those
        // properties, all null before that point.
        ResetMilitaryPower();
        ResetBaseMilitaryPower();
    }

    #endregion

    #region Binding methods

    // Property ShipViewModel.IsAlive setter.
    public virtual void ResetIsAlive()
    {
        // Disposing the previous computed subscription first stops repeated resets from leaving
        // several computations attached; the new one is registered with the view model through
        // DisposeWith(this).
        if (_IsAliveDisposable != null) _IsAliveDisposable.Dispose();
        // ToArray takes the dependents once, so an override of GetIsAliveDependents that later
        // yields other properties has effect only after another ResetIsAlive.
        _IsAliveDisposable = _IsAliveProperty.ToComputed(ComputeIsAlive, GetIsAliveDependents().ToArray()).DisposeWith(this);
    }

    // Property ShipViewModel.MilitaryPower setter.
    public virtual void ResetMilitaryPower()
    {
        if (_MilitaryPowerDisposable != null) _MilitaryPowerDisposable.Dispose();
        // Same pattern as ResetIsAlive, using ComputeMilitaryPower and its dependents.
        _MilitaryPowerDisposable = _MilitaryPowerProperty.ToComputed(ComputeMilitaryPower, GetMilitaryPowerDependents().ToArray()).DisposeWith(this);
    }

    // Property ShipViewModel.BaseMilitaryPower setter.
    public virtual void ResetBaseMilitaryPower()
    {
        if (_BaseMilitaryPowerDisposable != null) _BaseMilitaryPowerDisposable.Dispose();
        // Same pattern as ResetIsAlive, using ComputeBaseMilitaryPower and its dependents.
        _BaseMilitaryPowerDisposable = _BaseMilitaryPowerProperty.ToComputed(ComputeBaseMilitaryPower, GetBaseMilitaryPowerDependents().ToArray()).DisposeWith(this);
    }

    #endregion

    #region ShipViewModel methods

    protected virtual void ShipStatusesCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }

    // Property ShipViewModel.IsAlive way of computing.
    public virtual bool ComputeIsAlive()
    {
        // By default the ship counts as not alive (false) unless a subclass overrides this.
        return default(bool);
    }

    // Property ShipViewModel.IsAlive's dependents.
    public virtual IEnumerable<IObservableProperty> GetIsAliveDependents()
    {
        // There are no dependents by default, so the computed IsAlive has no declared property to
        // recompute on.
        yield break;
    }

    // Property ShipViewModel.MilitaryPower way of computing.
    public virtual float ComputeMilitaryPower()
    {
        // MilitaryPower is 0 until a subclass supplies a computation.
        return default(float);
    }

    // Property ShipViewModel.MilitaryPower's dependents.
    public virtual IEnumerable<IObservableProperty> GetMilitaryPowerDependents()
    {
        // Empty by default, like the IsAlive dependents.
        yield break;
    }

    // Property ShipViewModel.BaseMilitaryPower way of computing.
    public virtual float ComputeBaseMilitaryPower()
    {
        // BaseMilitaryPower is 0 until a subclass supplies a computation.
        return default(float);
    }

    // Property ShipViewModel.BaseMilitaryPower's dependents.
    public virtual IEnumerable<IObservableProperty> GetBaseMilitaryPowerDependents()
    {
        // Empty by default, so nothing triggers a recomputation.
        yield break;
    }

    #endregion
}
