// Stand-in for PlayMaker's Fsm (the plug-in cannot be had here): named states, each with its
// actions and its transitions (event name -> state name), and a start state. Entering a state calls
// OnEnter of its actions, each frame OnUpdate of those not finished, leaving it OnExit of all; an
// event an action fires is followed once that action's call returns; FINISHED is fired once every
// action of the state has finished. Scene builders add the states in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        internal FsmState(string name, FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions;
        }

        public string Name { get; private set; }

        public FsmStateAction[] Actions { get; private set; }

        /// <summary>On the event of that name, the machine goes to the state of that name.</summary>
        public FsmState AddTransition(string eventName, string toState)
        {
            transitions[eventName] = toState;
            return this;
        }

        internal string Target(string eventName)
        {
            string toState;
            return transitions.TryGetValue(eventName, out toState) ? toState : null;
        }
    }

    public class Fsm
    {
        internal const string FinishedEvent = "FINISHED";

        readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
        FsmState active;
        int entries;
        bool inAction;
        string pendingEvent;

        /// <summary>The state entered when the machine starts; the first state added if not set.</summary>
        public string StartState { get; set; }

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            FsmState state = new FsmState(name, actions);
            states.Add(name, state);
            if (StartState == null)
                StartState = name;
            foreach (FsmStateAction action in actions)
                action.Fsm = this;
            return state;
        }

        public void Event(FsmEvent fsmEvent)
        {
            Event(fsmEvent.Name);
        }

        internal void Event(string eventName)
        {
            if (inAction)
            {
                if (pendingEvent == null)
                    pendingEvent = eventName;
                return;
            }
            Follow(eventName);
        }

        internal void Start()
        {
            if (StartState != null)
                Enter(states[StartState]);
        }

        internal void Update()
        {
            if (active == null)
                return;
            foreach (FsmStateAction action in active.Actions)
                if (!action.finished && Run(action.OnUpdate))
                    return;
            CheckFinished();
        }

        void Enter(FsmState state)
        {
            active = state;
            entries++;
            foreach (FsmStateAction action in state.Actions)
                action.finished = false;
            foreach (FsmStateAction action in state.Actions)
                if (Run(action.OnEnter))
                    return;
            CheckFinished();
        }

        /// <summary>Calls an action of the active state, then follows the event it fired; true if the state was left.</summary>
        bool Run(Action call)
        {
            int entry = entries;
            inAction = true;
            try
            {
                call();
            }
            finally
            {
                inAction = false;
            }
            string eventName = pendingEvent;
            pendingEvent = null;
            if (eventName != null)
                Follow(eventName);
            return entries != entry;
        }

        void CheckFinished()
        {
            if (active.Actions.All(a => a.finished))
                Follow(FinishedEvent);
        }

        void Follow(string eventName)
        {
            string toState = active != null ? active.Target(eventName) : null;
            if (toState == null)
                return;
            inAction = true;
            try
            {
                foreach (FsmStateAction action in active.Actions)
                    action.OnExit();
            }
            finally
            {
                inAction = false;
                pendingEvent = null;
            }
            Enter(states[toState]);
        }
    }
}
