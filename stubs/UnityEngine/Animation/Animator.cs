// Stand-in for the Unity engine (UnityEngine.Animator): plain, headless; see README.
// Parameters are stored and can be read back. With a placeholder controller (runtimeAnimatorController,
// see RuntimeAnimatorController.cs) the Animator plays it from its own Update, in scaled time × speed:
// the default state is entered on the first update; a pending trigger enters the first state whose
// "when" names it (and is consumed); a bool whose value changed since the last update enters the first
// state with that "when" and "value". Entering a state runs OnStateEnter on this Animator's own copies
// of the state's behaviours, then sends each event of the state to this GameObject (SendMessage,
// DontRequireReceiver) once its time has passed, and after the state's length (if > 0) enters "next".
// Without a controller the Animator only stores.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public float speed { get; set; } = 1f;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<string> triggers = new List<string>();

        RuntimeAnimatorController bound;
        readonly Dictionary<string, bool> boolsSeen = new Dictionary<string, bool>();
        readonly Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> behaviours =
            new Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>>();
        RuntimeAnimatorController.State current;
        float stateTime;
        bool[] eventSent;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) ? v : triggers.Contains(name);

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        void Update()
        {
            if (!ReferenceEquals(runtimeAnimatorController, bound)) {
                bound = runtimeAnimatorController;
                behaviours.Clear();
                boolsSeen.Clear();
                current = null;
                if (bound != null) Enter(bound.Find(bound.defaultState));
            } else if (bound != null) {
                Advance(Time.deltaTime * speed);
            }
            if (bound != null) Transitions();
        }

        void Transitions()
        {
            for (int i = 0; i < triggers.Count;) {
                string trigger = triggers[i];
                RuntimeAnimatorController.State s = bound.states.Find(st => st.when == trigger);
                if (s == null) { i++; continue; }
                triggers.RemoveAt(i);
                Enter(s);
            }
            foreach (var p in bools.ToList()) {
                boolsSeen.TryGetValue(p.Key, out bool was);
                if (p.Value == was) continue;
                boolsSeen[p.Key] = p.Value;
                RuntimeAnimatorController.State s = bound.states.Find(st => st.when == p.Key && st.value == p.Value);
                if (s != null) Enter(s);
            }
        }

        void Enter(RuntimeAnimatorController.State s)
        {
            if (s == null) return;
            current = s;
            stateTime = 0f;
            eventSent = new bool[s.events.Count];
            foreach (StateMachineBehaviour b in Behaviours(s)) {
                b.OnStateEnter(this, default(AnimatorStateInfo), 0);
            }
            if (current == s) SendEvents();
        }

        void Advance(float dt)
        {
            RuntimeAnimatorController.State s = current;
            if (s == null) return;
            stateTime += dt;
            SendEvents();
            if (current == s && s.length > 0f && stateTime >= s.length && !string.IsNullOrEmpty(s.next)) {
                Enter(bound.Find(s.next));
            }
        }

        void SendEvents()
        {
            RuntimeAnimatorController.State s = current;
            bool[] sent = eventSent;
            for (int i = 0; i < s.events.Count; i++) {
                if (sent[i] || s.events[i].time > stateTime) continue;
                sent[i] = true;
                gameObject.SendMessage(s.events[i].name, SendMessageOptions.DontRequireReceiver);
                if (current != s) return;
            }
        }

        List<StateMachineBehaviour> Behaviours(RuntimeAnimatorController.State s)
        {
            if (!behaviours.TryGetValue(s, out var list)) {
                list = s.behaviours.Where(b => b != null).Select(b => (StateMachineBehaviour)Instantiate(b)).ToList();
                behaviours[s] = list;
            }
            return list;
        }
    }
}
