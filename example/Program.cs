/*
 * Drives the game from typed lines instead of a player. Main registers the two scene builders and,
 * if given a first argument, points PlayerPrefs at that file. It then loads scene 0 and runs one
 * frame before reading any input. Each non-blank line not starting with # is echoed with "> ",
 * split on spaces and handed to Command, which dispatches on the first word and the word count.
 * Press reaches methods by reflection on the named object's own behaviours, Place moves an object,
 * and Show prints what the screen holds. Reading ends at end of input, at "quit", or when the
 * engine asks to quit; focus is then reported as lost.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// The example host: loads the menu and runs frames, taking the player's input as typed lines
// (see README). Usage: dotnet run --project example [PREFS_FILE]
public static class Program
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        SceneManager.SetScenes(SceneBuilder.Menu, SceneBuilder.Game);
        // The prefs file is set before the first scene loads, so the menu already sees it.
        if (args.Length > 0) PlayerPrefs.FilePath = args[0];
        SceneManager.LoadSceneNow(0);
        // The loaded menu goes through one frame before the first command can touch it.
        Engine.Frame();
        string line;
        // Console.ReadLine returns null at end of input, which ends the loop just as
        // Engine.QuitRequested does.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Lines starting with # are comments in a command script and are not echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // "quit" is handled here rather than in Command, so Command never sees it.
            if (w[0] == "quit") break;
            if (!Command(w)) Console.WriteLine("unknown command: " + line);
        }
        // Once input stops, the engine is told the application has lost focus.
        Engine.SendFocus(false);
    }

    /// <summary>
    /// Each case checks the word count as well as the word, so "wait" with no number falls to
    /// default and returns false, and Main then prints "unknown command".
    /// </summary>
    public static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "wait" when w.Length == 2: Engine.Run(Num(w[1])); return true;
            // A fourth word becomes the call's argument through Arg: for example, "press X M 2"
            // passes the int 2 and "press X M on" passes the string "on".
            case "press" when w.Length is 3 or 4: Press(w[1], w[2], w.Length == 4 ? Arg(w[3]) : null); return true;
            case "hold" when w.Length == 2: CrossPlatformInputManager.SetButtonDown(w[1]); return true;
            case "release" when w.Length == 2: CrossPlatformInputManager.SetButtonUp(w[1]); return true;
            case "axis" when w.Length == 3: CrossPlatformInputManager.SetAxis(w[1], Num(w[2])); return true;
            // This case matches only when the word parses as a KeyCode name, ignoring case;
            // otherwise the line is unknown.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode key): Input.PressKey(key); return true;
            case "place" when w.Length is 5 or 6: Place(w); return true;
            case "show" when w.Length == 1: Show(); return true;
            default: return false;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, Inv);

    // An int, else a float, else the word itself.
    static object Arg(string s) =>
        int.TryParse(s, NumberStyles.Integer, Inv, out int i) ? i :
        float.TryParse(s, NumberStyles.Float, Inv, out float f) ? f : (object)s;

    /// <summary>
    /// The first object with exactly this name wins. When there is none, a message is printed and
    /// null is returned, so callers just stop.
    /// </summary>
    static GameObject Find(string name)
    {
        var go = Engine.AllObjects.FirstOrDefault(o => o.name == name);
        if (go == null) Console.WriteLine("no object " + name);
        return go;
    }

    // A tap on a button: the method is called on each behaviour of the object that has it, active or
    // not (SendMessage would skip an inactive object), as a button's click does.
    static void Press(string objectName, string methodName, object arg)
    {
        var go = Find(objectName);
        if (go == null) return;
        bool called = false;
        foreach (var mb in Behaviours(go))
        {
            // When an argument was given, the one-parameter form is sought first.
            var m = Method(mb.GetType(), methodName, arg != null);
            if (m == null) continue;
            var ps = m.GetParameters();
            // A parameterless method drops the argument. A one-parameter method gets it converted,
            // or gets the type's default when no argument was typed.
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            // DoNotWrapExceptions lets an exception thrown inside the method surface as itself
            // rather than as a TargetInvocationException.
            m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            called = true;
        }
        if (!called) Console.WriteLine($"no method {methodName} on {objectName}");
    }

    // Public or not, on the class or its bases; with an argument the one-parameter form first.
    static MethodInfo Method(Type type, string name, bool withArg)
    {
        // The walk goes up from the concrete type and stops before MonoBehaviour, so only the
        // game's own classes are searched; the most derived match wins.
        for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
            // The right arity is tried first, then any form with at most one parameter. For
            // example, "press X M" with only M(int) present calls M(0).
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
            if (m != null) return m;
        }
        return null;
    }

    static object Convert(object arg, Type type)
    {
        // With no argument, a value-type parameter gets its default (0, false) and a
        // reference-type parameter gets null.
        if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsInstanceOfType(arg)) return arg;
        // Enums are parsed from the argument's text, ignoring case, so a typed name or number both
        // work.
        if (type.IsEnum) return Enum.Parse(type, arg.ToString(), true);
        // ChangeType covers numeric mismatches, such as an int 3 typed for a float parameter.
        return System.Convert.ChangeType(arg, type, Inv);
    }

    // The object's own behaviours (the stand-in lists them only with its children's).
    static MonoBehaviour[] Behaviours(GameObject go) =>
        go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go).ToArray();

    /// <summary>
    /// Expects "place NAME X Y Z [YAW]". The position is set in world space; the optional yaw
    /// replaces only the Y angle and keeps pitch and roll.
    /// </summary>
    static void Place(string[] w)
    {
        var go = Find(w[1]);
        if (go == null) return;
        go.transform.position = new Vector3(Num(w[2]), Num(w[3]), Num(w[4]));
        if (w.Length == 6)
        {
            var e = go.transform.eulerAngles;
            go.transform.eulerAngles = new Vector3(e.x, Num(w[5]), e.z);
        }
    }

    // The screen as text: each active window, and each active UI element with its text or fill.
    static void Show()
    {
        // When no camera is tagged as main, the first enabled camera among active components is
        // reported instead.
        var view = Camera.main ?? Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled);
        // The view is named as parent/child, for example "Player/PlayerCamera", so cameras with
        // the same name can be told apart.
        string viewName = view == null ? "none" : (view.transform.parent != null ? view.transform.parent.name + "/" : "") + view.name;
        Console.WriteLine($"-- screen at {Time.time.ToString("0.00", Inv)} s, view {viewName}");
        foreach (var go in Engine.AllObjects.Where(o => o.activeInHierarchy))
        {
            // An object counts as a window if its name ends in "Window" or any of its own
            // behaviours has "Window" in its type name.
            bool window = go.name.EndsWith("Window") || Behaviours(go).Any(c => c.GetType().Name.Contains("Window"));
            var parts = new System.Collections.Generic.List<string>();
            var text = go.GetComponent<Text>();
            // Newlines become " | " so that each element stays on one output line.
            if (text != null) parts.Add("\"" + text.text.Replace("\n", " | ") + "\"");
            var bar = go.GetComponent<NiceFillBar>();
            if (bar != null) parts.Add("value " + F(bar.Value));
            var image = go.GetComponent<Image>();
            if (image != null)
            {
                parts.Add("fill " + F(image.fillAmount));
                if (image.sprite != null) parts.Add("sprite " + image.sprite.name);
                // Alpha is listed only when it is below 1, so fully opaque images stay short.
                if (image.color.a < 1) parts.Add("alpha " + F(image.color.a));
            }
            var group = go.GetComponent<CanvasGroup>();
            if (group != null) parts.Add("alpha " + F(group.alpha));
            if (go.GetComponent<Button>() != null) parts.Add("button");
            // Windows are always printed as headers; other objects are printed indented, and only
            // when there is something to show.
            if (window) Console.WriteLine("[" + go.name + "]" + (parts.Count > 0 ? " " + string.Join(", ", parts) : ""));
            else if (parts.Count > 0) Console.WriteLine("  " + go.name + ": " + string.Join(", ", parts));
        }
    }

    /// <summary>
    /// Every number is printed with two decimals in the invariant culture, so output stays the same
    /// across locales.
    /// </summary>
    static string F(float v) => v.ToString("0.00", Inv);
}
