// Stand-in for the engine (see README): Time, Debug, Application, Handheld, attributes, FirstPersonController, Advertisements.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; } = Engine.FrameSeconds;   // the same value inside FixedUpdate
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void CaptureScreenshot(string filename) => Console.WriteLine("CaptureScreenshot: " + filename);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    // Attributes the scripts carry; kept, no effect.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    // The standard assets' first-person controller: the host moves and turns the player where it stands.
    public class FirstPersonController : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.Advertisements
{
    // The ad service's namespace; nothing here answers.
    internal static class Advertisement { }
}
