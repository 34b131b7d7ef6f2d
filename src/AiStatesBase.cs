/*
 * Builds the AI state machine from one lazily created trigger per event name and one lazily
 * created instance of each of seven state classes. Compose takes each state in turn: it attaches
 * the state to this machine, creates its StateTransition objects with source and target, registers
 * them under the shared triggers, and appends the state to the list it is given. Because
 * OnHostileShipChasing and OnChasingStopped are each registered on a military and a pirate state,
 * StateMachineTrigger hands them to whichever state is current. The transitions form three
 * separate groups, trader, military and pirate, with no link between them, and StartState picks
 * AiTraderIdle.
 */
using Invert.StateMachine;
using UnityEngine;
using System.Collections.Generic;
public class AiStatesBase : StateMachine
{
    private StateMachineTrigger _OnArrived;
    private StateMachineTrigger _OnTradeRouteCreated;
    private StateMachineTrigger _OnHostileShipChasing;
    private StateMachineTrigger _OnChasingStopped;
    private StateMachineTrigger _OnPlanetReturningStarted;
    private StateMachineTrigger _PillageSystemFound;

    /// <summary>
    /// Passes the view model and property name straight to the base StateMachine; no state is built
    /// here, that happens in Compose.
    /// </summary>
    public AiStatesBase(ViewModel vm, string propertyName) : base(vm, propertyName)
    {
    }

    /// <summary>
    /// Each trigger is created on first read and cached, so every later read, including those in
    /// Compose, returns the same instance, named by the string given.
    /// </summary>
    public virtual StateMachineTrigger OnArrived
    {
        get { return _OnArrived ?? (_OnArrived = new StateMachineTrigger(this, "OnArrived")); }
    }

    public virtual StateMachineTrigger OnTradeRouteCreated
    { 
        get { return _OnTradeRouteCreated ?? (_OnTradeRouteCreated = new StateMachineTrigger(this, "OnTradeRouteCreated")); }
    }

    /// <summary>
    /// Registered on both AiMilitaryGuarding and AiPiratePatrolling, so the same trigger object
    /// leads to AiMilitaryChasing or AiPirateChasing depending on the current state.
    /// </summary>
    public virtual StateMachineTrigger OnHostileShipChasing
    { 
        get { return _OnHostileShipChasing ?? (_OnHostileShipChasing = new StateMachineTrigger(this, "OnHostileShipChasing")); }
    }

    /// <summary>
    /// Registered on both AiMilitaryChasing and AiPirateChasing; it returns to AiMilitaryGuarding
    /// or AiPiratePatrolling respectively.
    /// </summary>
    public virtual StateMachineTrigger OnChasingStopped
    { 
        get { return _OnChasingStopped ?? (_OnChasingStopped = new StateMachineTrigger(this, "OnChasingStopped")); }
    }

    public virtual StateMachineTrigger OnPlanetReturningStarted
    { 
        get { return _OnPlanetReturningStarted ?? (_OnPlanetReturningStarted = new StateMachineTrigger(this, "OnPlanetReturningStarted")); }
    }

    public virtual StateMachineTrigger PillageSystemFound
    { 
        get { return _PillageSystemFound ?? (_PillageSystemFound = new StateMachineTrigger(this, "PillageSystemFound")); }
    }


    /// <summary>
    /// Reading this creates AiTraderIdle if Compose has not run yet, and returns the same cached
    /// instance Compose configures; being virtual, a subclass can start in another group.
    /// </summary>
    public override State StartState
    {
        get { return AiTraderIdle; }
    }

    /// <summary>
    /// Each state is created on first read and cached, so Compose and StartState share one instance
    /// per class; overriding one of these properties in a subclass swaps the instance Compose
    /// wires.
    /// </summary>
    public virtual AiTraderIdle AiTraderIdle { get { return _AiTraderIdle ?? (_AiTraderIdle = new AiTraderIdle()); } }
    public virtual AiTraderOnRoute AiTraderOnRoute { get { return _AiTraderOnRoute ?? (_AiTraderOnRoute = new AiTraderOnRoute()); } }
    public virtual AiMilitaryGuarding AiMilitaryGuarding { get { return _AiMilitaryGuarding ?? (_AiMilitaryGuarding = new AiMilitaryGuarding()); } }
    public virtual AiMilitaryChasing AiMilitaryChasing { get { return _AiMilitaryChasing ?? (_AiMilitaryChasing = new AiMilitaryChasing()); } }
    public virtual AiPirateIdle AiPirateIdle { get { return _AiPirateIdle ?? (_AiPirateIdle = new AiPirateIdle()); } }
    public virtual AiPiratePatrolling AiPiratePatrolling { get { return _AiPiratePatrolling ?? (_AiPiratePatrolling = new AiPiratePatrolling()); } }
    public virtual AiPirateChasing AiPirateChasing { get { return _AiPirateChasing ?? (_AiPirateChasing = new AiPirateChasing()); } }

