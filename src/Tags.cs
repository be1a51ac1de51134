using UnityEngine;

/// <summary>
/// Tags.
/// </summary>
public class Tags
{
    /// <summary>
    /// UIs the screen oriented object.
    /// </summary>
    public static string UI_SCREEN_ORIENTED_OBJECT = "UIScreenOrientedObject";

    public static string FREE_VERSION = "FreeVersion";
    public static string PAID_VERSION = "PaidVersion";
    public static string BRING_MENU_TUTORIAL = "BringMenuTutorial";
}
