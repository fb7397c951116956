// Stand-in for NodeCanvas (NodeCanvas.BehaviourTrees: BehaviourTree, BehaviourTreeOwner, BTNode,
// BTComposite, Sequencer, Selector, ActionNode, ConditionNode, BTDecorator): a behaviour tree whose root
// is ticked once a frame while it runs. Plain, headless.
//
// Building one (see also NodeCanvas/Framework/Graph.cs):
//   new BehaviourTree { primeNode = new Sequencer(new ActionNode(task), new ConditionNode(condition)), repeat = true }
//   new Selector(params BTNode[] children); decorator.Add(child)   // BTNode.Add appends children, returns the node
//
// Each tick runs the root; when the root has finished (not Running) the tree is reset before the next
// tick (repeat) or stops (repeat = false). Sequencer stops at the first child that is Running or Failure,
// Selector at the first Running or Success; both resume at the running child on the next tick, and any
// other result (Resting: the child was skipped) goes on to the next child. ActionNode is Running until
// its action ends; ConditionNode enables its condition on its first tick after a reset. Resetting a node
// interrupts its running action (OnStop) and disables its condition, down the whole branch.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTree : Graph
    {
        /// <summary>Restart when the root has finished; else stop.</summary>
        public bool repeat = true;

        internal Status rootStatus = Status.Resting;

        internal override void OnGraphStarted()
        {
            rootStatus = Status.Resting;
        }

        internal override void OnGraphStopped()
        {
            primeNode.Reset();
        }

        internal override void UpdateGraph()
        {
            if (rootStatus != Status.Running) primeNode.Reset();
            rootStatus = primeNode.Execute(owner, owner.blackboard);
            if (rootStatus != Status.Running && !repeat) StopGraph();
        }
    }

    public class BehaviourTreeOwner : GraphOwner<BehaviourTree> { }

    public abstract class BTNode : Node
    {
        /// <summary>Connects the children below this node, in order.</summary>
        public BTNode Add(params BTNode[] children)
        {
            foreach (BTNode child in children) outConnections.Add(new Connection { sourceNode = this, targetNode = child });
            return this;
        }
    }

    /// <summary>Runs its children in order, going on from a Running child on the next tick, until
    /// one returns <c>stopOn</c>; when every child has run it returns the other result.</summary>
    public abstract class BTComposite : BTNode
    {
        int lastRunning;

        protected abstract Status stopOn { get; }

        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            for (int i = lastRunning; i < outConnections.Count; i++) {
                Status s = outConnections[i].Execute(agent, blackboard);
                if (s == Status.Running) {
                    lastRunning = i;
                    return s;
                }
                if (s == stopOn) return s;
            }
            return stopOn == Status.Failure ? Status.Success : Status.Failure;
        }

        protected override void OnReset()
        {
            lastRunning = 0;
        }
    }

    public class Sequencer : BTComposite
    {
        public Sequencer(params BTNode[] children)
        {
            Add(children);
        }

        protected override Status stopOn => Status.Failure;
    }

    public class Selector : BTComposite
    {
        public Selector(params BTNode[] children)
        {
            Add(children);
        }

        protected override Status stopOn => Status.Success;
    }

    public class ActionNode : BTNode
    {
        public ActionTask action;

        public ActionNode(ActionTask action)
        {
            this.action = action;
        }

        protected override Status OnExecute(Component agent, IBlackboard blackboard) => action.Execute();

        protected override void OnReset()
        {
            action.Interrupt();
        }

        internal override IEnumerable<Task> GetTasks()
        {
            yield return action;
        }
    }

    public class ConditionNode : BTNode
    {
        public ConditionTask condition;

        public ConditionNode(ConditionTask condition)
        {
            this.condition = condition;
        }

        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            if (status == Status.Resting) condition.Enable();
            return condition.Check() ? Status.Success : Status.Failure;
        }

        protected override void OnReset()
        {
            condition.Disable();
        }

        internal override IEnumerable<Task> GetTasks()
        {
            yield return condition;
        }
    }

    public abstract class BTDecorator : BTNode
    {
        /// <summary>The connection to the single child, or null.</summary>
        protected Connection decoratedConnection => outConnections.Count > 0 ? outConnections[0] : null;
    }
}
