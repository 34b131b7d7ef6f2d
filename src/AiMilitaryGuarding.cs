/*
 * State that holds the OnHostileShipChasing transition; AiStatesBase.Compose sets it to lead to
 * AiMilitaryChasing and binds it to the machine's trigger of that name.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiMilitaryGuarding : State
{
    private StateTransition _OnHostileShipChasing;

    public virtual StateTransition OnHostileShipChasing
    {
        get { return _OnHostileShipChasing; }
        set { _OnHostileShipChasing = value; }
    }

    public override string Name
    {
        get { return "AiMilitaryGuarding"; }
    }


    private void OnHostileShipChasingTransition()
    {
        Transition(OnHostileShipChasing);
    }

}
