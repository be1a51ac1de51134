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
        Host.Reset();
        Host.Echo = false;
        Host.Platform = RuntimePlatform.Android;
        Host.DataPath = Path.Combine(Path.GetTempPath(), "colorzen-tests", Guid.NewGuid().ToString("N"));
        CachedDataManager.TempUnlockAllLevels = false;
        Time.timeScale = 1f;
    }

    /// <summary>Loads a scene whose objects the builder makes, after a main camera.</summary>
    public static void Load(string scene, Action build = null)
    {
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

    /// <summary>A level scene: input, the pause menu controller and the "SceneManager" root.</summary>
    public static ShapeManager LoadLevel(string level, Action build = null)
    {
        Load(level, () =>
        {
            new GameObject("Input").AddComponent<InputHandler>();
            var pause = new GameObject("PauseMenuController").AddComponent<PauseMenuController>();
            pause.pauseMenuPrefab = (GameObject)Resources.Load("PauseMenu");
            new GameObject("SceneManager").AddComponent<ShapeManager>();
            if (build != null) build();
        });
        Host.Step();
        return ShapeManager.Instance;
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
