// Stand-in for the Unity engine: Object.Instantiate as a deep clone of the object tree, with the
// serialized fields copied and references inside the tree remapped. Plain, headless; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)source == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map) {
                if (!(pair.Key is Component from)) continue;
                if (from is Transform t) ((Transform)pair.Value).CopyLocalPose(t);
                CopyFields(from, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";

            Transform ct = clone.m_Transform;
            if ((object)parent != null) {
                ct.m_Parent = parent;
                parent.children.Add(ct);
            } else {
                clone.sceneData = Engine.CurrentSceneForNewObjects();
            }
            if (position.HasValue) {
                ct.position = position.Value;
                ct.rotation = rotation.Value;
            } else if ((object)parent == null || worldSpace) {
                ct.position = source.m_Transform.position;
                ct.rotation = source.m_Transform.rotation;
            }
            if (Lifecycle.IsLiveActive(clone)) Lifecycle.Activate(clone);
            return original is Component c ? map[c] : clone;
        }

        /// <summary>Builds the object tree with fresh components (constructors run, no messages yet).</summary>
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = GameObject.NewTemplate(source.name, source.m_Transform.GetType());
            go.m_Active = source.m_Active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            foreach (Component c in source.components) {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.children) {
                Transform ct = CloneTree(child.m_GameObject, map).m_Transform;
                ct.m_Parent = go.m_Transform;
                go.m_Transform.children.Add(ct);
            }
            return go;
        }

        /// <summary>Clone of an asset (ScriptableObject and other non-scene objects).</summary>
        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            Object copy = original is ScriptableObject ? ScriptableObject.Construct(type) : (Object)Activator.CreateInstance(type, true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) ScriptableObject.Wake(so);
            return copy;
        }

        // --- Serialized fields --------------------------------------------------------------

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type; base classes included.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType))
                        list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Nested containers pass this check element by element, so a List<List<int>> or an
            // array of arrays is copied in this stub, while Unity does not serialize nested
            // containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Deep copy of a serialized value; references to objects of the cloned tree are remapped.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field of a [Serializable] plain class stays null in the clone here, while
            // Unity's serializer fills such a field with a new default instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array) {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsValueType) {
                // value is already a boxed copy; deep-copy its serialized fields in place.
                CopyFields(value, value, map);
                return value;
            }
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
