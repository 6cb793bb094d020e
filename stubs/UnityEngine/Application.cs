// Stand-in for the Unity engine: Application (data folders; OpenURL prints the address).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentPath;

        // GAME_PERSISTENT_DATA_PATH if set, else ~/.local/share/GameSave; the folder exists once asked for
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                    persistentPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "GameSave");
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }

        // stand-in only: tests point saves at their own folder
        public static void SetPersistentDataPath(string path) => persistentPath = path;

        // the folder that holds Resources/ and ProjectSettings/
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }
}
