// Stand-in for NodeCanvas (NodeCanvas.Framework: IBlackboard, Blackboard, Variable, BBParameter): named
// variables on the graph owner's GameObject, and task parameters that hold a value of their own or,
// when given a name, read and write the blackboard variable of that name. Plain, headless.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        /// <summary>The variable's value, or default(T) when it is absent or holds no T.</summary>
        T GetValue<T>(string varName);

        /// <summary>Sets the variable, creating it when absent (null allowed).</summary>
        Variable SetValue(string varName, object value);

        /// <summary>The variable as a Variable&lt;T&gt;, or null when absent or not holding a T.</summary>
        Variable<T> GetVariable<T>(string varName);

        /// <summary>Adds (or replaces) a variable of type T.</summary>
        Variable<T> AddVariable<T>(string varName, T value);
    }

    [Serializable]
    public abstract class Variable
    {
        public string name;

        public abstract object objectValue { get; set; }

        internal abstract bool CanHold(object value);
    }

    [Serializable]
    public class Variable<T> : Variable
    {
        public T value;

        public override object objectValue
        {
            get { return value; }
            set { this.value = (T)value; }
        }

        internal override bool CanHold(object value) => value is T || value == null && default(T) == null;
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>();

        public T GetValue<T>(string varName)
        {
            return variables.TryGetValue(varName, out Variable v) && v.objectValue is T t ? t : default(T);
        }

        public Variable SetValue(string varName, object value)
        {
            if (variables.TryGetValue(varName, out Variable v) && v.CanHold(value)) {
                v.objectValue = value;
                return v;
            }
            return AddVariable<object>(varName, value);
        }

        public Variable<T> GetVariable<T>(string varName)
        {
            if (!variables.TryGetValue(varName, out Variable v)) return null;
            if (v is Variable<T> typed) return typed;
            // Made by SetValue as an untyped variable: it becomes a T variable with the same value.
            return v.objectValue is T || v.objectValue == null && default(T) == null ? AddVariable(varName, (T)v.objectValue) : null;
        }

        public Variable<T> AddVariable<T>(string varName, T value)
        {
            var v = new Variable<T> { name = varName, value = value };
            variables[varName] = v;
            return v;
        }
    }

    /// <summary>
    /// A task or node parameter. Without a name it holds its own value; with a name it stands for the
    /// blackboard variable of that name once the graph has started on an owner.
    /// </summary>
    [Serializable]
    public abstract class BBParameter
    {
        public string name;

        [NonSerialized] internal IBlackboard bb;

        internal bool isBound => !string.IsNullOrEmpty(name) && bb != null;

        /// <summary>Gives every BBParameter field of the object (made when missing) the blackboard.</summary>
        internal static void Bind(object target, IBlackboard blackboard)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!typeof(BBParameter).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
                    var p = (BBParameter)f.GetValue(target);
                    if (p == null) {
                        p = (BBParameter)Activator.CreateInstance(f.FieldType);
                        f.SetValue(target, p);
                    }
                    p.bb = blackboard;
                }
            }
        }
    }

    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        T _value;

        public T value
        {
            get { return isBound ? bb.GetValue<T>(name) : _value; }
            set
            {
                if (isBound) bb.SetValue(name, value);
                else _value = value;
            }
        }

        public bool isNull
        {
            get
            {
                object v = value;
                return v == null || v is UnityEngine.Object o && o == null;
            }
        }

        public static implicit operator BBParameter<T>(T value) => new BBParameter<T> { value = value };
    }
}
