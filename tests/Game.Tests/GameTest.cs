using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own save folder, and fails when the game logs an
/// error or an exception (the loop, like Unity's, only logs them).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> errors = new List<string>();
    protected readonly List<string> warnings = new List<string>();
    protected bool allowErrors;

    protected GameTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Engine.dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Engine.dataPath);
        Engine.onLog += OnLog;
        ExampleScenes.Register();
    }

    void OnLog(LogType type, string text)
    {
        if (type == LogType.Error || type == LogType.Exception)
            errors.Add(text);
        if (type == LogType.Warning)
            warnings.Add(text);
    }

    public void Dispose()
    {
        Engine.onLog -= OnLog;
        Engine.Reset();
        Directory.Delete(Engine.dataPath, true);
        if (!allowErrors)
            Assert.Empty(errors);
    }

    protected static bool Active(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && go.activeInHierarchy;
    }
}
