/*
 * State with two outgoing transitions, both filled in by AiStatesBase.Compose:
 * OnHostileShipChasing leads to AiPirateChasing and OnPlanetReturningStarted leads back to
 * AiPirateIdle.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiPiratePatrolling : State
{
    private StateTransition _OnHostileShipChasing;
    private StateTransition _OnPlanetReturningStarted;

    public virtual StateTransition OnHostileShipChasing
    {
        get { return _OnHostileShipChasing; }
        set { _OnHostileShipChasing = value; }
    }

    /// <summary>
    /// Stays null until Compose assigns it; the helper below passes whatever it holds to the
    /// inherited Transition call.
    /// </summary>
    public virtual StateTransition OnPlanetReturningStarted
    {
        get { return _OnPlanetReturningStarted; }
        set { _OnPlanetReturningStarted = value; }
    }

    public override string Name
    {
        get { return "AiPiratePatrolling"; }
    }


    private void OnHostileShipChasingTransition()
    {
        Transition(OnHostileShipChasing);
    }

    private void OnPlanetReturningStartedTransition()
    {
        Transition(OnPlanetReturningStarted);
    }

}
