// Stand-in for the Unity engine: scenes (registered by the host as index, name and builder) and AsyncOperation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        internal AsyncOperation() { }

        // while false the loaded scene waits; it is activated at the end of a frame once true
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// While a load waits, progress reads 0.9 at once. In Unity it climbs from 0 as the scene
        /// loads, and it holds at 0.9 only while activation is held back.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // stand-in only
        public static string ActiveSceneName { get; private set; } = "";
        public static int ActiveSceneIndex { get; private set; } = -1;

        // stand-in only: the builder creates what the scene file would hold
        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName, out _));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Known(sceneBuildIndex)) return;
            // Outside a frame, the scene loads at once, before this call returns. Unity never
            // loads synchronously here: the load completes in the next frame.
            if (Engine.inFrame) pending.Add(new AsyncOperation { sceneIndex = sceneBuildIndex });
            else Load(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName, out _));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Known(sceneBuildIndex)) return null;
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            pending.Add(op);
            return op;
        }

        static int IndexOf(string sceneName, out bool found)
        {
            foreach (var s in scenes)
                if (s.Value.name == sceneName) { found = true; return s.Key; }
            Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            found = false;
            return int.MinValue;
        }

        static bool Known(int index)
        {
            if (index == int.MinValue) return false;
            if (scenes.ContainsKey(index)) return true;
            Console.Error.WriteLine($"Cannot load scene: Invalid scene with build index: {index}");
            return false;
        }

        // at the end of a frame: the first waiting load, if it may activate
        internal static void ActivatePending()
        {
            if (pending.Count == 0 || !pending[0].allowSceneActivation) return;
            AsyncOperation op = pending[0];
            pending.RemoveAt(0);
            Load(op.sceneIndex);
            op.isDone = true;
        }

        // Destroys every object not kept by DontDestroyOnLoad, builds the scene, raises sceneLoaded.
        static void Load(int index)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.transform.parentField is null && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
            Engine.FlushDestroys();
            (string name, Action build) = scenes[index];
            ActiveSceneName = name;
            ActiveSceneIndex = index;
            build?.Invoke();
            try { sceneLoaded?.Invoke(new Scene(name, index), LoadSceneMode.Single); }
            catch (Exception e) { Engine.LogException(e); }
            Engine.FlushDestroys();
        }

        internal static void ResetState()
        {
            scenes.Clear();
            pending.Clear();
            sceneLoaded = null;
            ActiveSceneName = "";
            ActiveSceneIndex = -1;
        }
    }
}
