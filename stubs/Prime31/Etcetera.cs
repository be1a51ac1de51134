/*
 * Stand-in for Prime31's Etcetera plug-in for Android: no native dialog is shown. An alert is
 * kept as the one showing until the host or a test presses its button with PressAlertButton,
 * which raises alertButtonClickedEvent as the plug-in does.
 */
using System;
using UnityEngine;



public static class EtceteraAndroid
{
    /// <summary>Title, message and button of the alert showing, or null.</summary>
    public static string[] ShowingAlert { get; private set; }

    /// <summary>To, subject and body of the last e-mail composed.</summary>
    public static string[] LastEmail { get; private set; }

    public static void showAlert(string title, string message, string positiveButton)
    {
        ShowingAlert = new[] { title, message, positiveButton };
        Debug.Log("[Etcetera] alert: " + title + " / " + message + " [" + positiveButton + "]");
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        LastEmail = new[] { toAddress, subject, text };
        Debug.Log("[Etcetera] e-mail to " + toAddress + ": " + subject);
    }

    /// <summary>Presses the showing alert's button.</summary>
    public static void PressAlertButton()
    {
        string button = ShowingAlert[2];
        ShowingAlert = null;
        EtceteraAndroidManager.RaiseAlertButtonClicked(button);
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    internal static void RaiseAlertButtonClicked(string button)
    {
        if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
    }
}
