// Stand-in for UnityEngine.Application (engine not available here): paths, platform and Quit for the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>An absolute path, as on a device.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string dir && dir != ""
                    ? dir : Engine.DataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "GameData"));
            }
        }

        /// <summary>The project folder of the editor; here the folder above Resources.</summary>
        public static string dataPath { get { return Path.GetDirectoryName(Resources.Root); } }

        public static bool isEditor { get { return false; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Tells the host to stop; prefs are saved.</summary>
        public static void Quit()
        {
            Engine.ApplicationQuit();
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }
}
