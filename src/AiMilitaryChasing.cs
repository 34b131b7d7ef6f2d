/*
 * State of the AI machine that holds one transition, OnChasingStopped, which AiStatesBase.Compose
 * sets to lead back to AiMilitaryGuarding.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiMilitaryChasing : State
{
    private StateTransition _OnChasingStopped;

    public virtual StateTransition OnChasingStopped
    {
        get { return _OnChasingStopped; }
        set { _OnChasingStopped = value; }
    }

    public override string Name
    {
        get { return "AiMilitaryChasing"; }
    }


    private void OnChasingStoppedTransition()
    {
        Transition(OnChasingStopped);
    }

}
