// Stand-in for NodeCanvas (NodeCanvas.StateMachines: FSM, FSMState, ActionState, NestedBTState,
// FSMConnection, FSMOwner): a state machine that its owner ticks every frame. Plain, headless.
//
// Building one (see also NodeCanvas/Framework/Graph.cs):
//   var fsm = new FSM();
//   ActionState a = fsm.AddState("Idle", params ActionTask[] actions);   // the first state added starts
//   NestedBTState b = fsm.AddState("Work", BehaviourTree tree);
//   fsm.AddTransition(a, b, ConditionTask condition);                   // null condition: once 'a' finished
//
// Each frame the active state's transitions are checked in the order they were added and the first
// whose condition is true is taken (the conditions are enabled while their state is active); if none is
// taken the state updates. Entering a state runs its first update at once.
// ActionState runs its actions IN SEQUENCE (one after another, several in one frame when they end at
// once); a failing action ends the sequence; then the state is finished. NestedBTState ticks its tree
// each frame (a repeating tree never finishes; a non-repeating one finishes the state when its root does).
// Leaving a state (or stopping the owner) interrupts its running action or tree and disables the
// conditions of its transitions.
using System.Collections.Generic;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
    public class FSM : Graph
    {
        FSMState current;

        public FSMState currentState => current;

        public ActionState AddState(string name, params ActionTask[] actions)
        {
            var state = new ActionState { name = name };
            state.actions.AddRange(actions);
            return Add(state);
        }

        public NestedBTState AddState(string name, BehaviourTree tree)
        {
            return Add(new NestedBTState { name = name, nestedBT = tree });
        }

        public FSMConnection AddTransition(FSMState from, FSMState to, ConditionTask condition = null)
        {
            var c = new FSMConnection { sourceNode = from, targetNode = to, condition = condition };
            from.outConnections.Add(c);
            return c;
        }

        T Add<T>(T state) where T : FSMState
        {
            nodes.Add(state);
            if (primeNode == null) primeNode = state;
            return state;
        }

        internal override void OnGraphStarted()
        {
            Enter((FSMState)primeNode);
        }

        internal override void OnGraphStopped()
        {
            current.Exit();
            current = null;
        }

        internal override void UpdateGraph()
        {
            foreach (FSMConnection c in current.outConnections) {
                if (c.condition != null ? c.condition.Check() : current.status != Status.Running) {
                    current.Exit();
                    Enter((FSMState)c.targetNode);
                    return;
                }
            }
            current.Update();
        }

        void Enter(FSMState state)
        {
            current = state;
            state.Enter();
        }
    }

    public abstract class FSMState : Node
    {
        public string name;

        protected virtual void OnEnter() { }

        protected virtual void OnUpdate() { }

        protected virtual void OnExit() { }

        /// <summary>Marks the state finished: transitions without a condition may now be taken.</summary>
        protected void Finish(bool success)
        {
            status = success ? Status.Success : Status.Failure;
        }

        internal void Enter()
        {
            status = Status.Running;
            foreach (FSMConnection c in outConnections) c.condition?.Enable();
            OnEnter();
        }

        internal void Update()
        {
            if (status == Status.Running) OnUpdate();
        }

        internal void Exit()
        {
            foreach (FSMConnection c in outConnections) c.condition?.Disable();
            OnExit();
            status = Status.Resting;
        }

        internal override IEnumerable<Task> GetTasks()
        {
            foreach (FSMConnection c in outConnections)
                if (c.condition != null) yield return c.condition;
        }
    }

    /// <summary>Runs its actions in sequence; finished when the last one succeeds or one fails.</summary>
    public class ActionState : FSMState
    {
        public List<ActionTask> actions = new List<ActionTask>();

        int index;

        protected override void OnEnter()
        {
            index = 0;
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            while (index < actions.Count) {
                Status s = actions[index].Execute();
                if (s == Status.Running) return;
                if (s == Status.Failure) {
                    Finish(false);
                    return;
                }
                index++;
            }
            Finish(true);
        }

        protected override void OnExit()
        {
            if (index < actions.Count) actions[index].Interrupt();
        }

        internal override IEnumerable<Task> GetTasks()
        {
            foreach (Task t in base.GetTasks()) yield return t;
            foreach (ActionTask a in actions) yield return a;
        }
    }

    /// <summary>Runs a behaviour tree while the state is active.</summary>
    public class NestedBTState : FSMState
    {
        public BehaviourTree nestedBT;

        protected override void OnEnter()
        {
            nestedBT.StartGraph();
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            nestedBT.UpdateGraph();
            if (!nestedBT.isRunning) Finish(nestedBT.rootStatus == Status.Success);
        }

        protected override void OnExit()
        {
            if (nestedBT.isRunning) nestedBT.StopGraph();
        }

        internal override Graph nestedGraph => nestedBT;
    }

    public class FSMConnection : Connection
    {
        public ConditionTask condition;
    }

    public class FSMOwner : GraphOwner<FSM> { }
}