    private AiTraderIdle _AiTraderIdle;
    private AiTraderOnRoute _AiTraderOnRoute;
    private AiMilitaryGuarding _AiMilitaryGuarding;
    private AiMilitaryChasing _AiMilitaryChasing;
    private AiPirateIdle _AiPirateIdle;
    private AiPiratePatrolling _AiPiratePatrolling;
    private AiPirateChasing _AiPirateChasing;

    public override void Compose(List<State> states)
    {
        // The base call comes first, so anything it adds to states precedes the seven AI states.
        base.Compose(states);
        
        // Each block keeps one order: attach the state, build its transition, register it, add the
        // state; the transition must exist before AddTrigger, which receives the property value
        // and would otherwise get null.
        AiTraderIdle.StateMachine = this;
        // Reading AiTraderOnRoute here creates it early if needed; the next block then configures
        // that same instance.
        AiTraderIdle.OnTradeRouteCreated = new StateTransition("OnTradeRouteCreated", AiTraderIdle, AiTraderOnRoute);
        AiTraderIdle.AddTrigger(OnTradeRouteCreated, AiTraderIdle.OnTradeRouteCreated);
        states.Add(AiTraderIdle);
        
        AiTraderOnRoute.StateMachine = this;
        AiTraderOnRoute.OnArrived = new StateTransition("OnArrived", AiTraderOnRoute, AiTraderIdle);
        AiTraderOnRoute.AddTrigger(OnArrived, AiTraderOnRoute.OnArrived);
        states.Add(AiTraderOnRoute);
        
        AiMilitaryGuarding.StateMachine = this;
        AiMilitaryGuarding.OnHostileShipChasing = new StateTransition("OnHostileShipChasing", AiMilitaryGuarding, AiMilitaryChasing);
        AiMilitaryGuarding.AddTrigger(OnHostileShipChasing, AiMilitaryGuarding.OnHostileShipChasing);
        states.Add(AiMilitaryGuarding);
        
        AiMilitaryChasing.StateMachine = this;
        AiMilitaryChasing.OnChasingStopped = new StateTransition("OnChasingStopped", AiMilitaryChasing, AiMilitaryGuarding);
        AiMilitaryChasing.AddTrigger(OnChasingStopped, AiMilitaryChasing.OnChasingStopped);
        states.Add(AiMilitaryChasing);
        
        AiPirateIdle.StateMachine = this;
        AiPirateIdle.PillageSystemFound = new StateTransition("PillageSystemFound", AiPirateIdle, AiPiratePatrolling);
        AiPirateIdle.AddTrigger(PillageSystemFound, AiPirateIdle.PillageSystemFound);
        states.Add(AiPirateIdle);
        
        AiPiratePatrolling.StateMachine = this;
        // The one state with two transitions; each is registered under its own trigger, so the two
        // events reach different targets from patrolling.
        AiPiratePatrolling.OnHostileShipChasing = new StateTransition("OnHostileShipChasing", AiPiratePatrolling, AiPirateChasing);
        AiPiratePatrolling.OnPlanetReturningStarted = new StateTransition("OnPlanetReturningStarted", AiPiratePatrolling, AiPirateIdle);
        AiPiratePatrolling.AddTrigger(OnHostileShipChasing, AiPiratePatrolling.OnHostileShipChasing);
        AiPiratePatrolling.AddTrigger(OnPlanetReturningStarted, AiPiratePatrolling.OnPlanetReturningStarted);
        states.Add(AiPiratePatrolling);
        
        AiPirateChasing.StateMachine = this;
        // Chasing ends back in patrolling; only OnPlanetReturningStarted from patrolling returns
        // the pirate to AiPirateIdle.
        AiPirateChasing.OnChasingStopped = new StateTransition("OnChasingStopped", AiPirateChasing, AiPiratePatrolling);
        AiPirateChasing.AddTrigger(OnChasingStopped, AiPirateChasing.OnChasingStopped);
        states.Add(AiPirateChasing);
    }
}
