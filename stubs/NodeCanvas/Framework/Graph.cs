// Stand-in for NodeCanvas (NodeCanvas.Framework: Graph, Node, Connection, Status, GraphOwner,
// GraphOwner<T>): graphs that a GraphOwner runs headless, ticking them in its Update. Plain, headless.
//
// Graphs are editor assets in NodeCanvas; here they are built in code:
//
//   var tree = new BehaviourTree {                      // repeat = true by default
//       primeNode = new Sequencer(
//           new ActionNode(new GoToPosition { targetPosition = new BBParameter<LocationNode> { name = "targetLocationNode" } }),
//           new ConditionNode(new HasTags { tag = "DRUNK" }),
//           new ProgressFilter { fillUpTime = 3 }.Add(new ActionNode(new PlaySound()))) };
//   new Selector(params BTNode[] children)              // BTNode.Add(params BTNode[]) appends children, returns the node
//
//   var fsm = new FSM();
//   ActionState idle = fsm.AddState("Idle", params ActionTask[] actions);    // first state added = start state (primeNode)
//   NestedBTState work = fsm.AddState("Work", tree);                          // runs the tree each frame while active
//   fsm.AddTransition(idle, work, new IntruderInSight());                      // checked every frame while 'idle' is active
//   fsm.AddTransition(work, idle);                                             // no condition: taken once 'work' has finished
//
//   owner.graph = fsm (or owner.behaviour / SwitchBehaviour); owner.StartBehaviour();
//
// Each owner runs its own deep copy of the assigned graph (nodes, connections, tasks, parameters and
// nested graphs are copied; Unity objects are shared), made at the first StartBehaviour after the graph
// was assigned; `owner.graph` then returns that copy. Starting binds every task and parameter to the
// owner and its Blackboard and calls OnGraphStarted on the nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
        Resting = 3
    }

    public abstract class Graph : ScriptableObject
    {
        /// <summary>The root node of a behaviour tree, the start state of an FSM.</summary>
        public Node primeNode;

        /// <summary>Nodes that are not reached from primeNode by connections (the states of an FSM).</summary>
        internal List<Node> nodes = new List<Node>();

        [NonSerialized] internal GraphOwner owner;
        [NonSerialized] internal List<Node> allNodes;
        [NonSerialized] internal List<Task> tasks;

        internal bool isRunning { get; private set; }

        /// <summary>Sends the event to every owner whose graph is running.</summary>
        public static void SendGlobalEvent<T>(string eventName, T value)
        {
            foreach (GraphOwner o in GraphOwner.running.ToArray()) {
                if (o == null) GraphOwner.running.Remove(o);
                else o.SendEvent(eventName, value);
            }
        }

        internal void StartGraph()
        {
            isRunning = true;
            foreach (Node node in allNodes) node.OnGraphStarted();
            OnGraphStarted();
        }

        internal void StopGraph()
        {
            isRunning = false;
            OnGraphStopped();
        }

        /// <summary>One frame of the running graph.</summary>
        internal abstract void UpdateGraph();

        internal abstract void OnGraphStarted();

        internal abstract void OnGraphStopped();

        internal void SendEvent(EventData data)
        {
            foreach (Task task in tasks)
                if (task.isActive) task.ReceiveEvent(data);
        }

        /// <summary>A deep copy of this graph, bound to the owner.</summary>
        internal Graph CloneFor(GraphOwner owner)
        {
            var copy = (Graph)Copy(this, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.Bind(owner);
            return copy;
        }

        void Bind(GraphOwner owner)
        {
            this.owner = owner;
            allNodes = new List<Node>();
            tasks = new List<Task>();
            var todo = new Stack<Node>(nodes);
            if (primeNode != null) todo.Push(primeNode);
            while (todo.Count > 0) {
                Node node = todo.Pop();
                if (allNodes.Contains(node)) continue;
                allNodes.Add(node);
                foreach (Connection c in node.outConnections) todo.Push(c.targetNode);
            }
            foreach (Node node in allNodes) {
                node.graph = this;
                BBParameter.Bind(node, owner.blackboard);
                foreach (Task task in node.GetTasks()) {
                    task.Bind(owner);
                    tasks.Add(task);
                }
                Graph nested = node.nestedGraph;
                if (nested != null) {
                    nested.Bind(owner);
                    tasks.AddRange(nested.tasks);
                }
            }
        }

        // Deep copy: graphs, nodes, connections, tasks, parameters, lists, arrays, structs and
        // [Serializable] classes are copied (shared references stay shared); Unity objects other than
        // graphs, strings, types and delegates are kept.
        static object Copy(object o, Dictionary<object, object> done)
        {
            if (o == null) return null;
            Type type = o.GetType();
            if (type.IsPrimitive || type.IsEnum || o is string || o is Type || o is Delegate) return o;
            if (o is UnityEngine.Object && !(o is Graph)) return o;
            if (done.TryGetValue(o, out object made)) return made;
            if (o is Array array) {
                var copyArray = (Array)array.Clone();
                done[o] = copyArray;
                for (int i = 0; i < array.Length; i++) copyArray.SetValue(Copy(array.GetValue(i), done), i);
                return copyArray;
            }
            bool deep = type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) || o is Graph || o is Node || o is Connection || o is Task || o is BBParameter;
            if (!deep) return o;
            object copy = o is Graph ? ScriptableObject.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) done[o] = copy;
            for (Type t = type; t != typeof(object) && t != typeof(ScriptableObject); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Copy(f.GetValue(o), done));
            }
            if (o is Graph graph) ((Graph)copy).name = graph.name;
            return copy;
        }
    }

    public abstract class Node
    {
        public List<Connection> outConnections = new List<Connection>();

        [NonSerialized] internal Graph graph;

        public Status status { get; protected set; } = Status.Resting;

        /// <summary>Called on every node of a graph when the graph starts on its owner.</summary>
        public virtual void OnGraphStarted() { }

        protected virtual Status OnExecute(Component agent, IBlackboard blackboard) => status;

        /// <summary>Called when a node that has run is reset (tree restart, parent reset, graph stop).</summary>
        protected virtual void OnReset() { }

        public Status Execute(Component agent, IBlackboard blackboard)
        {
            status = OnExecute(agent, blackboard);
            return status;
        }

        /// <summary>Returns the node and the nodes below it to Resting, abandoning running tasks.</summary>
        public void Reset()
        {
            if (status == Status.Resting) return;
            OnReset();
            status = Status.Resting;
            foreach (Connection c in outConnections) c.targetNode.Reset();
        }

        /// <summary>Runs on the graph's owner.</summary>
        protected Coroutine StartCoroutine(IEnumerator routine) => graph.owner.StartCoroutine(routine);

        internal virtual IEnumerable<Task> GetTasks()
        {
            yield break;
        }

        internal virtual Graph nestedGraph => null;
    }

    public class Connection
    {
        public Node sourceNode;
        public Node targetNode;

        /// <summary>Runs the target node.</summary>
        public Status Execute(Component agent, IBlackboard blackboard) => targetNode.Execute(agent, blackboard);
    }

    /// <summary>Runs its own copy of a graph, ticked in Update; the variables live on its Blackboard.</summary>
    [RequireComponent(typeof(Blackboard))]
    public abstract class GraphOwner : MonoBehaviour
    {
        internal static readonly List<GraphOwner> running = new List<GraphOwner>();

        [SerializeField] Graph _graph;
        Graph instance;
        Blackboard _blackboard;

        /// <summary>The running copy once the behaviour has started; else the assigned graph.</summary>
        public Graph graph
        {
            get { return instance != null ? instance : _graph; }
            set
            {
                StopBehaviour();
                _graph = value;
                instance = null;
            }
        }

        public IBlackboard blackboard
        {
            get
            {
                if (_blackboard == null) _blackboard = GetComponent<Blackboard>();
                return _blackboard;
            }
        }

        public bool isRunning => instance != null && instance.isRunning;

        public void StartBehaviour()
        {
            if (isRunning || _graph == null) return;
            if (instance == null) instance = _graph.CloneFor(this);
            running.Add(this);
            instance.StartGraph();
        }

        public void StopBehaviour()
        {
            if (!isRunning) return;
            running.Remove(this);
            instance.StopGraph();
        }

        /// <summary>Sends the event to the tasks of the running graph that receive it (OnCustomEvent).</summary>
        public void SendEvent(string eventName)
        {
            if (isRunning) instance.SendEvent(new EventData(eventName));
        }

        public void SendEvent<T>(string eventName, T eventValue)
        {
            if (isRunning) instance.SendEvent(new EventData<T>(eventName, eventValue));
        }

        void Update()
        {
            if (!isRunning) return;
            instance.UpdateGraph();
            if (!instance.isRunning) running.Remove(this);
        }

        /// <summary>As NodeCanvas does by default, a disabled or destroyed owner stops its graph,
        /// so running tasks get OnStop.</summary>
        void OnDisable()
        {
            StopBehaviour();
        }
    }

    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        public T behaviour
        {
            get { return (T)graph; }
            set { graph = value; }
        }

        /// <summary>Stops the current graph and starts the new one.</summary>
        public void SwitchBehaviour(T newGraph)
        {
            graph = newGraph;
            StartBehaviour();
        }
    }
}
