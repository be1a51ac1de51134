/*
 * Stand-in for the Unity engine: Application, Time, Input, Screen, PlayerPrefs, Debug and the
 * other static services the game calls. PlayerPrefs are kept in a file under persistentDataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_loadedLevelName = string.Empty;
        internal static LogCallback s_logCallback;

        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports true while the game runs inside
        /// the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }

        public static NetworkReachability internetReachability
        {
            // The result depends only on whether Host.WwwRedirect is set; unlike Unity, it does
            // not report the device's real connection.
            get { return Host.WwwRedirect == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return Host.Levels.IndexOf(s_loadedLevelName); } }
        public static int levelCount { get { return Host.Levels.Count; } }

        internal static void SetLoadedLevel(string level)
        {
            s_loadedLevelName = level ?? string.Empty;
            if (level != null && !Host.Levels.Contains(level)) Host.Levels.Add(level);
        }

        /// <summary>The level loads at the end of the frame: old objects go and the host fills the new scene.</summary>
        public static void LoadLevel(string name) { Scene.s_pendingLevel = name; }

        public static void LoadLevel(int index) { LoadLevel(Host.Levels[index]); }

        /// <summary>
        /// The URL is only recorded in Host.OpenedUrls and logged, whereas Unity opens it in the
        /// browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Only sets Host.QuitRequested; Unity's Quit closes the player.
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }

        /// <summary>Writes a blank PNG in place of the screen, which nothing draws here.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Texture2D.BlankPng);
        }
    }

    public static class Time
    {
        private static float s_timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            s_timeScale = 1f;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        private static bool s_down, s_wasDown, s_pressedThisFrame, s_releasedThisFrame;
        private static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static bool multiTouchEnabled { get; set; }

        internal static void Feed(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down && !s_wasDown) s_pressedThisFrame = true;
            if (!down && s_wasDown) s_releasedThisFrame = true;
            s_down = down;
            s_wasDown = down;
        }

        internal static void FeedKey(KeyCode key) { s_keysUp.Add(key); }

        internal static void Reset()
        {
            s_down = s_wasDown = false;
            EndFrame();
        }

        internal static void EndFrame()
        {
            s_pressedThisFrame = s_releasedThisFrame = false;
            s_keysUp.Clear();
        }

        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always give false, whereas Unity
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressedThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_releasedThisFrame; }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 800;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "device-" + Environment.MachineName; } }
    }

    public static class QualitySettings
    {
        private static int s_level = 3;
        /// <summary>
        /// The level is never clamped and nothing reads it, unlike Unity, which keeps it within the
        /// defined quality levels and applies them.
        /// </summary>
        public static void IncreaseLevel(bool applyExpensiveChanges) { s_level++; }
        public static void DecreaseLevel(bool applyExpensiveChanges) { s_level--; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>No movie is shown here; the call returns as a finished movie would.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Data
        {
            get
            {
                if (s_store == null)
                    s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_store;
            }
        }

        internal static void Reload() { s_store = null; }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>
        /// Every set writes the file at once, whereas Unity writes preferences to disk only on Save
        /// or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            s_store = new Store();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public static class Debug
    {
        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Host.Echo) Console.WriteLine("[" + type + "] " + text);
            Host.Logged(text, type);
            // The context argument is ignored and the stack trace passed on is always empty,
            // whereas Unity supplies the real trace.
            Application.s_logCallback?.Invoke(text, string.Empty, type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
    }
}
