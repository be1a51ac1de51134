/*
 * Test helpers: a fresh start of the engine stand-in with empty saved data and Android as the
 * platform; scenes built in code as their scene files would hold them; taps fed at an object.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static void Start()
    {
        Restart();
        Host.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>Ends the running game and starts it again on the same saved data.</summary>
    public static void Restart()
    {
        Host.Reset();
        typeof(CZPlayerData).GetProperty("DataInterface").SetValue(null, null);
        // A new run of the game: no GameCircle listener or ad service state of an earlier run is left.
        var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        typeof(AGSClient).GetField("ServiceReadyEvent", flags).SetValue(null, null);
        typeof(AGSClient).GetField("ServiceNotReadyEvent", flags).SetValue(null, null);
        typeof(AGSClient).GetField("s_ready", flags).SetValue(null, false);
        typeof(AdServiceBehaviour).GetField("isReady", flags).SetValue(null, false);
        typeof(DaltaRa.Ads.AdColonyProvider).GetField("adProvider", flags).SetValue(null, null);
        Host.Echo = Environment.GetEnvironmentVariable("TEST_ECHO") == "1";
        Host.Platform = RuntimePlatform.Android;
        CachedDataManager.TempUnlockAllLevels = false;
        Shape.UsedReflectionAbility = false;
        Host.Levels.Clear();
        Host.WwwRedirect = null;
        Host.RealTime = false;
        Time.timeScale = 1f;
    }

    /// <summary>The errors the game logged, less the failed settings poll of a run without the server.</summary>
    public static System.Collections.Generic.IEnumerable<string> Errors
    {
        get { return Host.Errors.FindAll(e => !e.StartsWith("Web request error - ")); }
    }

    /// <summary>Loads a scene whose objects the builder makes, after a main camera.</summary>
    public static void Load(string scene, Action build = null)
    {
        // Scenes open through CZLoadLevel, after the engine has booted.
        Assert.NotNull(ColorZenGameEngine.Instance);
        Action<string> fill = null;
        fill = level =>
        {
            Host.SceneLoaded -= fill;
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
            if (build != null) build();
        };
        Host.SceneLoaded += fill;
        Host.LoadLevel(scene);
    }

    public static readonly Color[] Palette =
    {
        Color.red, Color.blue, Color.green, Color.white, Color.black, Color.gray, Color.magenta,
        new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0.5f, 0)
    };

    /// <summary>
    /// A level scene: input, the pause menu controller, the shapes the builder makes and last the
    /// "SceneManager" root with ShapeManager, PaletteManager and the "CameraBorder" walls.
    /// </summary>
    public static ShapeManager LoadLevel(string level, int winColorIndex = 1, Action build = null)
    {
        Load(level, () =>
        {
            new GameObject("Input").AddComponent<InputHandler>();
            var pause = new GameObject("PauseMenuController").AddComponent<PauseMenuController>();
            pause.pauseMenuPrefab = (GameObject)Resources.Load("PauseMenu");
            if (build != null) build();

            var palette = new GameObject("Palette").AddComponent<PalettePrefabScript>();
            palette.colorPalette = (Color[])Palette.Clone();
            var root = new GameObject("SceneManager");
            root.SetActive(false);
            root.AddComponent<ShapeManager>().winColorIndex = winColorIndex;
            root.AddComponent<PaletteManager>().palettePrefab = palette.gameObject;
            var border = new GameObject("CameraBorder");
            border.transform.parent = root.transform;
            foreach (string wall in new[] { "TopWall", "BottomWall", "LeftWall", "RightWall" })
            {
                var go = new GameObject(wall);
                go.transform.parent = border.transform;
                go.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
                go.AddComponent<MeshRenderer>();
            }
            root.SetActive(true);
        });
        Host.Step();
        return ShapeManager.Instance;
    }

    /// <summary>A shape as a level holds it: body, collider and the coloured mesh child.</summary>
    public static Shape MakeShape(string name, Vector3 position, int paletteIndex, bool movable = true)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>().useGravity = false;
        var mesh = new GameObject("Mesh");
        mesh.transform.parent = go.transform;
        mesh.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
        mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "PaletteMat" + paletteIndex };
        Shape shape = go.AddComponent<Shape>();
        shape.isMovable = movable;
        return shape;
    }

    /// <summary>Presses on a shape, drags the pointer to a world point over some frames and lets go.</summary>
    public static void Drag(GameObject from, Vector3 to, int frames = 20, bool release = true)
    {
        Vector3 start = Camera.main.WorldToScreenPoint(from.transform.position);
        Vector3 end = Camera.main.WorldToScreenPoint(to);
        Host.SetMouse(start, true);
        Host.Step();
        for (int i = 1; i <= frames; i++)
        {
            Host.SetMouse(Vector3.Lerp(start, end, i / (float)frames), true);
            Host.Step();
        }
        if (release)
        {
            Host.SetMouse(end, false);
            Host.Step();
        }
    }

    /// <summary>Writes the settings file the game cached from an earlier run, read at the next start.</summary>
    public static void CacheSettings(string settings)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, DynamicGameSettings.GAME_SETTING_FILE_NAME), settings);
    }

    /// <summary>Runs frames until the condition holds; network answers come in real time, and frames too with Host.RealTime.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Host.Step();
            System.Threading.Thread.Sleep(Host.RealTime ? (int)(Host.FrameTime * 1000) : 2);
        }
        return true;
    }

    /// <summary>Starts the server stand-in on a free port over a copy of its folder and points WWW at it.</summary>
    public static StandInServer Server()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string folder = Path.Combine(Host.DataPath, "www");
        CopyFolder(Path.Combine(AppContext.BaseDirectory, "www"), folder);
        Host.WwwRedirect = "http://127.0.0.1:" + port;
        return new StandInServer(port, folder);
    }

    private static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    public static T Make<T>(string name, Vector3 position) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    /// <summary>Presses and releases the mouse over an object, one frame each.</summary>
    public static void Tap(GameObject target)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.SetMouse(screen, true);
        Host.Step();
        Host.SetMouse(screen, false);
        Host.Step();
    }

    public static void Tap(string objectName)
    {
        GameObject target = GameObject.Find(objectName);
        Assert.NotNull(target);
        Tap(target);
    }
}
