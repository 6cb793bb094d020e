using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from an empty engine with its own save folder, and runs frames like the host.
/// </summary>
public static class Play
{
    public static string Fresh()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.SetPersistentDataPath(dir);
        return dir;
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += 1f / 60f)
        {
            Engine.Step(1f / 60f);
        }
    }

    public static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
