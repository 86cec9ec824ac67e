using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh launch of the game: a new PlayerPrefs file, the engine reset and the game's
/// statics as they are when the program starts. The game is then driven through the start's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <summary>The game's static fields as the program starts, taken before any test plays.</summary>
    static readonly (FieldInfo, object)[] launch = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Relaunch();
        Console.SetOut(output);
    }

    /// <summary>A fresh launch: new PlayerPrefs, no objects, the game's statics as on start.</summary>
    protected void Relaunch()
    {
        File.Delete(prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        EngineHost.Reset();
        foreach (var (field, value) in launch)
            field.SetValue(null, value is System.Collections.IList || value is UnityEngine.Events.UnityEventBase
                ? Activator.CreateInstance(value.GetType()) : value);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static void Start(params string[] args) => Player.Start(args);

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Player.Run(command);
        return output.ToString().Substring(from);
    }

    protected string Output => output.ToString();

    /// <summary>Progress as if the levels had been won with one connector each.</summary>
    protected static void Won(params int[] levels)
    {
        foreach (var n in levels)
        {
            PlayerPrefs.SetInt("Level_level0" + n + "_won", 1);
            PlayerPrefs.SetInt("Level_level0" + n + "_lines", 1);
        }
    }

    /// <summary>From the map: the level's marker, then Play; the stage is loaded.</summary>
    protected string OpenLevel(int number) =>
        Play("wait 1", "click MapLevel(Clone)/Button " + number, "wait 1", "click MessagePlayLevel/Panel/BtnWide", "wait 2");

    /// <summary>The line that `show` printed for the object whose path ends in path.</summary>
    protected static string Line(string shown, string path) =>
        shown.Split('\n').Select(l => l.Trim()).First(l => ("/" + l).Contains("/" + path + " ("));

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    protected static bool Open(string dialog) => All<Message>().Single(m => m.name == dialog).GetComponent<Canvas>().enabled;

    protected static void NoScriptFailed() => Assert.Empty(EngineHost.Exceptions);
}
