// Stand-in for uFrame's Invert.StateMachine: states with trigger-driven transitions, and the machine as an observable property.
using System.Collections.Generic;

namespace Invert.StateMachine
{
    public abstract class State
    {
        readonly Dictionary<StateMachineTrigger, StateTransition> triggers = new Dictionary<StateMachineTrigger, StateTransition>();

        public abstract string Name { get; }

        public StateMachine StateMachine { get; set; }

        public void AddTrigger(StateMachineTrigger trigger, StateTransition transition) => triggers[trigger] = transition;

        /// <summary>Makes the transition's target the machine's current state.</summary>
        public void Transition(StateTransition transition) => StateMachine.Value = transition.To;

        /// <summary>Takes the transition this state registered for <paramref name="trigger"/>, if any.</summary>
        public void Trigger(StateMachineTrigger trigger)
        {
            if (triggers.TryGetValue(trigger, out var transition)) Transition(transition);
        }
    }

    /// <summary>Its value is the current state; composed and set to StartState on construction.</summary>
    public class StateMachine : P<State>
    {
        public StateMachine(ViewModel owner, string propertyName) : base(owner, propertyName)
        {
            Compose(new List<State>());
            Value = StartState;
        }

        public virtual State StartState => null;

        public State CurrentState => Value;

        public virtual void Compose(List<State> states) { }
    }
}
