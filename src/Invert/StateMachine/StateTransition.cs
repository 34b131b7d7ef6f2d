/*
 * Plain record of one named transition from a source state to a target state; the constructor
 * leaves Identifier unset.
 */
namespace Invert.StateMachine
{
    public class StateTransition
    {
        public string Identifier;
        public State From;
        public State To;
        public string Name;

        public StateTransition(string name, State from, State to)
        {
            Name = name;
            From = from;
            To = to;
        }
    }
}
