using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FlappyColors.Runtime.Components.DebugComponents;
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Utilities.DataUtilities;
using FlappyColors.Runtime.Utilities.SoundUtilities;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test at MainMenu as a first launch: its own PlayerPrefs file, debug switches off.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        typeof(InvulnerableToggle).GetProperty("IsOn").SetValue(null, false);
        typeof(UnlockLevels).GetProperty("IsOn").SetValue(null, false);
        typeof(EndlessSegmentSelection).GetProperty("SelectedIndex").SetValue(null, 0);
        LevelManager.Initialize();
        SoundControl.Apply();
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(1);

        Application.logMessageReceived += Record;
        GameScenes.Start();
        // A flap within 0.6 s of the game's start is ignored, as of any earlier tap.
        Play("frames 31");
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        File.Delete(prefs);
        Assert.DoesNotContain(Logs, line => line.StartsWith("[exception]"));
    }

    void Record(string condition, string stackTrace, LogType type) =>
        Logs.Add(type == LogType.Exception ? "[exception] " + condition + stackTrace : condition);

    /// <summary>Runs the example's commands; returns what they print besides the logs.</summary>
    protected static string Play(params string[] commands) => string.Concat(commands.Select(Commands.Execute));

    protected static GameObject Named(string name, Component within) =>
        within.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

    protected static void Flap(int times)
    {
        for (var i = 0; i < times; i++)
        {
            Play("tap FlapTap", "frames 48");
        }
    }

    protected static void StartLevel(int id)
    {
        LevelManager.SetLevelState(id, LevelState.Unlocked);
        Play("tap LevelsButton", "frames 2", "tap Level" + id, "frames 4", "tap StartTap");
    }

    protected static void StartEndless() => Play("tap EndlessButton", "frames 4", "tap StartTap");

    /// <summary>Puts the bird just before the object, level with it.</summary>
    protected static void FlyInto(GameObject target, int frames = 10)
    {
        Bird.Instance.transform.position = target.transform.position - new Vector3(0.7f, 0f);
        Bird.Instance.Body.velocity = Vector2.zero;
        Play("frames " + frames);
    }

    protected int Count(string text) => Logs.Count(line => line.Contains(text));
}
