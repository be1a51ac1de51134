/*
 * Stand-in for Prime31's social networking plug-ins (Twitter and Facebook): no network or
 * sign-in service is reached. Logging in succeeds one frame later through loginSucceededEvent;
 * a post is kept in Posts and its request finishes one frame later through requestDidFinishEvent
 * or the completion handler, which gets an error for a Facebook post made while the device is
 * offline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterCombo
{
    private static bool s_loggedIn;

    /// <summary>Every status posted, as "message|image path".</summary>
    public static readonly List<string> Posts = new List<string>();

    public static bool Initialized { get; private set; }

    public static void init(string consumerKey, string consumerSecret) { Initialized = true; }

    public static bool isLoggedIn() { return s_loggedIn; }

    public static void showLoginDialog()
    {
        Prime31Callbacks.Later(() =>
        {
            s_loggedIn = true;
            TwitterManager.RaiseLoginSucceeded("player");
        });
    }

    public static void postStatusUpdate(string status, string pathToImage)
    {
        Posts.Add(status + "|" + pathToImage);
        Debug.Log("[Twitter] posted: " + status + " with " + pathToImage);
        Prime31Callbacks.Later(() => TwitterManager.RaiseRequestDidFinish(status));
    }
}

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<object> requestDidFinishEvent;

    internal static void RaiseLoginSucceeded(string user) { if (loginSucceededEvent != null) loginSucceededEvent(user); }
    internal static void RaiseRequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
}

public class Facebook
{
    private static Facebook s_instance;

    public static Facebook instance { get { return s_instance ?? (s_instance = new Facebook()); } }

    /// <summary>Every image posted: its message and size in bytes.</summary>
    public readonly List<string> Posts = new List<string>();

    public void postImage(byte[] image, string message, Action<string, object> completionHandler)
    {
        Posts.Add(message + "|" + image.Length);
        Debug.Log("[Facebook] posted: " + message + " with an image of " + image.Length + " bytes");
        string error = Application.internetReachability == NetworkReachability.NotReachable ? "The network is unreachable" : null;
        Prime31Callbacks.Later(() => { if (completionHandler != null) completionHandler(error, message); });
    }
}
