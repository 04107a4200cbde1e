using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Starts the example's scenes for a test, as the host does, with a save file of the test's own, and
// types the host's commands. What the game prints is kept; an exception in a script fails the test.
static class Play
{
    static readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    public static string Printed => output.ToString();

    // A new program start; the same save file unless fresh.
    public static void Menu(bool fresh = true)
    {
        if (fresh) PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        else PlayerPrefs.FilePath = PlayerPrefs.FilePath;   // setting the path reads the file again
        Console.SetOut(output); Console.SetError(errors);
        output.GetStringBuilder().Clear(); errors.GetStringBuilder().Clear();
        StaticData.IsInited = false;
        Engine.Reset();
        SceneManager.SetScenes(SceneBuilder.Menu, SceneBuilder.Game);
        SceneManager.LoadSceneNow(0);
        Type("wait 0.02");
    }

    public static void Game(bool fresh = true)
    {
        Menu(fresh);
        Type("press MainController PressPlay", "wait 0.04");
    }

    // Typed lines, as the host reads them; "quit" leaves the app as the host's quit does.
    public static void Type(params string[] lines)
    {
        foreach (var line in lines)
        {
            if (line == "quit") Engine.SendFocus(false);
            else Assert.True(Program.Command(line.Split(' ')), line);
            Assert.DoesNotContain("Exception", errors.ToString());
        }
    }

    public static T Find<T>(string name = null) where T : Component =>
        Engine.AllObjects.Where(o => name == null || o.name == name)
            .Select(o => o.GetComponent<T>()).First(c => c != null);

    public static GameObject Object(string name) => Engine.AllObjects.First(o => o.name == name);
}
