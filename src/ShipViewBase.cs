/*
 * Unity-side view for a ship view model. Its hidden underscore fields are copied into a new
 * ShipViewModel when that model is initialized, and every Execute method forwards a call to the
 * matching command on the bound Ship through ExecuteCommand.
 */
using System;
using UnityEngine;

[DiagramInfo( "SpaceStrategy" )]
public abstract class ShipViewBase : ViewBase
{
    #region Model properties

    [UFGroup( "View Model Properties" )] [HideInInspector] public int _Level;
    [HideInInspector] [UFGroup( "View Model Properties" )] public ViewBase _Base;
    [UFGroup( "View Model Properties" )] [HideInInspector] public bool _Selected;
    [UFGroup( "View Model Properties" )] [HideInInspector] public PowerMode _PowerMode;
    [UFGroup( "View Model Properties" )] [HideInInspector] public bool _Escaped;

    #endregion

    #region Properties

    /// <summary>
    /// Declares ShipViewModel as the model type this view binds to.
    /// </summary>
    public override Type ViewModelType {
        get { return typeof( ShipViewModel ); }
    }

    public ShipViewModel Ship {
        // The cast throws if ViewModelObject holds a model of another type.
        get { return (ShipViewModel)ViewModelObject; }
        set { ViewModelObject = value; }
    }

    #endregion

    #region Public methods

    public override ViewModel CreateModel()
    {
        // The model is requested through the ShipController resolved from GameManager.Container.
        return RequestViewModel( GameManager.Container.Resolve<ShipController>() );
    }

    #endregion

    #region Protected methods

    protected override void InitializeViewModel( ViewModel viewModel )
    {
        // Copies the inspector values onto the model, so the fields only seed its initial state.
        var vm = (ShipViewModel)viewModel;

        vm.Level = _Level;
        // Stores the linked view's model only if it is a ShipHullViewModel; otherwise, or when
        // _Base is unset, Base is set to null.
        vm.Base = _Base != null ? _Base.ViewModelObject as ShipHullViewModel : null;
        vm.Selected = _Selected;
        vm.PowerMode = _PowerMode;
        vm.Escaped = _Escaped;
    }

    #endregion

    public virtual void ExecuteApplyProjectileEffect( DamageEffect arg )
    {
        // Commands that take an argument use the generic ExecuteCommand overload and pass the
        // argument through.
        this.ExecuteCommand<DamageEffect>( Ship.ApplyProjectileEffect, arg );
    }
    public virtual void ExecuteDismantle()
    {
        ExecuteCommand( Ship.Dismantle );
    }
    public virtual void ExecuteSelect()
    {
        ExecuteCommand( Ship.Select );
    }
    public virtual void ExecuteDeselect()
    {
        ExecuteCommand( Ship.Deselect );
    }
    public virtual void ExecuteConfigurationChanged()
    {
        ExecuteCommand( Ship.ConfigurationChanged );
    }
    public virtual void ExecuteNextStep()
    {
        ExecuteCommand( Ship.NextStep );
    }
    public virtual void ExecuteNextBattleStep()
    {
        ExecuteCommand( Ship.NextBattleStep );
    }
    public virtual void ExecuteDoAttackTargets()
    {
        ExecuteCommand( Ship.DoAttackTargets );
    }
    public virtual void ExecuteBattleStart()
    {
        ExecuteCommand( Ship.BattleStart );
    }
    public virtual void ExecuteTargetingAiStep( FleetViewModel fleet )
    {
        this.ExecuteCommand<FleetViewModel>( Ship.TargetingAiStep, fleet );
    }
    public virtual void ExecuteResetBattle()
    {
        ExecuteCommand( Ship.ResetBattle );
    }
    public virtual void ExecuteVariablesChanged()
    {
        ExecuteCommand( Ship.VariablesChanged );
    }
    public virtual void ExecuteDoDefense()
    {
        ExecuteCommand( Ship.DoDefense );
    }
    public virtual void ExecuteQuestStart()
    {
        ExecuteCommand( Ship.QuestStart );
    }
    public virtual void ExecuteBattleFinish()
    {
        ExecuteCommand( Ship.BattleFinish );
    }
    public virtual void ExecuteQuestFinish()
    {
        ExecuteCommand( Ship.QuestFinish );
    }
    public virtual void ExecuteEscape()
    {
        ExecuteCommand( Ship.Escape );
    }
    public virtual void ExecuteOverrideMilitaryPower( float arg )
    {
        this.ExecuteCommand<float>( Ship.OverrideMilitaryPower, arg );
    }
    public virtual void ExecuteOverrideDefensePower( float arg )
    {
        this.ExecuteCommand<float>( Ship.OverrideDefensePower, arg );
    }
}
