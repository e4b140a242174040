using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Records the events it gets.</summary>
class Listener : MonoBehaviour, IEventHandler
{
    public List<string> got = new List<string>();
    public List<UnityEngine.Object> uobjects;

    public void onEventHandler(string eventName, List<UnityEngine.Object> uobjects, List<object> objects)
    {
        got.Add(eventName + objects?[0]);
        this.uobjects = uobjects;
    }
}

static class Setup
{
    /// <summary>
    /// The tests share one player and one tsmi.db, so they work in a scratch copy of the output
    /// folder's data, with the scenes and prefabs registered and waits unpaced.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        string scratch = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(scratch);
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(AppContext.BaseDirectory, file);
            if (!relative.StartsWith("Assets") && relative != "tsmi.db" && relative != "leidianjiangjun.jpeg") continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(scratch, relative)));
            File.Copy(file, Path.Combine(scratch, relative));
        }
        Directory.SetCurrentDirectory(scratch);
        Environment.SetEnvironmentVariable("TZ", "UTC");
        TimeZoneInfo.ClearCachedData();
        Scenes.Register();
        Player.RegisterScene("blank", () => { });
        Player.paced = false;
    }

    /// <summary>Runs player commands as a user types them.</summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Command(command);
    }

    /// <summary>What the code logs to standard output while it runs.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Runs frames, in real time, until the condition holds or the seconds are up.</summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float waited = 0; waited < seconds && !condition(); waited += 0.1f) Player.Wait(0.1f);
        return condition();
    }

    public static T Get<T>(string path) => Player.Find(path).GetComponent<T>();

    public static bool Hidden(string path) => Player.Find(path).transform.localPosition.x == -10000;
}
