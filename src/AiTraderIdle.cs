/*
 * State holding the OnTradeRouteCreated transition; AiStatesBase.Compose sets it to move from
 * AiTraderIdle, the machine's start state, to AiTraderOnRoute.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiTraderIdle : State
{
    private StateTransition _OnTradeRouteCreated;

    public virtual StateTransition OnTradeRouteCreated
    {
        get { return _OnTradeRouteCreated; }
        set { _OnTradeRouteCreated = value; }
    }

    public override string Name
    {
        get { return "AiTraderIdle"; }
    }


    private void OnTradeRouteCreatedTransition()
    {
        Transition(OnTradeRouteCreated);
    }

}
