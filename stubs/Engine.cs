// Stand-in for the engine (see README): the host-facing Engine (frame loop, life cycle, coroutines) and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Each Frame call runs exactly one FixedUpdate pass, then Update and LateUpdate, with
    /// deltaTime a fixed 0.02 s times timeScale. It then resumes coroutines by wait kind, carries
    /// out due destroys and loads a pending scene. Unity instead measures real frame time and runs
    /// FixedUpdate zero or more times per frame at its own fixed step.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();   // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        internal static double time;        // game time, seconds
        internal static bool loading;       // a scene builder is running: Awake is deferred
        internal static int? pendingScene;
        internal static event Action Resetting; // other stand-in types' statics clear themselves here
        static int fixedSteps, frameEnds;
        internal const float FrameSeconds = 0.02f;

        public static bool QuitRequested { get; set; }
        public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToList();
        public static List<T> ActiveComponents<T>() where T : class =>
            components.Where(c => !c.destroyed && c is T && c.go.activeInHierarchy).Cast<T>().ToList();

        // One frame: FixedUpdate (unless time is stopped), Update, LateUpdate, then the end of the frame.
        public static void Frame()
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                StartPass();
                Phase("FixedUpdate", c => c.EngineFixedUpdate());
                fixedSteps++;
                Resume(co => co.wait == Coroutine.Wait.Fixed && co.mark < fixedSteps);
            }
            StartPass();
            Phase("Update", c => c.EngineUpdate());
            Resume(co => co.mark < Time.frameCount && (co.wait == Coroutine.Wait.Update ||
                                                        co.wait == Coroutine.Wait.Seconds && time >= co.until - 1e-6));
            Phase("LateUpdate", c => c.EngineLateUpdate());

            frameEnds++;
            Resume(co => co.wait == Coroutine.Wait.EndOfFrame && co.mark < frameEnds);
            var due = pendingDestroy.Where(d => d.due <= time + 1e-6).ToList();
            pendingDestroy.RemoveAll(d => d.due <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            if (pendingScene is int scene) { pendingScene = null; SceneManager.LoadSceneNow(scene); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Reset()
        {
            DestroyAllNow();
            time = 0; fixedSteps = frameEnds = 0;
            Time.frameCount = 0; Time.deltaTime = FrameSeconds; Time.timeScale = 1;
            loading = false; pendingScene = null; QuitRequested = false;
            Input.Clear();
            Resetting?.Invoke();
        }

        public static void SendFocus(bool focus)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && Live(mb)) Messages.Send(mb, "OnApplicationFocus", focus);
        }

        static bool Live(Component c) => !c.destroyed && c.go.activeInHierarchy;
        static bool Runs(MonoBehaviour mb) => Live(mb) && mb.enabled;

        static void StartPass()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && Runs(mb)) { mb.started = true; Messages.Call(mb, "Start"); }
        }

        static void Phase(string message, Action<Component> hook)
        {
            var all = components.ToArray();
            foreach (var c in all) if (c is MonoBehaviour mb && mb.started && Runs(mb)) Messages.Call(mb, message);
            foreach (var c in all) if (Live(c)) hook(c);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Messages.Call(mb, "Awake");
        }

        // Awake for every behaviour not yet woken in an object that is now active, children after parents.
        internal static void WakeTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Awake(mb);
            }
            foreach (var child in go.tf.children.ToArray()) WakeTree(child.gameObject);
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) { if (!loading) WakeTree(go); }
            else StopTree(go);
        }

        static void StopTree(GameObject go)
        {
            foreach (var c in go.components) if (c is MonoBehaviour mb) StopAll(mb);
            foreach (var child in go.tf.children) StopTree(child.gameObject);
        }
        static void StopAll(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == mb) co.done = true;
        }

        /// <summary>
        /// A Transform passed here is silently ignored, where Unity logs an error that the
        /// Transform component can't be destroyed.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.tf.parentT?.children.Remove(go.tf);
                DestroyTree(go);
            }
            else if (obj is Component c && c is not Transform)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
                if (c is MonoBehaviour mb) StopAll(mb);
            }
        }
        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopAll(mb); }
            foreach (var child in go.tf.children) DestroyTree(child.gameObject);
        }

        static void DestroyAllNow()
        {
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); pendingDestroy.Clear();
        }

        // Destroys the current scene, builds the new one with Awake deferred, then wakes it in creation order.
        internal static void LoadScene(Action builder)
        {
            // Every object and coroutine is dropped, with none kept the way Unity keeps objects
            // marked DontDestroyOnLoad.
            DestroyAllNow();
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && Live(mb)) Awake(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray()) if (!co.done && co.wait != Coroutine.Wait.Other && ready(co)) Step(co);
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            Coroutine inner = null;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.wait = Coroutine.Wait.Seconds; co.until = time + w.seconds; co.mark = Time.frameCount; break;
                case WaitForFixedUpdate: co.wait = Coroutine.Wait.Fixed; co.mark = fixedSteps; break;
                case WaitForEndOfFrame: co.wait = Coroutine.Wait.EndOfFrame; co.mark = frameEnds; break;
                case Coroutine c: inner = c; break;
                case IEnumerator e: inner = StartRoutine(co.owner, e, null); break;
                default: co.wait = Coroutine.Wait.Update; co.mark = Time.frameCount; break;   // null and others
            }
            if (inner == null) return;
            if (inner.done) { co.wait = Coroutine.Wait.Update; co.mark = Time.frameCount; }
            else { co.wait = Coroutine.Wait.Other; inner.waiters.Add(co); }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var w in co.waiters) if (!w.done) Step(w);
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Action[] scenes = new Action[0];

        public static void SetScenes(params Action[] builders) => scenes = builders;
        // At the end of the current frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        /// <summary>
        /// An index outside the builders array throws here, where Unity logs an error for a scene
        /// not added to the build settings.
        /// </summary>
        public static void LoadSceneNow(int sceneBuildIndex) => Engine.LoadScene(scenes[sceneBuildIndex]);
    }
}
