using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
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

    /// <summary>The host's scenes from a clean start, on the title scene as the program starts.</summary>
    public static void Start()
    {
        Fresh();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step(1f / 60f);
    }

    /// <summary>
    /// The host's Level scene for a stage and character, as stage select and the character screen
    /// leave them, with the save set up first (purchases, arcade upgrades) where one is given;
    /// returns the player once LevelManager has spawned it.
    /// </summary>
    public static GameObject Level(int stage, int character, Action save = null)
    {
        Start();
        save?.Invoke();
        TempData.InitLevel(stage);
        TempData.SetCharacterID(character);
        SceneManager.LoadScene(2);
        Wait(1.5f);
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>Runs host commands, e.g. "press B", "send Dio AnimSpell", "set BgmSlider 3".</summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line, TextWriter.Null);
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

    /// <summary>A spawn builder's thing at (x, y), as `spawn` places it.</summary>
    public static T Spawn<T>(float x, float y = 4f) where T : Component
    {
        return (T)Build.Spawn(typeof(T), new Vector3(x, y, 0f));
    }

    public static T On<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The clip name of the music playing now.</summary>
    public static string Bgm()
    {
        return ((AudioSource)Build.Get(SoundManager.Instance, "AudioSourceBGM")).clip.name;
    }

    /// <summary>Sets a serialized field the way a scene file would, private or inherited.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }
}
