/*
 * The game's Facebook set-up: starts the plug-in's instance.
 */
public static class FacebookWrapper
{
    public static void Init()
    {
        Facebook facebook = Facebook.instance;
    }
}
