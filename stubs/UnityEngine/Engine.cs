// Stands in for the Unity engine: the frame loop and scenes, time, input, the application, the log
// and Resources. Engine is the host's side: it registers the scenes it can build and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int frameCount;
        internal static string sceneToLoad;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Starts the application afresh in the named scene: time from 0, no input.
        /// </summary>
        public static void Start(string sceneName)
        {
            frameCount = 0;
            Input.Clear();
            sceneToLoad = null;
            Load(sceneName);
        }

        /// <summary>
        /// Awake and OnEnable for what takes part for the first time, Start before the first
        /// Update, Update for all that is active and enabled; then a requested scene is loaded.
        /// </summary>
        public static void RunFrame()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
                Sync(b);
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.isOn && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.isOn && b.started) b.Call("Update");
            }
            Input.Clear();
            frameCount++;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.isOn)
                {
                    b.isOn = false;
                    b.Call("OnDisable");
                }
            }
            objects.Clear();
            behaviours.Clear();
            Action build;
            if (scenes.TryGetValue(name, out build)) build();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        internal static void SyncAll()
        {
            foreach (var b in behaviours.ToArray()) Sync(b);
        }

        static void Sync(MonoBehaviour b)
        {
            bool on = b.awoken && b.enabled && b.gameObject.activeInHierarchy;
            if (on == b.isOn) return;
            b.isOn = on;
            b.Call(on ? "OnEnable" : "OnDisable");
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1.0f / 60.0f; } }
        public static float time { get { return Engine.frameCount / 60.0f; } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// What the host presses goes down in the next frame and is up again after it.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKey { get { return keysDown.Count > 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void PressMouse(Vector3 position)
        {
            mouseDown = true;
            mousePosition = position;
        }

        internal static void Clear()
        {
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian,
        Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Romanian, Russian, Spanish,
        Swedish, Turkish, Ukrainian, Unknown
    }

    public static class Application
    {
        public static event Action quitting;

        public static string version
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// The language of the current UI culture, Unknown where none fits.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
                SystemLanguage language;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static RuntimePlatform platform { get; set; } =
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            if (quitting != null) quitting();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void Break()
        {
            Console.WriteLine("Debug.Break: the editor would pause here.");
        }
    }

    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        /// <summary>
        /// The files of Resources/path under the current directory, in name order: images as
        /// Sprites, other files as TextAssets, each named after its file; those of the asked type.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Directory.GetCurrentDirectory(), "Resources", path);
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())
                    ? (Object) new Sprite { name = Path.GetFileNameWithoutExtension(f) }
                    : new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) })
                .Where(systemTypeInstance.IsInstanceOfType).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The current scene is unloaded at the end of the frame and the named one built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
