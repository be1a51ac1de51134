/*
 * Starts the game the way the engine does: Android, the resources beside the program, the first
 * scene filled as its scene file would be (the logo, whose loader opens Home and so boots the game
 * engine), then the frame loop for the seconds given (5 by default), pressing the button of a
 * native alert that stays up, as a player would. What the game logs is printed.
 * Other scenes have no scene file here: the host only reports that they loaded.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public const string FirstScene = "LAGLogo";

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Host.Platform = RuntimePlatform.Android;
        Host.RealTime = true;
        Host.SceneLoaded += level =>
        {
            Console.WriteLine("[Host] scene " + level + " loaded");
            if (level == FirstScene)
            {
                new GameObject("LAGLogoLoader").AddComponent<LAGLogoLoaderComponent>();
            }
        };
        ColorZenGameEngine.Initialized += (sender, e) =>
            Console.WriteLine("[Host] engine initialized: version " + ColorZenGameEngine.APP_VERSION_NUM
                + ", language " + ColorZenGameEngine.Instance.LocalizationManager.CurrentLanguage);
        Console.WriteLine("[Host] data in " + Application.persistentDataPath);
        Host.LoadLevel(FirstScene);
        for (float run = 0; run < seconds && !Host.QuitRequested; run += 1f)
        {
            Host.Run(Math.Min(1f, seconds - run));
            // A player answers a native alert that stays up, with its one button.
            if (EtceteraAndroid.ShowingAlert != null)
            {
                Console.WriteLine("[Host] pressing the alert's button: " + EtceteraAndroid.ShowingAlert[2]);
                EtceteraAndroid.PressAlertButton();
            }
        }
        Console.WriteLine("[Host] stopped after " + Time.realtimeSinceStartup.ToString("F1", CultureInfo.InvariantCulture) + " s in scene " + Application.loadedLevelName);
        return 0;
    }
}
