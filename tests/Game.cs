/*
 * Test helper: a fresh start of the engine stand-in with empty saved data, Android as the
 * platform, and the scene hooks of the last test removed.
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
    }
}
