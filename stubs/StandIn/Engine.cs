// Stand-in for the Unity player: the frame loop, the clock, scenes and the hooks the host and the
// tests use (register and load scenes, step frames, reset, the log). Plain, headless; see README.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>Unscaled seconds per frame.</summary>
        public static float frameTime = 1f / 30f;
        /// <summary>Set by Application.Quit().</summary>
        public static bool quitRequested;
        /// <summary>Every Debug.Log/LogWarning/LogError/LogException line.</summary>
        public static event Action<LogType, string> onLog;
        /// <summary>Application.persistentDataPath.</summary>
        public static string dataPath = Environment.GetEnvironmentVariable("STANDIN_DATA") ?? Path.Combine(Path.GetTempPath(), "stealth-game-data");
        /// <summary>Folder of the Resources JSON files.</summary>
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Keys that Input.GetKeyDown reports during the next Step (cleared after it).</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(AsyncOperation op, string scene, int frames)> pendingLoads = new List<(AsyncOperation, string, int)>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene;
        internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        // The clock adds up in double so that long runs do not drift.
        static double scaledClock, unscaledClock;

        /// <summary>Destroys everything, unloads the scenes and resets clock, quit flag, resources and coroutines.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Lifecycle.objects.ToArray())
                if (!go.destroyed && (object)go.m_Transform.m_Parent == null) Lifecycle.DestroyNow(go);
            Lifecycle.Clear();
            Coroutines.Clear();
            foreach (SceneData s in scenes) s.isLoaded = false;
            scenes.Clear();
            activeScene = null;
            dontDestroyScene = new SceneData("DontDestroyOnLoad");
            pendingLoads.Clear();
            ResourceLoader.Clear();
            Time.frameCount = 0;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
            scaledClock = unscaledClock = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Screen.SetResolution(1920, 1080, true);
            quitRequested = false;
            keysDown.Clear();
            GUI.lastLabelText = null;
            Device.Clear();
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Single-mode load right now: everything not DontDestroyOnLoad goes, the scene is built and made active.</summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
            foreach (GameObject go in Lifecycle.objects.ToArray()) {
                SceneData s = go.sceneData;
                if (!go.destroyed && (object)go.m_Transform.m_Parent == null && s != null && s != dontDestroyScene) Lifecycle.DestroyNow(go);
            }
            foreach (SceneData s in scenes) s.isLoaded = false;
            scenes.Clear();
            var scene = new SceneData(name) { building = true };
            scenes.Add(scene);
            activeScene = scene;
            int first = Lifecycle.objects.Count;
            try {
                build();
            } finally {
                scene.building = false;
            }
            // As after deserialization: Awake then OnEnable, object by object in creation order.
            GameObject[] built = Lifecycle.objects.GetRange(first, Lifecycle.objects.Count - first).ToArray();
            foreach (GameObject go in built)
                foreach (Component c in go.components.ToArray())
                    if (Lifecycle.IsLiveActive(go)) Lifecycle.AwakeAndEnable(c);
        }

        /// <summary>A template object in no scene: never updated or found, never awake; Instantiate gives live clones.</summary>
        public static GameObject NewPrefab(string name) => GameObject.NewTemplate(name, typeof(Transform));

        /// <summary>One frame: clock, scene loads, triggers, Start, Update, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            scaledClock += Time.deltaTime;
            unscaledClock += frameTime;
            Time.time = (float)scaledClock;
            Time.unscaledTime = Time.realtimeSinceStartup = (float)unscaledClock;

            AdvanceSceneLoads();
            UnityEngine.Physics.StepTriggers();

            Component[] frame = Lifecycle.components.ToArray();
            foreach (Component c in frame)
                if (!c.started && Runs(c)) {
                    c.started = true;
                    Messages.Call(c, "Start");
                }
            foreach (Component c in frame)
                if (c.started && Runs(c)) Messages.Call(c, "Update");
            Coroutines.Resume(false);
            foreach (Component c in frame)
                if (c.started && Runs(c)) Messages.Call(c, "LateUpdate");
            foreach (Component c in frame)
                if (c.started && Runs(c)) Messages.Call(c, "OnGUI");
            Coroutines.Resume(true);
            Lifecycle.FlushDestroyed();
            keysDown.Clear();
        }

        /// <summary>Steps until that much unscaled time has passed (at least one frame).</summary>
        public static void Run(float seconds)
        {
            double elapsed = 0;
            do {
                Step();
                elapsed += frameTime;
            } while (elapsed < seconds - frameTime * 0.001);
        }

        static bool Runs(Component c) =>
            c is Behaviour b && b.m_Enabled && b.awoken && !b.destroyed && Lifecycle.IsLiveActive(b.m_GameObject);

        // --- Scenes ------------------------------------------------------------------------

        /// <summary>Where new objects go: the active scene (made on demand when none is loaded).</summary>
        internal static SceneData CurrentSceneForNewObjects()
        {
            if (activeScene == null || !activeScene.isLoaded) {
                activeScene = new SceneData("Untitled");
                scenes.Add(activeScene);
            }
            return activeScene;
        }

        /// <summary>SceneManager.LoadSceneAsync/LoadScene: progress over three frames, the load in the fourth.</summary>
        internal static AsyncOperation LoadSceneLater(string name, int frames = 3)
        {
            if (!builders.ContainsKey(name)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            pendingLoads.Add((op, name, frames));
            return op;
        }

        static void AdvanceSceneLoads()
        {
            for (int i = 0; i < pendingLoads.Count; i++) {
                (AsyncOperation op, string scene, int frames) = pendingLoads[i];
                if (frames > 0) {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    pendingLoads[i] = (op, scene, frames - 1);
                    continue;
                }
                pendingLoads.RemoveAt(i--);
                LoadScene(scene);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // --- Log ----------------------------------------------------------------------------

        internal static void Write(LogType type, object message)
        {
            string text = message is Exception e ? e.ToString() : message?.ToString() ?? "Null";
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            Console.WriteLine(prefix + text);
            onLog?.Invoke(type, text);
        }
    }
}
