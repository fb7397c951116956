// Stand-in for the Unity engine (UnityEngine.ScriptableObject): plain, headless; see README.
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Construct(type);
            Wake(so);
            return so;
        }

        /// <summary>A new instance before its fields are set (loading, cloning); Wake follows.</summary>
        internal static ScriptableObject Construct(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

        internal static void Wake(ScriptableObject so)
        {
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
