// Stand-in for the Unity engine (UnityEngine.RuntimeAnimatorController): plain, headless; see README.
// The art (clips, curves, transitions) is missing, so a controller is a placeholder asset read from
// JSON: a default state and a list of states, each entered by a trigger or a bool ("when", "value"),
// with the StateMachineBehaviours that the state carries, the animation events of its clip (name and
// time) and, for clips that end, their length and the state that follows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public string defaultState;
        public List<State> states = new List<State>();

        [Serializable]
        public class State
        {
            public string name;
            public string when;
            public bool value = true;
            public List<Event> events = new List<Event>();
            public float length;
            public string next;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        [Serializable]
        public class Event
        {
            public string name;
            public float time;
        }

        internal State Find(string stateName) => states.Find(s => s.name == stateName);
    }
}
