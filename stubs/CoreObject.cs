// Stand-in for the engine (see README): Object and GameObject (hierarchy, activity, components, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        // Like the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => $"{name} ({GetType().Name})";

        // Takes effect at the end of the frame (or the first frame end t seconds of game time later).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Engine.pendingDestroy.Add((obj, Engine.time + Math.Max(0f, t)));
        }

        /// <summary>
        /// Only this one-argument form exists here; the engine's Instantiate also takes a position,
        /// rotation or parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => Cloner.Clone(original, out _);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        bool selfActive = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            tf = new Transform();
            Attach(tf);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tf.parentT == null || tf.parentT.gameObject.activeInHierarchy);
        internal void SetActiveRaw(bool value) => selfActive = value;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddRaw(type);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading) Engine.Awake(mb);
            return c;
        }
        internal Component AddRaw(Type type) => Attach((Component)Activator.CreateInstance(type, true));
        Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default;
        }
        /// <summary>
        /// Unlike the engine's, whose search by default passes over inactive objects, this walk
        /// also returns components from inactive parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tf; t != null; t = t.parentT)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(this, includeInactive, result);
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (!c.destroyed && c is T t) result.Add(t);
            foreach (var child in go.tf.children) Collect(child.gameObject, includeInactive, result);
        }

        // Calls the method on every behaviour, public or not; a parameterless one is called too.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
                if (!c.destroyed && c is MonoBehaviour mb && Messages.Send(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver! ({name})");
        }
    }

    // Instantiate: copies a hierarchy, then every instance field of each component with references remapped.
    static class Cloner
    {
        internal static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
        {
            var m = map = new Dictionary<Object, Object>();
            var root = CopyTree(original, null, m);
            root.name = original.name + "(Clone)";
            root.tf.localPos = original.tf.position;
            root.tf.localRot = original.tf.rotation;
            Func<Object, Object> remap = o => o is not null && m.TryGetValue(o, out var c) ? c : o;
            foreach (var (orig, copy) in m)
            {
                if (orig is not Component oc || orig is Transform) continue;
                var cc = (Component)copy;
                for (var t = oc.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour)) continue; // life-cycle state starts afresh
                    // Every instance field is copied here, private ones included; the engine
                    // copies only serialized fields and leaves the clone's other private fields at
                    // their initial values.
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(cc, CopyValue(f.GetValue(oc), remap, 0));
                }
                cc.EngineCopyFrom(oc, remap);
            }
            if (root.activeInHierarchy && !Engine.loading) Engine.WakeTree(root);
            return root;
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(o.name) { tag = o.tag, layer = o.layer };
            go.SetActiveRaw(o.activeSelf);
            map[o] = go;
            map[o.tf] = go.tf;
            go.tf.localPos = o.tf.localPos; go.tf.localRot = o.tf.localRot; go.tf.localScl = o.tf.localScl;
            if (parent != null) { go.tf.parentT = parent; parent.children.Add(go.tf); }
            foreach (var c in o.components)
                if (!c.destroyed && c is not Transform) map[c] = go.AddRaw(c.GetType());
            foreach (var child in o.tf.children) CopyTree(child.gameObject, go.tf, map);
            return go;
        }

        static object CopyValue(object v, Func<Object, Object> remap, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return remap(o);
                case string: return v;
                case Delegate: return null;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), remap, depth), i);
                    return arr;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CopyValue(e, remap, depth));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && depth < 10 && !(type.Namespace ?? "").StartsWith("System"))
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(v), remap, depth + 1));
                return copy;
            }
            // Any other reference, such as a dictionary or a class without Serializable, is shared
            // with the original here, whereas the engine leaves the clone its own initial value.
            return v;
        }
    }
}
