/*
 * Routes events into a state machine: it observes UniRx streams of Unit or bool and on each event
 * hands itself to the machine's current state through Trigger. Completion and errors are ignored.
 */
using System;
using System.Collections.Generic;
using UniRx;
namespace Invert.StateMachine
{
    public class StateMachineTrigger : UniRx.IObserver<Unit>, UniRx.IObserver<bool>
    {
        private List<Func<bool>> _computers;

        public StateMachineTrigger(StateMachine stateMachine, string name)
        {
            StateMachine = stateMachine;
            Name = name;
        }

        public StateMachine StateMachine { get; set; }
        public string Name { get; set; }
        public void OnCompleted()
        {
            return;
        }

        public void OnError(Exception error)
        {
            return;
        }

        public void OnNext(bool value)
        {
            // False values are dropped, so a bool stream fires only on true, while every Unit
            // event fires.
            if (value) StateMachine.CurrentState.Trigger(this);
        }

        public void OnNext(Unit value)
        {
            StateMachine.CurrentState.Trigger(this);
        }

        public List<Func<bool>> Computers
        {
            get { return _computers ?? (_computers = new List<Func<bool>>()); }
            set { _computers = value; }
        }

        /// <summary>
        /// Subscribes this trigger to computed and keeps computed.Computer in Computers, which is
        /// created on first read.
        /// </summary>
        public void AddComputer(P<bool> computed)
        {
            computed.Subscribe(this);
            Computers.Add(computed.Computer);
        }
    }
}
