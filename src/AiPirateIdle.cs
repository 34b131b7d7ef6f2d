/*
 * State holding the PillageSystemFound transition, which AiStatesBase.Compose wires to move the
 * machine from AiPirateIdle to AiPiratePatrolling.
 */
using Invert.StateMachine;
using UnityEngine;
public class AiPirateIdle : State
{
    private StateTransition _PillageSystemFound;

    public virtual StateTransition PillageSystemFound
    {
        get { return _PillageSystemFound; }
        set { _PillageSystemFound = value; }
    }

    public override string Name
    {
        get { return "AiPirateIdle"; }
    }


    private void PillageSystemFoundTransition()
    {
        Transition(PillageSystemFound);
    }

}
