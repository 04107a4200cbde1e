// Stand-in for the engine (see README): an animator that keeps parameters and sends host-given clip events. Plays nothing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        // A clip event of the host's: when `When` happens, Message is sent Delay seconds later.
        class ClipEvent { public string When, Message; public float Delay; public object Argument; public bool Cuts; }
        class Pending { public float Left; public ClipEvent Event; }

        List<ClipEvent> clipEvents = new List<ClipEvent>();
        List<Pending> pending = new List<Pending>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float playbackTime;
        public AnimatorUpdateMode updateMode;   // UnscaledTime: clip events run while time is stopped

        // Host-facing: `when` is a trigger name, "name=value" (bools as True/False), a state name given to Play, or "Rebind".
        // `cuts`: the state it enters is reached from any state and cuts the clip playing, whose pending events are dropped.
        public void AddClipEvent(string when, float delay, string message, object argument = null, bool cuts = false) =>
            clipEvents.Add(new ClipEvent { When = when, Delay = delay, Message = message, Argument = argument, Cuts = cuts });

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => Happened(name);
        public void Play(string stateName) => Happened(stateName);

        // Parameters back to defaults, pending events dropped.
        public void Rebind()
        {
            parameters.Clear();
            pending.Clear();
            Happened("Rebind");
        }

        public void Stop() => pending.Clear();

        void Set(string name, object value)
        {
            parameters[name] = value;
            Happened(name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        void Happened(string what)
        {
            if (clipEvents.Exists(e => e.When == what && e.Cuts)) pending.RemoveAll(p => p.Event.When != what);
            foreach (ClipEvent e in clipEvents)
                if (e.When == what) pending.Add(new Pending { Left = e.Delay, Event = e });
        }

        // Game time runs for pending events while enabled; due ones go to the own object in queue order.
        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (Pending p in pending) p.Left -= updateMode == AnimatorUpdateMode.UnscaledTime ? Engine.FrameSeconds : Time.deltaTime;
            while (enabled && gameObject.activeInHierarchy)
            {
                Pending due = pending.Find(p => p.Left <= 1e-4f); // float sums of deltaTime fall short by a hair
                if (due == null) break;
                pending.Remove(due);
                gameObject.SendMessage(due.Event.Message, due.Event.Argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        // A copy shares the clip events but starts with its own parameters and nothing pending.
        internal override void EngineCopyFrom(Component original, Func<Object, Object> remap)
        {
            Animator a = (Animator)original;
            clipEvents = new List<ClipEvent>(a.clipEvents);
            parameters = new Dictionary<string, object>(a.parameters);
            pending = new List<Pending>();
        }
    }
}
