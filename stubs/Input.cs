// Stand-in for the engine (see README): keyboard and cross-platform input, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        // Host: the key is held during the next frame only.
        public static void PressKey(KeyCode key) => next.Add(key);

        internal static void BeginFrame() { held = next; next = new HashSet<KeyCode>(); }
        internal static void Clear()
        {
            held.Clear(); next.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear();
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButton(string name) => buttons.Contains(name);
        // Host: an axis keeps its value until set again; a button is held from SetButtonDown to SetButtonUp.
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButtonDown(string name) => buttons.Add(name);
        public static void SetButtonUp(string name) => buttons.Remove(name);

        internal static void Clear() { axes.Clear(); buttons.Clear(); }
    }
}
