// Stand-in for the engine (see README): Component, Behaviour, MonoBehaviour, coroutines and messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.tf;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.SendMessage(methodName, value, options);

        // Hooks for built-in components, called by the frame loop while the object is active in the hierarchy.
        internal virtual void EngineFixedUpdate() { }
        internal virtual void EngineUpdate() { }
        internal virtual void EngineLateUpdate() { }
        // Called by Instantiate after the generic field copy, so a built-in can fix its private state.
        internal virtual void EngineCopyFrom(Component original, Func<Object, Object> remap) { }
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        // The method is found by name, public or not; with an argument, its one-parameter form.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Messages.Find(GetType(), methodName, value, value != null);
            if (m == null) { Console.Error.WriteLine($"Coroutine '{methodName}' couldn't be started! ({name})"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Engine.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in Engine.coroutines) if (co.owner == this && co.name == methodName) co.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Update, Seconds, Fixed, EndOfFrame, Other }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal Wait wait;
        internal double until;          // game time for Seconds
        internal int mark;              // frame / fixed step / frame end counter at the yield
        internal List<Coroutine> waiters = new List<Coroutine>();
    }

    // Finds methods by name on a behaviour's class and its bases, public or not (most derived first).
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] All(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        // With a value, a one-parameter method that takes it is preferred; else a parameterless one.
        internal static MethodInfo Find(Type type, string name, object value, bool wantArg)
        {
            MethodInfo none = null, one = null;
            foreach (var m in All(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) none ??= m;
                else if (wantArg && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one ??= m;
            }
            return value == null ? none ?? one : one ?? none;
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var m = Find(mb.GetType(), name, value, true);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        // A life-cycle message (no argument); an IEnumerator result runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name, null, false);
            if (m != null) Invoke(mb, m, null);
        }

        // As in the engine, an exception in a script is logged and the frame goes on.
        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e) Engine.StartRoutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException ?? ex); }
        }
    }
}
