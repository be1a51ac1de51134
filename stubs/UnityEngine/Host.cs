/*
 * Stand-in for the Unity engine: the side that the host program and the tests drive. It holds
 * the settings (read first from the environment), steps frames, feeds input and sends the
 * application's focus and pause messages.
 *
 * Settings, each also an environment variable:
 *   UNITY_RESOURCES     folder that Resources.Load reads (default: Resources/ beside the program)
 *   UNITY_DATA_PATH     Application.persistentDataPath, where PlayerPrefs are kept
 *   UNITY_PLATFORM      Application.platform (default Android)
 *   UNITY_LANGUAGE      Application.systemLanguage (default English)
 *   UNITY_WWW_REDIRECT  base URL (http://127.0.0.1:PORT) that every WWW request goes to instead of
 *                       the host it names; without it a request ends with an error, as offline
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        public static string ResourcesPath = Env("UNITY_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources"));
        public static string WwwRedirect = Env("UNITY_WWW_REDIRECT", null);
        public static RuntimePlatform Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Env("UNITY_PLATFORM", "Android"));
        public static SystemLanguage Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Env("UNITY_LANGUAGE", "English"));
        private static string s_dataPath = Env("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "unity-stand-in-data"));

        /// <summary>The build's scene list, as levelCount and loadedLevel see it; a scene loaded that is not in it is added.</summary>
        public static readonly List<string> Levels = new List<string>();

        /// <summary>Called on each level load, after the old scene is gone, to build the new scene's objects.</summary>
        public static event Action<string> SceneLoaded;

        /// <summary>What was logged as an error or exception since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Every URL the game asked Application.OpenURL to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>When false, Debug output is not written to the console.</summary>
        public static bool Echo = true;

        private static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string DataPath
        {
            get { return s_dataPath; }
            set { s_dataPath = value; PlayerPrefs.Reload(); }
        }

        internal static void FillScene(string level)
        {
            SceneLoaded?.Invoke(level);
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, then the end of the frame.</summary>
        public static void Step(float dt = FrameTime)
        {
            // What was destroyed or loaded between frames belongs to the frame before.
            Scene.FlushDestroys();
            Scene.LoadPendingLevel();
            Time.Advance(dt);
            Scene.FlushTimedDestroys();
            foreach (MonoBehaviour mb in Scene.LiveBehaviours())
                if (mb.enabled && mb.m_awoken && !mb.m_started && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    Messages.Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in Scene.LiveBehaviours())
                if (mb.enabled && mb.m_started && !mb.m_destroyed) Messages.Call(mb, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            AudioSource.Advance(dt);
            foreach (MonoBehaviour mb in Scene.LiveBehaviours())
                if (mb.enabled && mb.m_started && !mb.m_destroyed) Messages.Call(mb, "Update");
            Coroutines.Step(false);
            Coroutines.Step(true);
            Input.EndFrame();
            Scene.FlushDestroys();
            Scene.LoadPendingLevel();
        }

        /// <summary>When true, Run keeps to the clock, one frame each FrameTime, as a device does.</summary>
        public static bool RealTime;

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += FrameTime)
            {
                Step();
                int ahead = (int)((t + FrameTime) * 1000) - (int)clock.ElapsedMilliseconds;
                if (RealTime && ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }

        /// <summary>Loads a level at once, as the first scene of the program.</summary>
        public static void LoadLevel(string level)
        {
            Scene.s_pendingLevel = level;
            Scene.LoadPendingLevel();
        }

        public static void SendFocus(bool focus) { SendToAll("OnApplicationFocus", focus); }

        public static void SendPause(bool paused) { SendToAll("OnApplicationPause", paused); }

        private static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in Scene.LiveBehaviours()) Messages.Call(mb, message, arg);
        }

        /// <summary>Moves the mouse and presses or releases its left button.</summary>
        public static void SetMouse(Vector3 position, bool down) { Input.Feed(position, down); }

        /// <summary>Presses and releases a key within the next frame.</summary>
        public static void TapKey(KeyCode key) { Input.FeedKey(key); }

        /// <summary>Ends every scene object and coroutine and starts time again, for a fresh start.</summary>
        public static void Reset()
        {
            SceneLoaded = null;
            Scene.Clear();
            Coroutines.Clear();
            Physics.Clear();
            Input.Reset();
            Time.Reset();
            Application.SetLoadedLevel(null);
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            PlayerPrefs.Reload();
        }

        internal static void Logged(string message, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) Errors.Add(message);
        }
    }
}
