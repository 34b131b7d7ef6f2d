/*
 * State whose OnArrived transition, set in AiStatesBase.Compose, returns the machine to
 * AiTraderIdle and closes the trader loop.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiTraderOnRoute : State
{
    private StateTransition _OnArrived;

    public virtual StateTransition OnArrived
    {
        get { return _OnArrived; }
        set { _OnArrived = value; }
    }

    public override string Name
    {
        get { return "AiTraderOnRoute"; }
    }


    private void OnArrivedTransition()
    {
        Transition(OnArrived);
    }

}
