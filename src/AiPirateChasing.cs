/*
 * State whose one transition, OnChasingStopped, is set by AiStatesBase.Compose to lead back to
 * AiPiratePatrolling, not to a guarding state.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiPirateChasing : State
{
    private StateTransition _OnChasingStopped;

    public virtual StateTransition OnChasingStopped
    {
        get { return _OnChasingStopped; }
        set { _OnChasingStopped = value; }
    }

    public override string Name
    {
        get { return "AiPirateChasing"; }
    }


    private void OnChasingStoppedTransition()
    {
        Transition(OnChasingStopped);
    }

}
