// Stand-in for the Unity engine's application, scene manager, screen, cursor and logger settings
// (not the engine): the paths are settings pointing at folders of this machine, Quit and OpenURL
// are recorded (nothing is quit or opened), and a scene loaded at the end of the frame holds what
// the host's part builds.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Application
    {
        /// <summary>The folder for saved files; the host's part sets it (a test uses its own temporary folder).</summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Origin");
        /// <summary>The game's data folder: the program's own folder, where the build copies the shipped config files.</summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static bool isMobilePlatform, isConsolePlatform;

        /// <summary>How many times Quit was called, and the URLs asked to open, in order.</summary>
        public static int QuitCalls;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void Quit() { QuitCalls++; }
        public static void OpenURL(string url) { OpenedURLs.Add(url); }

        internal static void Reset() { QuitCalls = 0; OpenedURLs.Clear(); isMobilePlatform = isConsolePlatform = false; }
    }

    public static partial class Screen
    {
        public static bool fullScreen;
    }

    public static partial class Cursor
    {
        public static bool visible = true;
    }

    public partial class Logger
    {
        /// <summary>While false, nothing is logged.</summary>
        public bool logEnabled = true;
    }

    public static partial class Debug
    {
        public static readonly Logger logger = new Logger();
    }

    public static partial class Host
    {
        // One line in Reset: the settings of this file back to their start.
        static void ResetSave()
        {
            Application.Reset(); SceneManager.Reset();
            Screen.fullScreen = false; Cursor.visible = true; Debug.logger.logEnabled = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        static string sActive = string.Empty;

        /// <summary>What the host's part builds when a scene of that name loads (scenes are not written here).</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static Scene GetActiveScene() { return new Scene { name = sActive }; }

        /// <summary>
        /// Loads the named scene at the end of the frame, as the engine does: the objects of the
        /// scene before it go (but those kept with DontDestroyOnLoad), it becomes the active scene,
        /// and the host's builder for it runs.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string)");
                return;
            }
            sPending = sceneName;
        }

        static string sPending;
        internal static void EndFrame()
        {
            if (sPending == null) return;
            string sceneName = sPending;
            sPending = null;
            foreach (GameObject go in Host.Roots())
                if (!go.mKeepOnLoad) Object.DestroyImmediate(go);
            sActive = sceneName;
            Action build;
            if (Builders.TryGetValue(sceneName, out build)) build();
        }

        internal static void Reset() { sActive = string.Empty; sPending = null; Builders.Clear(); }
    }
}
