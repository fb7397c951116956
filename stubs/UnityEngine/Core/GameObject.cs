// Stand-in for the Unity engine (UnityEngine.GameObject): plain, headless; see README.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        /// <summary>The scene of a root object (children use their root's); null for templates.</summary>
        internal SceneData sceneData;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Engine.CurrentSceneForNewObjects(), typeof(Transform)) { }

        public GameObject(string name, params Type[] components) : this(name, Engine.CurrentSceneForNewObjects(), Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform))
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, SceneData scene, Type transformType)
        {
            this.name = name;
            sceneData = scene;
            Lifecycle.objects.Add(this);
            var tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.m_GameObject = this;
            components.Add(tr);
            m_Transform = tr;
            Lifecycle.components.Add(tr);
        }

        /// <summary>An object in no scene (prefab template, or a clone before it is placed).</summary>
        internal static GameObject NewTemplate(string name, Type transformType) => new GameObject(name, (SceneData)null, transformType);

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any integer is stored here, whereas Unity accepts only layers 0 to 31 and reports an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        /// <summary>The scene this object belongs to (its root's), or null for a template.</summary>
        internal SceneData ownerScene => m_Transform.root.m_GameObject.sceneData;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool wasLive = Lifecycle.IsLiveActive(this);
            m_Active = value;
            Lifecycle.ActivityChanged(this, wasLive);
        }

        // --- Components --------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => AddComponent(componentType, new HashSet<Type>());

        /// <summary>Required components first (a type being added counts as there: parts may require each other).</summary>
        Component AddComponent(Type componentType, HashSet<Type> adding)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform)) {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            adding.Add(componentType);
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !adding.Contains(req) && GetComponent(req) == null) AddComponent(req, adding);
            }
            // DisallowMultipleComponent is not checked in this stub, so a second component of such
            // a type is added, whereas Unity refuses it with an error.
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (Lifecycle.IsLiveActive(this)) Lifecycle.AwakeAndEnable(c);
            return c;
        }

        /// <summary>Adds a component without RequireComponent handling or messages (clone, load).</summary>
        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            Lifecycle.components.Add(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => Lifecycle.Cast<T>(GetComponents(typeof(T)));

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() => Lifecycle.Cast<T>(GetComponentsInChildren(type: typeof(T)));

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Lifecycle.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            if (includeInactive || activeInHierarchy) CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            list.AddRange(GetComponents(type));
            foreach (Transform child in m_Transform.children)
                if (includeInactive || child.m_GameObject.m_Active) child.m_GameObject.CollectInChildren(type, includeInactive, list);
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent) {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // --- Messages --------------------------------------------------------------------

        public void SendMessage(string methodName) => SendMessage(methodName, SendMessageOptions.RequireReceiver);

        /// <summary>Calls methodName() on every MonoBehaviour of this object, enabled or not.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (Messages.Send(c, methodName, null, false)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls the method with one argument on every enabled Behaviour that has it (trigger messages).</summary>
        internal void SendMessageToEnabled(string method, object arg)
        {
            foreach (Component c in components.ToArray()) {
                if (c.destroyed || !(c is Behaviour b) || !b.enabled) continue;
                Messages.Send(c, method, arg, true);
            }
        }

        // --- Find ------------------------------------------------------------------------

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared here as one whole name, whereas Unity reads it as
            // a path down the hierarchy.
            foreach (GameObject go in Lifecycle.LiveObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, whereas Unity throws.
            foreach (GameObject go in Lifecycle.LiveObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

    }
}
