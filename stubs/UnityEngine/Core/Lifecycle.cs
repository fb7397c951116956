// Stand-in for the Unity engine: the object registry and the message rules of the player loop
// (Awake/OnEnable/OnDisable/OnDestroy, destruction, message lookup by name). Plain, headless; see README.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>A loaded scene (or the DontDestroyOnLoad scene).</summary>
    internal class SceneData
    {
        static int lastHandle;

        public readonly int handle = ++lastHandle;
        public string name;
        public bool isLoaded = true;
        /// <summary>True while the scene's builder runs: Awake/OnEnable wait until it returns.</summary>
        public bool building;

        public SceneData(string name) { this.name = name; }
    }

    internal static class Lifecycle
    {
        /// <summary>Every GameObject (templates too), in creation order; destroyed ones are dropped at frame end.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Every component, in creation order; destroyed ones are dropped at frame end.</summary>
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>In a loaded scene (not a template, not a scene still being built) and not destroyed.</summary>
        internal static bool IsLive(GameObject go)
        {
            if (go.destroyed) return false;
            SceneData s = go.ownerScene;
            return s != null && s.isLoaded && !s.building;
        }

        internal static bool IsLiveActive(GameObject go) => IsLive(go) && go.activeInHierarchy;

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (IsLive(go)) yield return go;
        }

        /// <summary>Components (or GameObjects) of the type on active objects, in creation order.</summary>
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject)) {
                foreach (GameObject go in LiveObjects())
                    if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && IsLiveActive(c.m_GameObject)) yield return c;
        }

        internal static T[] Cast<T>(Component[] found)
        {
            var result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        // --- Activation ------------------------------------------------------------------

        /// <summary>Awake (once) then OnEnable (if enabled) of one component on a live, active object.</summary>
        internal static void AwakeAndEnable(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            if (c.destroyed || !IsLiveActive(c.m_GameObject)) return;
            if (!c.enableCalled && IsEnabled(c)) {
                c.enableCalled = true;
                Messages.Call(c, "OnEnable");
            }
        }

        /// <summary>Runs Awake/OnEnable down the hierarchy of an object that is now live and active.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) {
                if (!IsLiveActive(go)) return;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.m_Transform.children.ToArray())
                if (child.m_GameObject.m_Active && IsLiveActive(go)) Activate(child.m_GameObject);
        }

        /// <summary>OnDisable down the hierarchy; coroutines of the objects die.</summary>
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) {
                Coroutines.StopAll(c);
                if (c.enableCalled) {
                    c.enableCalled = false;
                    Messages.Call(c, "OnDisable");
                }
            }
            foreach (Transform child in go.m_Transform.children.ToArray()) Deactivate(child.m_GameObject);
        }

        /// <summary>After SetActive or reparenting: run the messages if the object became (in)active.</summary>
        internal static void ActivityChanged(GameObject go, bool wasLive)
        {
            bool isLive = IsLiveActive(go);
            if (!wasLive && isLive) Activate(go);
            else if (wasLive && !isLive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.destroyed || !IsLiveActive(b.m_GameObject)) return;
            if (b.m_Enabled && !b.enableCalled) {
                b.enableCalled = true;
                Messages.Call(b, "OnEnable");
            } else if (!b.m_Enabled && b.enableCalled) {
                b.enableCalled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        // --- Destruction -----------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>End of frame: destroy what Destroy asked for, then drop destroyed entries.</summary>
        internal static void FlushDestroyed()
        {
            Object[] batch = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in batch) DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                if (IsLiveActive(go)) Deactivate(go);
                CallOnDestroy(go);
                if ((object)go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.children.Remove(go.m_Transform);
                MarkDestroyed(go);
            } else if (obj is Transform) {
                Debug.LogError("Destroying the transform component is not allowed.");
            } else if (obj is Component c) {
                Coroutines.StopAll(c);
                if (c.enableCalled) {
                    c.enableCalled = false;
                    Messages.Call(c, "OnDisable");
                }
                if (c.awoken) Messages.Call(c, "OnDestroy");
                c.destroyed = true;
                c.m_GameObject.components.Remove(c);
            } else {
                obj.destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken && !c.destroyed) {
                    c.awoken = false;
                    Messages.Call(c, "OnDestroy");
                }
            foreach (Transform child in go.m_Transform.children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) {
                Coroutines.StopAll(c);
                c.destroyed = true;
            }
            foreach (Transform child in go.m_Transform.children) MarkDestroyed(child.m_GameObject);
        }

        /// <summary>Forget everything (Engine.Reset), after the objects got their messages.</summary>
        internal static void Clear()
        {
            pendingDestroy.Clear();
            objects.Clear();
            components.Clear();
        }
    }

    /// <summary>Finds and calls engine messages by name on the runtime type (any accessibility, base classes too).</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>The method name() — or name(arg) when argType is given; a parameterless one also takes a message with an argument.</summary>
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo noArgs = null;
            for (Type t = type; t != null && found == null && noArgs == null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(flags)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArgs = m;
                    else if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)) found = m;
                }
            }
            found = found ?? noArgs;
            cache[key] = found;
            return found;
        }

        /// <summary>Calls a lifecycle message (no argument) if the component has it.</summary>
        internal static void Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, null);
            if (m != null) Invoke(m, target, null);
        }

        /// <summary>Calls name(arg) or name(); false when the component has neither.</summary>
        internal static bool Send(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(c.GetType(), name, hasArg ? (arg?.GetType() ?? typeof(object)) : null);
            if (m == null) return false;
            Invoke(m, c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            return true;
        }

        /// <summary>Exceptions in a message are logged and the loop goes on, as in Unity.</summary>
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try {
                return m.Invoke(target, args);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
